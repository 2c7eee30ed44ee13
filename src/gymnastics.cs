/*
 * Holds the identifier strings for achievements and one leaderboard as compile-time constants, one
 * per named achievement tier.
 */
using ZenmeNia;
using UnityEngine;

/// <summary>
/// Static and stateless; callers read the fields by name.
/// </summary>
public static class gymnastics
{
    /// <summary>
    /// Being const, each value is copied at compile time into every assembly that reads it, so
    /// changing one needs those assemblies rebuilt too.
    /// </summary>
    public const string achievement_choreographystar_iii = "CgkI9J2Q458SEAIQCQ";
    public const string achievement_fashionista_iii = "CgkI9J2Q458SEAIQDA";
    public const string achievement_makeovermagician_iii = "CgkI9J2Q458SEAIQDw";
    public const string achievement_hair_master_ii = "CgkI9J2Q458SEAIQBQ";
    public const string achievement_hair_master_iii = "CgkI9J2Q458SEAIQBg";
    public const string achievement_risingstar = "CgkI9J2Q458SEAIQEA";
    public const string achievement_hair_master_i = "CgkI9J2Q458SEAIQBA";
    public const string achievement_fitnessfreak_ii = "CgkI9J2Q458SEAIQAg";
    public const string achievement_choreographystar_ii = "CgkI9J2Q458SEAIQCA";
    public const string achievement_fashionista_ii = "CgkI9J2Q458SEAIQCw";
    public const string achievement_shooting_star = "CgkI9J2Q458SEAIQEQ";
    public const string achievement_fitnessfreak_i = "CgkI9J2Q458SEAIQAQ";
    public const string achievement_fitnessfreak_iii = "CgkI9J2Q458SEAIQAw";
    public const string achievement_choreographystar_i = "CgkI9J2Q458SEAIQBw";
    public const string achievement_fashionista_i = "CgkI9J2Q458SEAIQCg";
    public const string achievement_super_star = "CgkI9J2Q458SEAIQEg";
    public const string achievement_makeovermagician_i = "CgkI9J2Q458SEAIQDQ";
    public const string achievement_makeovermagician_ii = "CgkI9J2Q458SEAIQDg";
    /// <summary>
    /// One leaderboard identifier alongside the eighteen achievement identifiers above.
    /// </summary>
    public const string leaderboard_gymnastics_star = "CgkI9J2Q458SEAIQAA";
}
