/*
 * Feeds a character an animation sequence that alternates the standby clip with one of three pose
 * clips, taken from CocoDressupData when the object is built. random_count flips between 0 and 1:
 * at 0 a call returns standby and sets it to 1, and the next call returns a pose and sets it back
 * to 0. The pose pick never repeats the pose before it.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;
using Game;

 public class ContestPoseAnimData : ISceneAnimationData
    {
        private List<CCAnimationData> m_basicData;
        private List<CCAnimationData> m_PoseData;
        /// <summary>
        /// At 0 the next clip is standby, at 1 it is a pose. Starting at 0 means the sequence opens
        /// with standby.
        /// </summary>
        private int random_count = 0 ;
        /// <summary>
        /// At -1 no pose has been shown yet, so the first draw is always accepted.
        /// </summary>
        private int oldIndex =-1;

        public ContestPoseAnimData()
        {
            m_basicData = new List<CCAnimationData>() {
                CocoRoot.GetInstance<CocoDressupData>().CA_Dressup_Standby    
            };

            m_PoseData = new List<CCAnimationData>() {
                CocoRoot.GetInstance<CocoDressupData>().CA_Dressup_Pose1,
                CocoRoot.GetInstance<CocoDressupData>().CA_Dressup_Pose2,
                CocoRoot.GetInstance<CocoDressupData>().CA_Dressup_Pose3
            };
        }

        public CCAnimationData GetNextAnimData()
        {
            int i ;
            if(random_count > 0)
            {
                random_count--;
                i = getRandomIndex();
                return m_PoseData[i];
            }
            else
            {
                random_count = 1;
                // Range with int bounds excludes the upper one, so with a single standby clip i is
                // always 0.
                i = UnityEngine.Random.Range(0, m_basicData.Count);
                return m_basicData[i];
            }
        }

        /// <summary>
        /// 获取不和上次一样的数据
        /// </summary>
        /// <returns></returns>
        private int getRandomIndex()
        {
            // Draws again until the result differs from the last pose. For example, if the last
            // pose was index 1 and 1 is drawn again, another draw follows; with three poses each
            // draw succeeds two times in three.
            int index = UnityEngine.Random.Range(0, m_PoseData.Count);
            if(index != oldIndex)
            {
                oldIndex = index;
                return index;
            }
            else
            {
                return getRandomIndex();
            }
        }
    }
