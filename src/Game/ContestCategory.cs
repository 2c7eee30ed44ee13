/*
 * Contest design categories, with Wall to Music as 1 to 5 and effects from BodyEffect at 10, plus
 * the paths and timings a contest animation exposes.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public enum ContestCategory
    {
        None,

        Wall,
        Decorate,
        Floor,
        Roof,
        Music,
        BodyEffect = 10,
        SceneEffect,
        SceneLight,
        Interactive,

    }

    public interface IContestAnimationData
    {
        string AniCameraPath { get; set; }

        string PropAnimPath { get; set; }

        float AnimTime { get; set; }

        float CheerTime { get; set; }
    }
}
