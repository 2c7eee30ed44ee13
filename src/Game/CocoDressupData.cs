using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>A dress-up tab: its id (a catalogue category), the clip the role plays for it, and its items.</summary>
    public class CocoDressupCategoryData
    {
        public string CategoryID;
        public CCAnimationData m_Animation;
        public List<CocoRoleDressItemHolder> items = new List<CocoRoleDressItemHolder>();
    }

    /// <summary>
    /// The dress-up data (bound by the dress-up and contest scene modules): the role's dress-up
    /// clips and each scene's tabs. An item is an entry with its lock, linked to the catalogue item
    /// it puts on; in every tab the first two items (the second is the default outfit's) are free, the third asks for a video and the
    /// fourth is bought.
    /// </summary>
    public class CocoDressupData
    {
        public readonly CCAnimationData CA_Dressup_Standby = new CCAnimationData("dressup_standby", string.Empty, WrapMode.Loop);
        public readonly CCAnimationData CA_Dressup_Pose1 = new CCAnimationData("dressup_pose1", string.Empty, WrapMode.Once);
        public readonly CCAnimationData CA_Dressup_Pose2 = new CCAnimationData("dressup_pose2", string.Empty, WrapMode.Once);
        public readonly CCAnimationData CA_Dressup_Pose3 = new CCAnimationData("dressup_pose3", string.Empty, WrapMode.Once);

        private static readonly string[] s_Suffixes = { "_002", "_001", "_003", "_004" };
        private static readonly CocoLockType[] s_Locks = { CocoLockType.Non, CocoLockType.Non, CocoLockType.RV, CocoLockType.IAP };
        private readonly Dictionary<string, List<CocoDressupCategoryData>> m_Scenes = new Dictionary<string, List<CocoDressupCategoryData>>();

        public CocoDressupData()
        {
            m_Scenes["dressup"] = new List<CocoDressupCategoryData>
            {
                Category("top", CA_Dressup_Pose1),
                Category("bottom", CA_Dressup_Pose2),
                Category("dress", CA_Dressup_Pose3),
                Category("shoes", CA_Dressup_Pose1),
                Category("accessories", CA_Dressup_Pose2),
            };
        }

        private CocoDressupCategoryData Category(string id, CCAnimationData animation)
        {
            CocoDressupCategoryData category = new CocoDressupCategoryData { CategoryID = id, m_Animation = animation };
            for (int i = 0; i < s_Locks.Length; i++)
            {
                string itemId = id + s_Suffixes[i];
                category.items.Add(new CocoRoleDressItemHolder { id = itemId, lockType = s_Locks[i], LinkedDressItemHolder = CocoDressCatalog.GetItem(itemId) });
            }
            return category;
        }

        /// <summary>The key of a scene's tabs in this data.</summary>
        public string GetSceneID(CocoSceneID sceneId)
        {
            return sceneId.ToString().ToLower();
        }

        public List<CocoDressupCategoryData> GetSceneCategories(string sceneId)
        {
            return m_Scenes[sceneId];
        }

        public CocoDressupCategoryData GetCategoryData(string categoryId)
        {
            foreach (List<CocoDressupCategoryData> categories in m_Scenes.Values)
            {
                CocoDressupCategoryData category = categories.Find(c => c.CategoryID == categoryId);
                if (category != null)
                    return category;
            }
            return null;
        }
    }

    public class CocoDressupStateData : CocoLockableStateData
    {
        public override string GetStateName()
        {
            return "dressupStateData";
        }

        public override CocoLockableStateData Create()
        {
            return new CocoDressupStateData();
        }
    }

    /// <summary>The dress-up items unlocked by a video or a purchase (saved).</summary>
    public class CocoDressupStateModel : CocoLockableStateModel<CocoDressupStateData> { }
}
