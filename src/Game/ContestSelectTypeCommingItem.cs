/*
 * Button for a contest type that, after the base click handling, only sends the type name as a
 * select event to both analytics calls.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace Game
{
    public class ContestSelectTypeCommingItem : ZenmeNia.CocoUINormalButton
    {
        [SerializeField]
        private ContestType m_ContestType;
        protected override void OnClick()
        {
            base.OnClick();
            CocoFlurry.LogEvent("Main_scene_select_event", "Event_type", this.m_ContestType.ToString());
            GameFlurry.DeltaDNA_UIInteraction(this.m_ContestType.ToString(), UIType.Item, true, string.Empty);
        }
    }
}
