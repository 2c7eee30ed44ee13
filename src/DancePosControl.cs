using UnityEngine;
using System.Collections.Generic;

public class DancePosControl : MonoBehaviour {

    [SerializeField]
    private List<Transform> PointTransform;

    [SerializeField]
    private Transform CenterPoint;

    public int CurPointIndex = 0;

    public bool isCenter = false;

    /// <summary>
    /// Picks the next stage point for a move: Diagonaphal jumps two points ahead, wrapping past the end,
    /// and Sideline steps one back, wrapping to the last point. Any other type keeps the current
    /// point. The chosen index is always written to targetIndex.
    /// </summary>
    public Vector3 GetTargetPoint(SkillMoveType type, ref int targetIndex)
    {
        var index = CurPointIndex;
        if(type == SkillMoveType.Diagonaphal)
        {
            index += 2;
            if(index >= PointTransform.Count)
            {
                // With 4 points and CurPointIndex 3, index becomes 5 and wraps to 1. The
                // subtraction only covers one lap, so the list needs at least two points.
                index = Mathf.Abs(index - PointTransform.Count);
            }
        }
        else if(type == SkillMoveType.Sideline)
        {
            index -= 1;
            if(index < 0)
            {
                index = PointTransform.Count -1;
            }
        }
        targetIndex = index;

        // For Center the index is still reported as the current point, but the returned position
        // is the center point instead.
        if(type == SkillMoveType.Center)
        {
            return CenterPoint.localPosition;
        }
        return PointTransform[index].localPosition;
    }

    public Vector3 GetCurPoint {
        get{
            return PointTransform[CurPointIndex].localPosition;
        }
    }
}
