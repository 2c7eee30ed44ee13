using System.Collections.Generic;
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

        /// <summary>Contest items used this session behind a rewarded video (floorRvUse[0], moves: a count) or a purchase ([1], moves: a flag).</summary>
        public bool[] floorRvUse = new bool[2];
        public int m_floorRvUseCount;
        public bool m_floorIAPUse;

        public void ClearRvUseState()
        {
            floorRvUse = new bool[2];
            m_floorRvUseCount = 0;
            m_floorIAPUse = false;
            m_styleRvUseCount = 0;
            m_styleIAPUse = false;
        }

        /// <summary>Opens the contest without the star lock (off: nothing in the files turns it on).</summary>
        public bool ContestGod;
        /// <summary>Set when a contest show ends; its points for the player's country.</summary>
        public bool showSceneComplete;
        public int CurContestScore;

        /// <summary>Saves the contest score after a show: 100 points a show, up to 1000.</summary>
        public void SetContestScore(int shows) { recordStateModel.SetData("ContestScore", Mathf.Min(shows * 100, 1000)); }

        /// <summary>The player's podium place (1 to 3): one place lower for each star short of three.</summary>
        public int RankNum() { return Mathf.Clamp(4 - recordStateModel.currentStar, 1, 3); }

        /// <summary>A move's lock level is reached once the dance level is at least it.</summary>
        public bool CheckHasGymItem(int level, bool showStore) { return level <= recordStateModel.danceLevel; }

        /// <summary>Skips the story and tutorial dialogs (off: nothing in the files turns it on).</summary>
        public bool isSkipStory;

        /// <summary>Which popup the map shows (the rank popup sets it while open).</summary>
        public IsPopUpEnum curMapPopupStatus;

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

        /// <summary>
        /// A rival's video from the game's catalogues: a random dancer and flag, a random item of
        /// each stage part (the contest's order), four different moves, three tapped effects, the
        /// contest's event (Floor).
        /// </summary>
        public GameVideoData RandomVideoData()
        {
            GameVideoData video = new GameVideoData { m_CurCharacterData = RandomCharacterData(), countryFlagImage = CountryJsonData.Instance.GetRandomCountryIcon() };
            ContestCategory[] parts = { ContestCategory.Decorate, ContestCategory.Floor, ContestCategory.Wall, ContestCategory.Roof, ContestCategory.Music };
            video.m_CurSceneData.m_CurDanceStageData = System.Array.ConvertAll(parts, c => c.GetItemScenePrefabsName(Random.Range(1, c.GetCount() + 1), video.ContestType));
            List<GameSkillsData> moves = GameSkillsData.Catalogue();
            for (int i = 0; i < 4; i++)
            {
                int pick = Random.Range(i, moves.Count);
                video.m_CurSceneData.m_CurPlayerSkillData.Add(moves[pick]);
                moves[pick] = moves[i];
            }
            ContestCategory[] effects = { ContestCategory.SceneEffect, ContestCategory.SceneLight, ContestCategory.BodyEffect };
            for (int i = 0; i < effects.Length; i++)
                video.m_CurSceneData.m_CurPlayerEffectData.Add(new GameSceneEffectData(60 + 90 * i, effects[i], Random.Range(1, effects[i].GetCount() + 1)));
            return video;
        }

        /// <summary>A random dancer: an outfit from the dress catalogue, random face values, a random item of each makeup category.</summary>
        public GameCharacterVideoData RandomCharacterData()
        {
            GameCharacterVideoData data = new GameCharacterVideoData();
            data.m_CurPlayerDressData.AddRange(new[] { "hand", string.Format("hair_{0:D3}_001", Random.Range(1, 10)), string.Format("top_{0:D3}", Random.Range(1, 5)),
                string.Format("bottom_{0:D3}", Random.Range(1, 5)), string.Format("shoes_{0:D3}", Random.Range(1, 5)) });
            data.m_CurRoleData = new GameRoleDB { name = "rival", skincolor = Random.Range(0, ShapingRoleData.SkinColors.Length), facesize = Random.Range(0, 6),
                eyesize = Random.Range(0, 6), mouthsize = Random.Range(0, 6), nosesie = Random.Range(0, 6), eyebrow = Random.Range(0, 16), eyeball = Random.Range(0, 12) };
            foreach (CocoMakeupCategoryData category in new GameMakeupFaceData().GetCategoryList())
                if (category.PaintData.paintType == CocoMakeupPaintType.PaintTexture)
                    data.m_CurPlayerMakeupData[category.Category.ToString()] = Random.Range(0, 8);
            return data;
        }

        /// <summary>True on screens taller than 2:1 (notched phones), whose UI sits lower.</summary>
        public static bool IsSafeArea()
        {
            float longSide = Mathf.Max(Screen.width, Screen.height);
            float shortSide = Mathf.Min(Screen.width, Screen.height);
            return shortSide > 0 && longSide / shortSide > 2f;
        }
    }
}
