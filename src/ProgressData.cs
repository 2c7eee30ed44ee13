using System.Collections.Generic;
using Game;

/// <summary>
/// Keeps the scenes that have earned a star, without duplicates.
/// </summary>
public class ProgressData
{
    private List<TallenorSceneID> mStarSceneIDs = new List<TallenorSceneID>();
    /// <summary>
    /// Returns a copy, so callers cannot change the stored list.
    /// </summary>
    public List<TallenorSceneID> SceneFinishStar { get { return new List<TallenorSceneID>(mStarSceneIDs); } }

    /// <summary>
    /// -1 is the start value before anything assigns it.
    /// </summary>
    public int originStar = -1;

    public ProgressData()
    {
        mStarSceneIDs = new List<TallenorSceneID>();
    }

    public void AddSceneFinishStar(TallenorSceneID pScene)
    {
        if (!mStarSceneIDs.Contains(pScene))
        {
            mStarSceneIDs.Add(pScene);
        }
    }

    public void CleanSceneFinishStar()
    {
        mStarSceneIDs.Clear();
    }
}
