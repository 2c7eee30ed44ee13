/*
 * Feeds the winner an animation sequence in a fixed rhythm: the third pose, then two standby
 * clips, and so on. random_count starts at 0, so the first call returns the pose and sets it to 2.
 * The next two calls return standby and count it down to 0, and the pose comes again.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;
using Game;

 public class ContestWinerAnimData : ISceneAnimationData
    {
        private List<CCAnimationData> m_basicData;
        private List<CCAnimationData> m_PoseData;
        private int random_count = 0 ;
        private int oldIndex =-1;

        public ContestWinerAnimData()
        {
            m_basicData = new List<CCAnimationData>() {
                CocoRoot.GetInstance<CocoDressupData>().CA_Dressup_Standby    
            };

            m_PoseData = new List<CCAnimationData>() {
                CocoRoot.GetInstance<CocoDressupData>().CA_Dressup_Pose3
            };
        }

        public CCAnimationData GetNextAnimData()
        {
            int i ;
            if(random_count <= 0)
            {
                random_count = 2;
                i = getRandomIndex();
                return m_PoseData[i];
            }
            else
            {
                random_count--;
                i = UnityEngine.Random.Range(0, m_basicData.Count);
                return m_basicData[i];
            }
        }

        private int getRandomIndex()
        {
            // m_PoseData holds one clip, so this always returns 0.
            return UnityEngine.Random.Range(0, m_PoseData.Count);
        }
    }
