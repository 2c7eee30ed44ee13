/*
 * Plays each tracked object's particle system. At start, all child emitters are stopped. Then each
 * late update either fires an object's particles when it falls to GroundPosY or, when flowY is
 * off, keeps them playing.
 */
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class FootEffect : ContestEffect
    {
        [SerializeField]
        private float GroundPosY;
        /// <summary>
        /// Each object's height from the previous frame, indexed like flowerObject; it starts at
        /// zero.
        /// </summary>
        private float[] m_RecordLastFlowerPosY;
        protected override void Start()
        {
            base.Start();
            ParticleSystem[] emitters = GetComponentsInChildren<ParticleSystem>();
            if (emitters != null)
            {
                foreach (ParticleSystem emitter in emitters)
                {
                    emitter.Stop();
                }
            }
            m_RecordLastFlowerPosY = new float[flowerObject.Length];
        }
        protected override void LateUpdate()
        {
            base.LateUpdate();
            int index = 0;
            foreach (Transform t in flowerObject)
            {
                if (flowY)
                {
                    float curPosY = t.position.y;
                    // Fires only on the frame an object passes from above GroundPosY to at or
                    // below it, so an object resting on the ground plays once.
                    if ((m_RecordLastFlowerPosY[index] > GroundPosY && curPosY <= GroundPosY))
                    {
                        t.GetComponent<ParticleSystem>().Play();
                    }
                    m_RecordLastFlowerPosY[index] = curPosY;
                    index++;
                }
                else
                {
                    ParticleSystem ps = t.GetComponent<ParticleSystem>();
                    if (!ps.isPlaying)
                    {
                        ps.Play();
                    }
                }
            }
        }
    }
}
