/*
 * Shows the collected coin score as a filling bar from 0 to MAX_VALUE. Each
 * GoldFlyToScoreBarFinishSignal value pulses the target icon, restarts its particles and adds to
 * the score. The score is written to gameGlobalData.m_SceneScore, and the method sets a target
 * fill crt_pro with a per-frame step add_off. Update then moves the image fill toward that target,
 * refreshes the text, and opens the "FinishedStarPrefab" popup when the fill reaches 1. Start and
 * GoldScoreBarResetSignal both zero the bar through resetHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

using Game;
using TabTale;
using ZenmeNia;

public class GoldScoreBarView : GameView
{
    [Inject]
    public GoldFlyToScoreBarFinishSignal goldFlyToScoreBarFinishSignal
    {
        get;
        set;
    }
    [Inject]
    public GoldScoreBarResetSignal goldScoreBarResetSignal
    {
        get;
        set;
    }

    [Inject]
    public GameGlobalData gameGlobalData
    {
        get;
        set;
    }

    public GameObject Progress;
    public Text TextScore;
    public GameObject TargetGold;

    private Image imgPro;
    private float crt_pro;
    private float value;
    private float add_off;
    private int MAX_VALUE = 100;

	private Vector3 GoldScale = new Vector3(1,1,1);

    protected override void Awake()
    {
        base.Awake();

        // Cached in Awake because Start calls resetHandler, which writes to imgPro.
        if (imgPro == null)
        {
            imgPro = Progress.GetComponent<Image>();
        }
    }

    // Use this for initialization
    protected override void Start ()
    {
        base.Start();
		TargetGold.transform.localScale = GoldScale;
        resetHandler();
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        goldFlyToScoreBarFinishSignal.AddListener(setValue);
        goldScoreBarResetSignal.AddListener(resetHandler);
    }

    void setValue(int add)
    {
	    TargetGold.transform.localScale = GoldScale;
		// Scales the icon up to 1.3× in 0.08 s, then back in 0.15 s.
		LeanTween.scale(TargetGold,GoldScale*1.3f,0.08f).setOnComplete(()=>{
			LeanTween.scale(TargetGold,GoldScale,0.15f);
		});

		ParticleSystem m_GoldParticle = TargetGold.GetComponentInChildren<ParticleSystem>();
		if( m_GoldParticle!=null)
		{
			// Restarts the effect, so a coin arriving while the last one's effect plays replays it.
			if(m_GoldParticle.isPlaying)
			{
				m_GoldParticle.Stop();
				m_GoldParticle.Play();
			}
			else
			{
				m_GoldParticle.Play();
			}
		}
        // Once full, coins still pulse the icon but add nothing more.
        if (value >= MAX_VALUE)
            return;
        value += add;
        // The lower bound is value itself, so this only caps at 100; for example, 90 plus 25 gives
        // 100.
        value = Mathf.Clamp(value, value, MAX_VALUE);
        gameGlobalData.m_SceneScore = (int)value;

        Debug.LogError("gameGlobalData.m_SceneScore 1 is : " + gameGlobalData.m_SceneScore);

        // Progress analytics are sent only until the first-time flow is marked finished.
        if (!gameGlobalData.FirstTimeFlowFinished)
        {
            ZenmeNia.CocoFlurry.LogEvent("FirstTimeFlow_6_DU_Progress", "Progress", (value.ToString() + "%"));
            if (value >= MAX_VALUE)
            {
                ZenmeNia.CocoFlurry.LogEvent("FirstTimeFlow_7_DU_Completed");
            }
        }

        crt_pro = value / MAX_VALUE;
        // The step covers the remaining gap in about 25 frames but never drops below 0.005; fill
        // 0.2 to target 0.5 gives 0.012 per frame.
        add_off = (crt_pro - imgPro.fillAmount) / 25.0f;
        add_off = Mathf.Max(add_off, 0.005f);
    }

    void resetHandler()
    {
        imgPro.fillAmount = 0;
        value = 0;

        gameGlobalData.m_SceneScore = (int)value;

        Debug.LogError("gameGlobalData.m_SceneScore 1 is : " + gameGlobalData.m_SceneScore);
        
        TextScore.text = "0/" + MAX_VALUE;
        crt_pro = 0;
    }

    // Update is called once per frame
    void Update ()
    {
        // Pressing W opens the completion popup directly.
        if (Input.GetKeyDown(KeyCode.W))
        {
            CocoMainController.ShowPopup("FinishedStarPrefab", TabTale.IModalMaskType.NonMasked, CocoAudioID.None);
        }
        // Image clamps fillAmount to 1, so once it reaches a target of 1 this condition fails and
        // the popup opens once per fill.
        if (imgPro != null && imgPro.fillAmount < crt_pro)
        {
            imgPro.fillAmount += add_off;
            this.TextScore.text = (int)(imgPro.fillAmount * MAX_VALUE) + "/" + MAX_VALUE;
            if (imgPro.fillAmount >= 1.0f)
            {
                CocoMainController.ShowPopup("FinishedStarPrefab", TabTale.IModalMaskType.NonMasked, CocoAudioID.None);
            }
        }
    }

    /// <summary>
    /// Clearing imgPro makes the null check in Update skip the fill after destruction.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Progress = null;
        imgPro = null;
        TextScore = null;
    }
    protected override void OnUnRegister()
    {
        base.OnUnRegister();
        goldFlyToScoreBarFinishSignal.RemoveListener(setValue);
        goldScoreBarResetSignal.RemoveListener(resetHandler);
    }
}
