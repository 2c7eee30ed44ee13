/*
 * Drives the spa scene on top of GameGenericSceneBase. Start turns off multi-touch and sets up the
 * category panel. initCharacter hands the serialized character control to SpaData, so other spa
 * code can reach it. PlayEnd may grant the first-score flag, then turns multi-touch back on before
 * the base ending runs.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;

namespace Game
{
    public class SpaSceneManager : GameGenericSceneBase
    {
        [SerializeField]
        private SpaCharacterControl characterController = null;
        private SpaCategoryControl m_UIControl;

        [SerializeField]
        private GameObject bg_Category;
        
        protected override void Start()
        {
            base.Start();
            Input.multiTouchEnabled = false;
            InitSpa();
        }

        protected override void PlayEnd() {
            // The first-score flag is set only after more than three completions with a score of
            // at least 100. It is also set only once per scene, because the first-entered mark is
            // cleared here.
            if (recordStateModel.ShowCompleteTimes > 3 && gameGlobalData.m_SceneScore >= 100) {
                if (recordStateModel.firstEnterScene(gameGlobalData.CurSceneID)) {
                    recordStateModel.SetFirstEnteredScene(gameGlobalData.CurSceneID, false);
                    gameGlobalData.m_FirstScore = true;
                }
            }
            Input.multiTouchEnabled = true;
            characterController = null;
            base.PlayEnd();
        }

        protected override void initCharacter()
        {
            base.initCharacter();
            string characterID = gameGlobalData.GetRoleConfigID(gameGlobalData.GetRoleId());
            characterController.Init(characterID, gameGlobalData.GetRoleId());
            SpaData.Instance.m_CharacterControl = characterController;
        }
        
        private void InitSpa() {
            SpaData.Instance.canDrag = true;
            m_UIControl = GetComponentInChildren<SpaCategoryControl>();
            m_UIControl.InitCategory();
            // Slides the category background to local x -18 over half a second.
            LeanTween.moveLocalX(bg_Category, -18f, .5f);
        }
    }
}
