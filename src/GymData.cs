/*
 * Holds the shared state of one gym round: the grade, game state and score counters, and a set of
 * signals that other code uses to announce round events. It also holds two fixed tables of button
 * positions, one with single points and one with pairs of points. InitGymData must run before
 * either random getter, because both tables stay null until then. Each getter returns a random
 * table entry that is not among its last three picks, and each getter keeps its own history.
 */
using ZenmeNia;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GymData
{
    public GYMGrade gymCrtGrade = GYMGrade.None;
    public GYMGameState gameState = GYMGameState.None;
    public int goldScore = 0;
    public bool isCanCreateGymBtn = false;
    public int DoubleButtonRatio = 0;
    public float delayTime = 0;

    public int CombooNum = 0;
    public int MaxCombooNum = 0;                                            //连击数
    public int ScoreNum = 0;                                                //总分数
    public int PerfectNum = 0;
    public GymCharacterController m_CharacterControl;
    #region 信号监听
    public Signal<int> gymShowSendScoreSignal = new Signal<int>();
    public Signal<int, Vector3> gymClickButtonSignal = new Signal<int, Vector3>();
    public Signal gymMissSignal = new Signal();
    public Signal gymClickPerfectSignal = new Signal();
    public Signal<int, Vector3> gymGenerateStarSignal = new Signal<int, Vector3>();
    public Signal gymStartGameSignal = new Signal();                      //开始游戏
    public Signal gymStopGameSignal = new Signal();                       //停止游戏
    public Signal gymSelectGrade = new Signal();                    //选择难度
    #endregion

    #region 舞蹈数据
    /// <summary>
    /// Rebuilds both tables with five entries each; calling it again replaces the arrays but keeps
    /// the recent-pick histories.
    /// </summary>
    public void InitGymData()
    {
        mDanceOneButtonDatas = new TallenorDanceOneButtonClickData[]
        {
            new TallenorDanceOneButtonClickData(177,116),
            new TallenorDanceOneButtonClickData(-235,104),
            new TallenorDanceOneButtonClickData(171,-211),
            new TallenorDanceOneButtonClickData(-246,-186),
            new TallenorDanceOneButtonClickData(-15,-55)
        };

        mDanceTwoButtonDatas = new TallenorDanceTwoButtonClickData[]
        {
            new TallenorDanceTwoButtonClickData(-246,-203,180,-123),
            new TallenorDanceTwoButtonClickData(-243,83,223,135),
            new TallenorDanceTwoButtonClickData(-245,-209,181,-125),
            new TallenorDanceTwoButtonClickData(-206,94,180,135),
            new TallenorDanceTwoButtonClickData(-270,-226,190,-166)
        };
    }
    #endregion

    #region 舞蹈点击
    private TallenorDanceOneButtonClickData[] mDanceOneButtonDatas;
    private int mDanceFontIndex = -1;
    /// <summary>
    /// Recent picks, oldest first, never longer than three after a call returns.
    /// </summary>
    private List<int> randmOneButtonIndexList = new List<int>() { };
    public TallenorDanceOneButtonClickData getDanceOneButtonData()
    {

        // Random.Range with int arguments excludes the upper bound, so the index falls in
        // 0..Length-1.
        int t_randomIndex = UnityEngine.Random.Range(0, mDanceOneButtonDatas.Length);
        // Re-rolls until the index is not in the history; with five entries and three remembered,
        // two candidates remain, e.g. history [4,0,2] allows only 1 or 3.
        while (randmOneButtonIndexList.Contains(t_randomIndex))
        {
            t_randomIndex = UnityEngine.Random.Range(0, mDanceOneButtonDatas.Length);
        }
        randmOneButtonIndexList.Add(t_randomIndex);
        // Trimming after the add keeps three entries: [4,0,2] plus 1 becomes [4,0,2,1], then
        // [0,2,1], so index 4 can be picked again.
        if (randmOneButtonIndexList.Count > 3)
        {
            randmOneButtonIndexList.RemoveAt(0);
        }
        return mDanceOneButtonDatas[t_randomIndex];
    }

    private TallenorDanceTwoButtonClickData[] mDanceTwoButtonDatas;
    private int mDanceTwoFontIndex = -1;
    private List<int> randmTwoButtonIndexList = new List<int>() { };
    /// <summary>
    /// Uses the same rule as the one-button getter, but with a separate history list.
    /// </summary>
    public TallenorDanceTwoButtonClickData getDanceTwoButtonData()
    {
        int t_randomIndex = UnityEngine.Random.Range(0, mDanceTwoButtonDatas.Length);
        while (randmTwoButtonIndexList.Contains(t_randomIndex))
        {
            t_randomIndex = UnityEngine.Random.Range(0, mDanceTwoButtonDatas.Length);
        }
        randmTwoButtonIndexList.Add(t_randomIndex);
        if (randmTwoButtonIndexList.Count > 3)
        {
            randmTwoButtonIndexList.RemoveAt(0);
        }
        return mDanceTwoButtonDatas[t_randomIndex];
    }
    #endregion
}

#region 键位数据结构
/// <summary>
/// One position given as X and Y; the setters are private, so the values are fixed once
/// constructed.
/// </summary>
public class TallenorDanceOneButtonClickData
{
    public TallenorDanceOneButtonClickData(float pButtonPosX, float pButtonPosY)
    {
        ButtonPosX = pButtonPosX;
        ButtonPosY = pButtonPosY;
    }

    public float ButtonPosX { get; private set; }

    public float ButtonPosY { get; private set; }
}

/// <summary>
/// Two positions, each given as X and Y, fixed at construction like the single-button data.
/// </summary>
public class TallenorDanceTwoButtonClickData
{
    public TallenorDanceTwoButtonClickData(float pButton1PosX, float pButton1PosY, float pButton2PosX, float pButton2PosY)
    {
        Button1PosX = pButton1PosX;
        Button1PosY = pButton1PosY;
        Button2PosX = pButton2PosX;
        Button2PosY = pButton2PosY;
    }

    public float Button1PosX { get; private set; }

    public float Button1PosY { get; private set; }

    public float Button2PosX { get; private set; }

    public float Button2PosY { get; private set; }
}
#endregion
