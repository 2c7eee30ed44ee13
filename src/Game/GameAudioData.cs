/*
 * Registers the game's sounds by pairing each CocoAudioID with a resource path inside the
 * InitAudioDatas override of CocoAudioBaseData. Each AddAudioData call links exactly one ID to one
 * path, but a path may serve more than one ID. Button and effect sounds sit under the sound_effect
 * folder, and music tracks sit under bgm.
 */
using ZenmeNia;

namespace Game
{
    public class GameAudioData : CocoAudioBaseData
    {
        public override void InitAudioDatas()
        {
            #region SFX
            // Button_Normal and Button_Click_01 both point at generic_tap, so replacing that one
            // clip changes both sounds at once.
            AddAudioData(CocoAudioID.Button_Normal, "sound_effect/generic_tap");
            AddAudioData(CocoAudioID.Button_Click_01, "sound_effect/generic_tap");
            AddAudioData(CocoAudioID.Button_Click_02, "sound_effect/button_click_02");
            AddAudioData(CocoAudioID.Button_Click_03, "sound_effect/button_click_03");

            // Regular Button Sfx Define
            AddAudioData(CocoAudioID.Button_Click_04, "sound_effect/button_click_04");
            // From here on, each click ID number matches the number in its file name, so a new
            // click sound follows the same pattern.
            AddAudioData(CocoAudioID.Button_Click_05, "sound_effect/button_click_05");
            AddAudioData(CocoAudioID.Button_Click_06, "sound_effect/button_click_06");
            AddAudioData(CocoAudioID.Button_Click_07, "sound_effect/button_click_07");
            AddAudioData(CocoAudioID.Button_Click_08, "sound_effect/button_click_08");
            AddAudioData(CocoAudioID.Button_Click_09, "sound_effect/button_click_09");
            AddAudioData(CocoAudioID.Button_Click_10, "sound_effect/button_click_10");
            AddAudioData(CocoAudioID.Button_Click_11, "sound_effect/button_click_11");
            AddAudioData(CocoAudioID.Button_Click_12, "sound_effect/button_click_12");
            AddAudioData(CocoAudioID.Button_Click_13, "sound_effect/button_click_13");
            AddAudioData(CocoAudioID.Button_Click_14, "sound_effect/button_click_14");
            AddAudioData(CocoAudioID.Button_Click_15, "sound_effect/button_click_15");
            AddAudioData(CocoAudioID.Button_Click_16, "sound_effect/button_click_16");
            AddAudioData(CocoAudioID.Button_Click_17, "sound_effect/button_click_17");
            AddAudioData(CocoAudioID.Button_Click_18, "sound_effect/button_click_18");
            AddAudioData(CocoAudioID.Button_Click_19, "sound_effect/button_click_19");
            AddAudioData(CocoAudioID.Button_Click_20, "sound_effect/button_click_20");
            AddAudioData(CocoAudioID.Button_Click_21, "sound_effect/button_click_21");

            #endregion

            #region BGM
            // Music IDs use the bgm folder instead of sound_effect; the five dance tracks are
            // numbered to match their IDs one for one.
            AddAudioData(CocoAudioID.Bgm_Activities, "bgm/activities");
            AddAudioData(CocoAudioID.Bgm_Map, "bgm/map");
            AddAudioData(CocoAudioID.Bgm_Dance01, "bgm/dance_01");
            AddAudioData(CocoAudioID.Bgm_Dance02, "bgm/dance_02");
            AddAudioData(CocoAudioID.Bgm_Dance03, "bgm/dance_03");
            AddAudioData(CocoAudioID.Bgm_Dance04, "bgm/dance_04");
            AddAudioData(CocoAudioID.Bgm_Dance05, "bgm/dance_05");
            #endregion

            // The two nail sounds are ordinary effects stored beside the button clicks.
            AddAudioData(CocoAudioID.Nail_01, "sound_effect/nail_01");
            AddAudioData(CocoAudioID.Nail_02, "sound_effect/nail_02");

            // These file names contain a dot that the ID names leave out, so each path string must
            // match the resource name exactly or the clip will not be found.
            AddAudioData(CocoAudioID.Update_115, "sound_effect/1.15");
            AddAudioData(CocoAudioID.Update_117, "sound_effect/1.17");
            AddAudioData(CocoAudioID.Update_711, "sound_effect/7.11");
        }
    }
}
