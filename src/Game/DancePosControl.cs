/*
 * Picks the local position a dancer moves to for a skill move, from a ring of points or a center
 * point. GetTargetPoint reads CurPointIndex without changing it and returns the chosen ring index
 * through targetIndex.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class DancePosControl : MonoBehaviour
    {
        [SerializeField] private List<Transform> PointTransform;

        [SerializeField] private Transform CenterPoint;

        public int CurPointIndex;

        public bool isCenter;
        
        public Vector3 GetTargetPoint(SkillMoveType type, ref int targetIndex)
        {
            int targetPosIndex = CurPointIndex;
            
            if (type == SkillMoveType.Diagonaphal)
            {
                // Skips two points around the ring; with 4 points, index 3 becomes 5, wrapped to 1
                // below.
                targetPosIndex += 2;

                if (targetPosIndex >= PointTransform.Count)
                {
                    targetPosIndex = Mathf.Abs(targetPosIndex - PointTransform.Count);
                }
            }
            else if (type == SkillMoveType.Sideline)
            {
                // Steps back one point, wrapping from 0 to the last index.
                targetPosIndex--;

                if (targetPosIndex < 0)
                {
                    targetPosIndex = PointTransform.Count - 1;
                }
            }

            targetIndex = targetPosIndex;
            

            // For Center, targetIndex keeps CurPointIndex while the center point is returned.
            if (type == SkillMoveType.Center)
            {
                return CenterPoint.localPosition;
            }

            return PointTransform[targetPosIndex].localPosition;
        }

        public Vector3 GetCurPoint => PointTransform[CurPointIndex].localPosition;
    }
}
