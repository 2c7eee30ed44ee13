using Game;
using ZenmeNia;

/// <summary>The dress-up role goes back to its standby clip after every other clip.</summary>
public class DressupAnimationData : ISceneAnimationData
{
    public CCAnimationData GetNextAnimData()
    {
        return CocoRoot.GetInstance<CocoDressupData>().CA_Dressup_Standby;
    }
}
