/*
 * Plays each tracked object's own particle system on the frame that object drops from above
 * GroundPosY to at or below it; all child particles are stopped at start.
 */
using UnityEngine;

public class FootEffect : ContestEffect
{
    //当前地板的高度
    [SerializeField]
    private float GroundPosY;
    /// <summary>记录上一帧的花对象高度</summary>
    private float[] recordLastFlowerPosY;

    protected override void Start()
    {
        base.Start();
        var effects = GetComponentsInChildren<ParticleSystem>();
        if (effects != null)
        {
            foreach (var particleSys in effects)
            {
                particleSys.Stop();
            }
        }
        // Holds each tracked object's world y from the previous frame, in the same order as
        // flowerObject.
        recordLastFlowerPosY = new float[flowerObject.Length];
    }
    protected override void LateUpdate()
    {
        base.LateUpdate();
        int index = 0;
        foreach (var item in flowerObject)
        {
            float flowerPosY = item.position.y;
            // Only the downward crossing fires. With GroundPosY 0, a y of 0.2 followed by -0.01
            // plays once, and staying below does not replay.
            if (recordLastFlowerPosY[index] > GroundPosY && flowerPosY <= GroundPosY)
            {
                item.GetComponent<ParticleSystem>().Play();
            }
            recordLastFlowerPosY[index] = flowerPosY;
            index++;
        }
    }
}
