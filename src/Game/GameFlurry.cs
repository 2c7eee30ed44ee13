/*
 * Holds analytics context in static fields and sends two named events through CocoFlurry, each
 * packing its arguments into a dictionary. The tutorial event uses the keys step, id, first and
 * detail, and the UI event uses name, type, click and detail. The fields are static, so their
 * values last across scenes until something overwrites them.
 */
using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    /// <summary>The game's analytics events (printed through CocoFlurry) and the context they report.</summary>
    public static class GameFlurry
    {
        /// <summary>
        /// Nothing in this class sets or resets these context fields; they keep whatever value they
        /// were last given.
        /// </summary>
        public static StoreTrigger m_CurStoreTrigger;
        public static string m_CurStoreItem;
        public static SceneEntryFrom m_SpecialSceneEntryFrom = SceneEntryFrom.None;
        public static DeltaDNAEntryType m_CurDeltaDNAEntryType;
        public static DeltaDNAExitType m_CurDeltaDNAExitType;

        /// <summary>
        /// A scene name is just the enum member name, so GameGenericSceneBase's duration key for
        /// the Contest scene becomes Contest_duration.
        /// </summary>
        public static string GetSceneFlurryName(CocoSceneID sceneId)
        {
            return sceneId.ToString();
        }

        public static void DeltaDNA_TutorialStepCompleted(string stepName, int stepId, bool isFirstTime, string detail)
        {
            CocoFlurry.LogEvent("DeltaDNA_TutorialStepCompleted", new Dictionary<string, object>
            {
                { "step", stepName }, { "id", stepId }, { "first", isFirstTime }, { "detail", detail },
            });
        }

        /// <summary>
        /// uiType goes into the dictionary as the enum value itself, not as a string; isClick
        /// defaults to true and detail to an empty string.
        /// </summary>
        public static void DeltaDNA_UIInteraction(string uiName, UIType uiType, bool isClick = true, string detail = "")
        {
            CocoFlurry.LogEvent("DeltaDNA_UIInteraction", new Dictionary<string, object>
            {
                { "name", uiName }, { "type", uiType }, { "click", isClick }, { "detail", detail },
            });
        }
    }
}
