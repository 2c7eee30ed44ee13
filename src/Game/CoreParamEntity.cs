using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>What a core logic (ICoreLogic.Lanch) works with: the dancer, the contest data, the camera and stage roots.</summary>
    public class CoreParamEntity
    {
        public CocoRoleEntity CurRole;
        public ContestData ContestData;
        public Transform CameraAnimRoot;
        public GameObject StageParent;
        public ContestPlayDanceUIControl PlayDanceUIControl;
    }
}
