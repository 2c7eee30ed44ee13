/*
 * Plays a landing sound for each tracked object, sized by how high it rose. Each late update
 * checks for a landing first and then measures the current height, keeping the highest level seen
 * since the last landing.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class FootSoundControl : ContestEffect
    {
        public float m_GroundPosY;
        private float[] m_RecordLastFlowerPosY;
        /// <summary>
        /// Per object; cleared on landing, so each flight plays one sound.
        /// </summary>
        private bool[] m_CanPlaySound;
        /// <summary>
        /// Per object, the highest sound index reached while airborne: 0 is the small, 1 the medium
        /// and 2 the big jump.
        /// </summary>
        private int[] m_CurSoundLevel;
        private readonly string[] m_SoundName = new string[]
        {
            "contest_17_small_jump",
            "contest_16_medium_jump",
            "contest_15_big_jump"
        };
        private readonly float[] m_JumpHighLevel = new float[]
        {
            0.05f,
            0.5f,
            1.5f
        };
        [Inject]
        public ContestData ContestData
        {
            get;
            set;
        }
        protected override void Start()
        {
            m_RecordLastFlowerPosY = new float[flowerObject.Length];
            m_CanPlaySound = new bool[flowerObject.Length];
            m_CurSoundLevel = new int[flowerObject.Length];
        }
        protected override void LateUpdate()
        {
            base.LateUpdate();
            int index = 0;
            foreach (Transform t in flowerObject)
            {
                float curPosY = t.position.y;
                // Each object's sound is armed only after it rises above the first threshold, so
                // an object sitting on the ground stays silent.
                if (m_CanPlaySound[index] && curPosY <= this.m_GroundPosY)
                {
                    string soundName = string.Format("sound_effect/{0}", m_SoundName[m_CurSoundLevel[index]]);

                    ContestData.PlaySoundOnTarget(base.gameObject, soundName);
                    m_CanPlaySound[index] = false;

                    m_CurSoundLevel[index] = 0;

                }
                m_RecordLastFlowerPosY[index] = curPosY;
                // Heights below the first threshold give -1, which never raises the stored level,
                // so any armed flight still plays at least the small sound.
                int curSoundLevel = SoundLevel(curPosY, ref m_CanPlaySound[index]) - 1;
                if (m_CurSoundLevel[index] < curSoundLevel)
                {
                    m_CurSoundLevel[index] = curSoundLevel;
                }
                index++;
            }
        }
        /// <summary>
        /// Each threshold is the ground height plus the entry, minus 0.015. With ground 0, a height
        /// of 0.3 is first under 0.485, returning 1 and so level 0; a height of 1.0 returns 2,
        /// level 1; 2.0 passes all thresholds and returns 3, level 2.
        /// </summary>
        private int SoundLevel(float pCurHigh, ref bool pCanPlaySound)
        {
            if (pCurHigh > m_JumpHighLevel[0] + m_GroundPosY - 0.015f)
            {
                pCanPlaySound = true;
            }
            for (int i = 0; i < m_JumpHighLevel.Length; i++)
            {
                if (pCurHigh < m_JumpHighLevel[i] + m_GroundPosY - 0.015f)
                {
                    return i;
                }
            }
            return m_JumpHighLevel.Length;
        }
    }
}
