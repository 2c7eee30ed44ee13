using UnityEngine;
using System.Collections.Generic;
using Game;
using TabTale;
using ZenmeNia;


/// <summary>
/// Shared data for the contest scene. It holds the saved stage, the animation clips, the podium
/// positions and the skills the player picked, so views can read the same state.
/// </summary>
public class ContestData
{
    /// <summary>
    /// One prefab path per stage category, in the order the design stage dictionary enumerates its
    /// keys. It is rebuilt whenever an item is chosen.
    /// </summary>
    public string[] m_CurDanceStageData;
    public bool showSceneFinished {get; set;}

    #region 动画
    public CCAnimationData ContestStandBy = new CCAnimationData("dance_standby", string.Empty, WrapMode.Loop);
    public CCAnimationData ContestTurn = new CCAnimationData("dance_turn", string.Empty, WrapMode.Once);
    public CCAnimationData ContestWinnig = new CCAnimationData("dance_winning", string.Empty, WrapMode.Once);
    public CCAnimationData ContestLink = new CCAnimationData("dance_link", string.Empty, WrapMode.Once);
    public CCAnimationData ContestPose = new CCAnimationData("dance_pose", string.Empty, WrapMode.Once);
    public CCAnimationData ContestEnd = new CCAnimationData("dance_end", string.Empty, WrapMode.Once);

    /// <summary>
    /// These duplicate the entries in ContestDanceIn as separate instances. A change to one does
    /// not reach the other.
    /// </summary>
    public CCAnimationData Dance_In_01 = new CCAnimationData("dance_in_01", string.Empty, WrapMode.Once);
    public CCAnimationData Dance_In_02 = new CCAnimationData("dance_in_02", string.Empty, WrapMode.Once);

    public List<CCAnimationData> ContestDanceIn = new List<CCAnimationData>() {
        new CCAnimationData("dance_in_01", string.Empty, WrapMode.Once),
        new CCAnimationData("dance_in_02", string.Empty, WrapMode.Once)
    };

    /// <summary>
    /// Each show holds three clips in play order: the first part, a standby, then the second part.
    /// </summary>
    public List<List<CCAnimationData>> ContestShowAnim = new List<List<CCAnimationData>>(){
        new List<CCAnimationData>(){new CCAnimationData("dance_show01_1", string.Empty, WrapMode.Once),
            new CCAnimationData("dance_show01standby", string.Empty, WrapMode.Once),
            new CCAnimationData("dance_show01_2", string.Empty, WrapMode.Once)},

        new List<CCAnimationData>(){new CCAnimationData("dance_show02_1", string.Empty, WrapMode.Once),
            new CCAnimationData("dance_show02standby", string.Empty, WrapMode.Once),
            new CCAnimationData("dance_show02_2", string.Empty, WrapMode.Once)},

        new List<CCAnimationData>(){new CCAnimationData("dance_show03_1", string.Empty, WrapMode.Once),
            new CCAnimationData("dance_show03standby", string.Empty, WrapMode.Once),
            new CCAnimationData("dance_show03_2", string.Empty, WrapMode.Once)}
    };
    #endregion

    public ContestStep curDanceStep;

    /// <summary>The event danced; this contest is the floor routine.</summary>
    public ContestType CurContestType = ContestType.Floor;

    /// <summary>The number of slots the show dances (three before any are chosen).</summary>
    public int GetSlot()
    {
        return SelectSkills == null ? 3 : SelectSkills.Count;
    }

    /// <summary>
    /// Maps a skill animation index from 0 to 15 onto its clip. It is filled once in the
    /// constructor.
    /// </summary>
    private Dictionary<int, CCAnimationData> ContestAnimDic;

    /// <summary>
    /// One position per podium place, listed by index.
    /// </summary>
    public List<Vector3> podiumPos = new List<Vector3>(){
        new Vector3(0, 0.591f, 0 ),
        new Vector3(1, 0.418f, 0),
        new Vector3(-1, 0.28f, 0),
    };


    /// <summary>
    /// 预览照片
    /// </summary>
    public Texture2D m_CurVideoImage;

    public List<GameSceneEffectData> CurPlayerEffectData;

    /// <summary>
    /// The dictionary must exist before GetDanceAnim is called, so it is filled here rather than on
    /// first use.
    /// </summary>
    public ContestData()
    {
        InitShowAnimData();
    }

    private List<GameSkillsData> m_SelectSkills;

    private void InitShowAnimData()
    {
        ContestAnimDic = new Dictionary<int, CCAnimationData>();
        ContestAnimDic.Add(0, new CCAnimationData("dance_diagonal_01", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(1, new CCAnimationData("dance_diagonal_02", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(2, new CCAnimationData("dance_diagonal_03", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(3, new CCAnimationData("dance_diagonal_04", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(4, new CCAnimationData("dance_edge_05", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(5, new CCAnimationData("dance_edge_06", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(6, new CCAnimationData("dance_edge_07", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(7, new CCAnimationData("dance_edge_08", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(8, new CCAnimationData("dance_short_09", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(9, new CCAnimationData("dance_short_10", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(10, new CCAnimationData("dance_short_11", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(11, new CCAnimationData("dance_short_12", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(12, new CCAnimationData("dance_spot_13", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(13, new CCAnimationData("dance_spot_14", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(14, new CCAnimationData("dance_spot_15", string.Empty, WrapMode.Once));
        ContestAnimDic.Add(15, new CCAnimationData("dance_spot_16", string.Empty, WrapMode.Once));
    }

    /// <summary>
    /// Returns null for any index outside 0 to 15, so callers must check the result.
    /// </summary>
    public CCAnimationData GetDanceAnim(int index)
    {
        if(ContestAnimDic.ContainsKey(index))
        {
            return ContestAnimDic[index];   
        }

        return null;
    }
    /// <summary>
    /// Stays null until the first AddSelectSkill call, so readers must handle null as well as an
    /// empty list.
    /// </summary>
    public List<GameSkillsData> SelectSkills {
        get{
            return m_SelectSkills;
        }
    }

    /// <summary>
    /// Creates the list lazily. Duplicates are kept, because skills are appended without any check.
    /// </summary>
    public void AddSelectSkill(GameSkillsData skillData)
    {
        if(m_SelectSkills == null)
        {
            m_SelectSkills = new List<GameSkillsData>();
        }
        m_SelectSkills.Add(skillData);
    }

    public bool havePickedSong = false;
    public MusicSongInfo pickedSongInfo;
    public string currMusicModelName;

    #region 视频
    /// <summary>Values a core logic picks during a show (the uneven-bars landing); a video keeps them so its replay repeats them.</summary>
    public Dictionary<string, object> videoParamsDict = new Dictionary<string, object>();
    /// <summary>The animator of the stage's prop (the bars, the beam, the vault), set when the stage is built.</summary>
    public Animator PropAnimator;
    /// <summary>The contest scene's stage root; a replay in the contest dances on it.</summary>
    public GameObject StageParent;

    /// <summary>A floor move's clip, by move index (the sixteen dance clips).</summary>
    public CCAnimationData GetFloorAnim(int index)
    {
        return GetDanceAnim(index);
    }

    static bool IsHighBar(UnevenBarAnimType type)
    {
        return type >= UnevenBarAnimType.Higher01 && type <= UnevenBarAnimType.Higher03 || type >= UnevenBarAnimType.Turn01 && type <= UnevenBarAnimType.Turn04;
    }

    /// <summary>
    /// The uneven-bars clip of a type: state and prop state "unevenbar_" and the type in lower case
    /// (Over01/Over02 are the dismount falls "end_fall01/02"); the entry, the start and the
    /// dismounts have a camera clip. Moves on a bar squeak it; a swing to the other bar whooshes and
    /// puffs chalk on the bar caught.
    /// </summary>
    public UnevenBarsCCAnimationData GetUnevenBarsAnimationData(UnevenBarAnimType type)
    {
        string name = "unevenbar_" + (type == UnevenBarAnimType.Over01 ? "end_fall01" : type == UnevenBarAnimType.Over02 ? "end_fall02" : type.ToString().ToLower());
        bool camera = type == UnevenBarAnimType.In || type == UnevenBarAnimType.Start || type == UnevenBarAnimType.Over01 || type == UnevenBarAnimType.Over02;
        var data = new UnevenBarsCCAnimationData(name, camera ? "CameraAnim/camera@" + name : string.Empty, name) { CheerTime = 0.5f };
        if (type >= UnevenBarAnimType.Change01 && type <= UnevenBarAnimType.Change04)
        {
            data.ChangeSoundNormalizeds = new[] { 0.4f };
            data.PlayPowderEffectNormalizeds = new[] { new Vector2(0.6f, type == UnevenBarAnimType.Change01 || type == UnevenBarAnimType.Change03 ? 1f : 0f) };
        }
        else if (type >= UnevenBarAnimType.Lower01 && type <= UnevenBarAnimType.Turn04)
        {
            data.PropSoundNormalizeds = new[] { 0.3f, 0.7f };
        }
        return data;
    }

    /// <summary>The swing between two moves: up (Change01) or down (Change02) when they are on different bars, else none.</summary>
    public List<UnevenBarsCCAnimationData> GetUnevenbarsTransitionAnim(UnevenBarAnimType from, UnevenBarAnimType to)
    {
        var list = new List<UnevenBarsCCAnimationData>();
        if (IsHighBar(from) != IsHighBar(to))
            list.Add(GetUnevenBarsAnimationData(IsHighBar(to) ? UnevenBarAnimType.Change01 : UnevenBarAnimType.Change02));
        return list;
    }

    /// <summary>The dismount after the last move: up to the high bar first if needed, then the landing (Over01) or the fall (Over02).</summary>
    public List<UnevenBarsCCAnimationData> GetUnevenbarsTransitionEndAnim(UnevenBarAnimType last, bool landing)
    {
        var list = GetUnevenbarsTransitionAnim(last, UnevenBarAnimType.Higher01);
        list.Add(GetUnevenBarsAnimationData(landing ? UnevenBarAnimType.Over01 : UnevenBarAnimType.Over02));
        return list;
    }

    /// <summary>Plays a sound on the target's own audio source.</summary>
    public void PlaySoundOnTarget(GameObject target, string path)
    {
        CocoAudio.PlayOnTarget(target, path, false);
    }

    /// <summary>The crowd cheers on the target after delay seconds (path empty: the stock cheer).</summary>
    public static void PlayCheerSound(GameObject target, float delay, string path)
    {
        LeanTween.delayedCall(delay, () => CocoAudio.PlayOnTarget(target, string.IsNullOrEmpty(path) ? "sound_effect/contest_09_cheer" : path, false));
    }

    public static void StopCheerSound(GameObject target)
    {
        CocoAudio.StopOnTarget(target);
    }
    #endregion
}
