using UnityEngine;

/// <summary>
/// 混合动画的提供类
/// </summary>
public interface ISceneAnimationData
{
    /// <summary>
    /// Each call returns the next clip to play in a blended sequence.
    /// </summary>
    CCAnimationData GetNextAnimData();
}
