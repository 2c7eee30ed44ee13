/*
 * Audio identifiers split into numeric bands: None and the button sounds run implicitly from 0 to
 * 22 (Button_Click_01 is 2, Button_Click_21 is 22), while the nail, music and update entries sit
 * at fixed values from 100, 1000 and 2001 upward.
 */
namespace Game
{
    public enum CocoAudioID
    {
        None,
        Button_Normal,
        Button_Click_01,
        Button_Click_02,
        Button_Click_03,
        Button_Click_04,
        Button_Click_05,
        Button_Click_06,
        Button_Click_07,
        Button_Click_08,
        Button_Click_09,
        Button_Click_10,
        Button_Click_11,
        Button_Click_12,
        Button_Click_13,
        Button_Click_14,
        Button_Click_15,
        Button_Click_16,
        Button_Click_17,
        Button_Click_18,
        Button_Click_19,
        Button_Click_20,
        Button_Click_21,
        /// <summary>
        /// Explicit values keep this band apart, so button sounds added after 22 stay clear of the
        /// others up to 99.
        /// </summary>
        Bgm_Activities = 1000,
        Bgm_Map = 1001,
        Bgm_Dance01 = 1002,
        Bgm_Dance02 = 1003,
        Bgm_Dance03 = 1004,
        Bgm_Dance04 = 1005,
        Bgm_Dance05 = 1006,
        Nail_01 = 100,
        Nail_02 = 101,
        Update_711 = 2001,//7.11
        Update_117 = 2002,//1.17
        Update_115 = 2003//1.15
    }
}
