using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>The game-wide state every scene injects (bound globally by the main controller).</summary>
    public class GameGlobalData
    {
        /// <summary>Set by CocoMainController.EnterScene.</summary>
        public CocoSceneID CurSceneID { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }
        [Inject]
        public CocoStoreControl storeControl { get; set; }

        /// <summary>The current scene's coin score (0..100), set by the score bar.</summary>
        public int m_SceneScore;
        /// <summary>Set when a scene gives its first full score after the fourth contest show.</summary>
        public bool m_FirstScore;

        /// <summary>Styles used this session behind a rewarded video (a count) or a purchase (a flag).</summary>
        public int m_styleRvUseCount;
        public bool m_styleIAPUse;

        /// <summary>Skips the story and tutorial dialogs (off: nothing in the files turns it on).</summary>
        public bool isSkipStory;

        /// <summary>The first-time flow ends with the first finished contest (flow step 2).</summary>
        public bool FirstTimeFlowFinished { get { return recordStateModel.FlowStep >= 2; } }

        public bool IsPurchased(CocoStoreID storeId) { return storeControl.IsPurchased(storeId); }

        /// <summary>The contest stays locked until all stars are earned, unless UltimateDance is bought.</summary>
        public bool IsSceneLock(CocoSceneID sceneId)
        {
            return sceneId == CocoSceneID.Contest && recordStateModel.currentStar < recordStateModel.maxStar && !IsPurchased(CocoStoreID.UltimateDance);
        }

        [Inject]
        public GameRoleStateModel roleStateModel { get; set; }

        /// <summary>The player's role record; SaveRoleInfos keeps changes to it.</summary>
        public GameRoleDB curRoleInfos { get { return roleInfos(GetRoleId()); } }

        public GameRoleDB roleInfos(GameRoleID roleId) { return roleStateModel.GetRoleDB(roleId); }

        public void SaveRoleInfos() { roleStateModel.Save(); }

        /// <summary>The player plays Ava (the files never switch the role).</summary>
        public GameRoleID GetRoleId() { return GameRoleID.Ava; }

        /// <summary>The role config (catalogue outfit) of a role: "role_" and its name in lower case.</summary>
        public string GetRoleConfigID(GameRoleID roleId) { return "role_" + roleId.ToString().ToLower(); }

        public string GetRoleName() { return curRoleInfos.name; }

        /// <summary>True on screens taller than 2:1 (notched phones), whose UI sits lower.</summary>
        public static bool IsSafeArea()
        {
            float longSide = Mathf.Max(Screen.width, Screen.height);
            float shortSide = Mathf.Min(Screen.width, Screen.height);
            return shortSide > 0 && longSide / shortSide > 2f;
        }
    }
}
