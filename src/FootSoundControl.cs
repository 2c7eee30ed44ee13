using UnityEngine;
using ZenmeNia;

/// <summary>
/// Plays a landing sound whose size depends on the highest point reached since the last landing.
/// </summary>
public class FootSoundControl : ContestEffect
{
    [SerializeField]
    private float GroundPosY;
    private float[] recordLastFlowerPosY;
    private bool canPlaySound;
    private int curSoundLevel;
    private string[] soundName = new string[] { "contest_17_small_jump", "contest_16_medium_jump", "contest_15_big_jump" };
    private float[] jumpHighLevel = new float[] { 0.05f, 0.5f, 1.5f };

    protected override void Start()
    {
        recordLastFlowerPosY = new float[flowerObject.Length];
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        int index = 0;
        foreach (var item in flowerObject)
        {
            float flowerPosY = item.position.y;
            // Once any object has risen above 0.05, the next object at or below GroundPosY plays a
            // sound. The level then resets.
            if (canPlaySound && flowerPosY <= GroundPosY)
            {
                string path = string.Format("sound_effect/{0}", soundName[curSoundLevel]);
                CocoAudio.PlaySound(path);
                canPlaySound = false;
                curSoundLevel = 0;
            }
            recordLastFlowerPosY[index] = flowerPosY;
            //更新声音等级
            int level = SoundLevel(flowerPosY, ref canPlaySound) - 1;
            if (curSoundLevel < level)
            {
                curSoundLevel = level;
            }
            index++;
        }
    }

    /// <summary>
    /// Sets canPlaySound once the height passes the first threshold. The flag is never cleared
    /// here.
    /// </summary>
    private int SoundLevel(float curHigh, ref bool canPlaySound)
    {
        if (curHigh > jumpHighLevel[0])
        {
            canPlaySound = true;
        }
        for (int i = 0; i < jumpHighLevel.Length; i++)
        {
            if (curHigh < jumpHighLevel[i])
            {
                return i;
            }
        }
        return jumpHighLevel.Length;
    }
}
