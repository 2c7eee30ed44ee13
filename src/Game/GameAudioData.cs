using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Maps each audio ID to a resource path for the audio system.
    /// </summary>
    public class GameAudioData : TallenorAudioBaseData
    {
        public override void InitAudioDatas()
        {
            #region SFX
            // Button_Normal and Button_Click_01 share one clip.
            AddAudioData(TallenorAudioID.Button_Normal, "sound_effect/generic_tap");
            AddAudioData(TallenorAudioID.Button_Click_01, "sound_effect/generic_tap");
            AddAudioData(TallenorAudioID.Button_Click_02, "sound_effect/button_click_02");
            AddAudioData(TallenorAudioID.Button_Click_03, "sound_effect/button_click_03");

            // Regular Button Sfx Define
            AddAudioData(TallenorAudioID.Button_Click_04, "sound_effect/button_click_04");
            // Played when each spawned coin appears.
            AddAudioData(TallenorAudioID.Button_Click_05, "sound_effect/button_click_05");
            // Played when a coin starts flying to the score bar.
            AddAudioData(TallenorAudioID.Button_Click_06, "sound_effect/button_click_06");
            // Played when a coin reaches the score bar.
            AddAudioData(TallenorAudioID.Button_Click_07, "sound_effect/button_click_07");
            AddAudioData(TallenorAudioID.Button_Click_08, "sound_effect/button_click_08");
            AddAudioData(TallenorAudioID.Button_Click_09, "sound_effect/button_click_09");
            AddAudioData(TallenorAudioID.Button_Click_10, "sound_effect/button_click_10");
            AddAudioData(TallenorAudioID.Button_Click_11, "sound_effect/button_click_11");
            AddAudioData(TallenorAudioID.Button_Click_12, "sound_effect/button_click_12");
            AddAudioData(TallenorAudioID.Button_Click_13, "sound_effect/button_click_13");
            AddAudioData(TallenorAudioID.Button_Click_14, "sound_effect/button_click_14");
            AddAudioData(TallenorAudioID.Button_Click_15, "sound_effect/button_click_15");
            AddAudioData(TallenorAudioID.Button_Click_16, "sound_effect/button_click_16");
            AddAudioData(TallenorAudioID.Button_Click_17, "sound_effect/button_click_17");
            AddAudioData(TallenorAudioID.Button_Click_18, "sound_effect/button_click_18");
            AddAudioData(TallenorAudioID.Button_Click_19, "sound_effect/button_click_19");
            AddAudioData(TallenorAudioID.Button_Click_20, "sound_effect/button_click_20");
            AddAudioData(TallenorAudioID.Button_Click_21, "sound_effect/button_click_21");

            #endregion

            #region BGM
            AddAudioData(TallenorAudioID.Bgm_Activities, "bgm/activities");
            AddAudioData(TallenorAudioID.Bgm_Map, "bgm/map");
            AddAudioData(TallenorAudioID.Bgm_Dance01, "bgm/dance_01");
            AddAudioData(TallenorAudioID.Bgm_Dance02, "bgm/dance_02");
            AddAudioData(TallenorAudioID.Bgm_Dance03, "bgm/dance_03");
            AddAudioData(TallenorAudioID.Bgm_Dance04, "bgm/dance_04");
            AddAudioData(TallenorAudioID.Bgm_Dance05, "bgm/dance_05");
            #endregion

            AddAudioData(TallenorAudioID.Nail_01, "sound_effect/nail_01");
            AddAudioData(TallenorAudioID.Nail_02, "sound_effect/nail_02");

            // Paths hold dots, so they must match resource file names exactly.
            AddAudioData(TallenorAudioID.Update_115, "sound_effect/1.15");
            AddAudioData(TallenorAudioID.Update_117, "sound_effect/1.17");
            AddAudioData(TallenorAudioID.Update_711, "sound_effect/7.11");
        }
    }
}
