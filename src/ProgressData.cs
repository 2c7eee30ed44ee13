/*
 * Keeps the scene IDs that earned a star, each stored at most once; SceneFinishStar returns a copy
 * of the list, so callers cannot change the stored list.
 */
using System.Collections.Generic;
using Game;

public class ProgressData
{
    private List<CocoSceneID> mStarSceneIDs = new List<CocoSceneID>();
    public List<CocoSceneID> SceneFinishStar { get { return new List<CocoSceneID>(mStarSceneIDs); } }

    public int originStar = -1;

    public ProgressData()
    {
        mStarSceneIDs = new List<CocoSceneID>();
    }

    public void AddSceneFinishStar(CocoSceneID pScene)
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
