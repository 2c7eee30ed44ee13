/*
 * Plays a landing sound for each tracked object, choosing small, medium or big by the highest
 * world y the object reached since its last landing.
 */
using UnityEngine;
using ZenmeNia;

public class FootSoundControl : ContestEffect
{
    [SerializeField]
    private float GroundPosY;
    private float[] recordLastFlowerPosY;
    private bool[] canPlaySound;
    /// <summary>
    /// Per object, the index into soundName for the highest band reached; it is reset to 0 on
    /// landing.
    /// </summary>
    private int[] curSoundLevel;
    private string[] soundName = new string[] { "contest_17_small_jump", "contest_16_medium_jump", "contest_15_big_jump" };
    /// <summary>
    /// Band limits: below 0.05 gives level -1, 0.05 to 0.5 is small, 0.5 to 1.5 is medium, and 1.5
    /// or more is big.
    /// </summary>
    private float[] jumpHighLevel = new float[] { 0.05f, 0.5f, 1.5f };

    protected override void Start()
    {
        recordLastFlowerPosY = new float[flowerObject.Length];
        canPlaySound = new bool[flowerObject.Length];
        curSoundLevel = new int[flowerObject.Length];
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        int index = 0;
        foreach (var item in flowerObject)
        {
            float flowerPosY = item.position.y;
            // Once an object has risen above 0.05, it plays a sound when it is back at or below
            // GroundPosY. Its level then resets.
            if (canPlaySound[index] && flowerPosY <= GroundPosY)
            {
                string path = string.Format("sound_effect/{0}", soundName[curSoundLevel[index]]);
                CocoAudio.PlaySound(path);
                canPlaySound[index] = false;
                curSoundLevel[index] = 0;
            }
            recordLastFlowerPosY[index] = flowerPosY;
            //更新声音等级
            int level = SoundLevel(flowerPosY, ref canPlaySound[index]) - 1;
            if (curSoundLevel[index] < level)
            {
                curSoundLevel[index] = level;
            }
            index++;
        }
    }

    private int SoundLevel(float curHigh, ref bool canPlaySound)
    {
        // Returns the index of the first limit above the height, or 3 if there is none, so callers
        // subtract one. A height of exactly 0.05 gives level 0 but does not arm the sound.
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
