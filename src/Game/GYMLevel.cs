/*
 * Twelve levels in four tiers of three, numbered 0 to 11, so Level_Pro_I is 6.
 */
namespace Game
{
    public enum GYMLevel
    {
        Level_Beginner_I,
        Level_Beginner_II,
        Level_Beginner_III,

        Level_Advanced_I,
        Level_Advanced_II,
        Level_Advanced_III,

        Level_Pro_I,
        Level_Pro_II,
        Level_Pro_III,

        Level_Champ_I,
        Level_Champ_II,
        Level_Champ_III,
    }
}
