/*
 * Drives the dance-round UI. The pause button slides in when the contest step becomes PlayDance
 * and out on any other step. ShowProgress and HideProgress slide the skill progress bar and the
 * effect picker in and out, and ShowCountDown plays a 3-2-1-go countdown. While the progress is
 * shown, a coroutine counts frames in time, and each effect picked in effectControl is appended to
 * contestData.CurPlayerEffectData with that count, its category and its index.
 */
using UnityEngine;
using System.Collections;
using Game;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine.UI;

public class ContestPlayDanceUIControl : GameView
{
    [Inject]
    public ContestStepControlSignal stepSignal { get; set; }

    [Inject]
    public ContestData contestData { get; set; }

    [SerializeField]
    private GameObject pauseButton;

    [SerializeField]
    private GameObject DanceProgress;//跳舞时进度管控

    [SerializeField]
    private Image countDownImage;//倒记时图片

    [SerializeField]
    private GameObject selectEffectPanel;

    [SerializeField]
    private ContestEffectControl effectControl;
    protected override void AddListeners()
    {
        base.AddListeners();
        // The signal subscription follows the listener lifecycle, and RemoveListeners drops the
        // same handler.
        stepSignal.AddListener(ContstStepCommond);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        stepSignal.RemoveListener(ContstStepCommond);
    }

    private void ContstStepCommond(ContestStep step)
    {
        var show = step == ContestStep.PlayDance;
        if (show)
        {
            ShowUI();
        }
        else
        {
            HideUI();
        }
    }

    protected override void Start()
    {
        base.Start();
        countDownImage.gameObject.SetActive(false);
        // Y 84 is the hidden position: ShowProgress slides the bar to -42 and HideProgress slides
        // it back to 84.
        DanceProgress.transform.SetLocal_Y(84);
    }

    private void ShowUI()
    {
        LeanTween.moveLocalX(pauseButton, 64, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    private void HideUI()
    {
        LeanTween.moveLocalX(pauseButton, -64, 0.5f).setEase(LeanTweenType.easeInBack);
    }

    public void ShowProgress()
    {
        LeanTween.moveLocalY(DanceProgress, -42, 0.5f).setEase(LeanTweenType.easeOutCubic);
        InitProgress();
        //展示选择特效
        LeanTween.moveLocalX(selectEffectPanel, 0, 0.5f).setEase(LeanTweenType.easeOutCubic);
        // Paired with the -= in HideProgress, so one show/hide cycle records each picked effect
        // once.
        effectControl.OnSelectEffect += OnSelectEffect;
        // The counting coroutine runs until HideProgress stops it, so each ShowProgress starts
        // one counter from zero.
        recordCoroutine = StartCoroutine(recordSelectEffect());
    }

    public void HideProgress()
    {
        LeanTween.moveLocalY(DanceProgress, 84, 0.5f).setEase(LeanTweenType.easeInCubic);
        //隐藏选择特效
        LeanTween.moveLocalX(selectEffectPanel, 300, 0.5f).setEase(LeanTweenType.easeInCubic);
        effectControl.OnSelectEffect -= OnSelectEffect;
        // Needs ShowProgress to have run first, since this stops the coroutine that ShowProgress
        // stored.
        StopCoroutine(recordCoroutine);
    }

    private void InitProgress()
    {
        // DanceProgress needs at least one child per selected skill. Child i is the icon of skill
        // i; its grey cover is hidden and its fill is emptied.
        for (int i = 0; i < contestData.SelectSkills.Count; i++)
        {
            Transform icon = DanceProgress.transform.GetChild(i);
            icon.FindChild("grey").gameObject.SetActive(false);
            icon.GetComponent<Image>().fillAmount = 0;
        }
    }

    /// <summary>进度控制</summary>
    public void SetProgress(int index, float percentage)
    {
        Transform icon = DanceProgress.transform.GetChild(index);
        // Image fill is kept within 0..1, so percentage is a fraction: 0.5 fills the icon half
        // way.
        icon.GetComponent<Image>().fillAmount = percentage;
    }

    /// <summary>
    /// Runs for about 4 s. Each of 3, 2, 1 and go shows for 1 s with a click sound, popping to
    /// scale 2 over 0.4 s and back to 1 over 0.4 s, and then the image hides. Callers can yield on
    /// this coroutine to wait for the end.
    /// </summary>
    public IEnumerator ShowCountDown()
    {
        if (countDownImage == null)
            yield break;
        //倒计时开始
        countDownImage.gameObject.transform.localScale = Vector3.one;
        countDownImage.gameObject.SetActive(true);
        CocoSprite.SetSprite(countDownImage, "tip_3");

        LeanTween.scale(countDownImage.gameObject, Vector3.one * 2, 0.4f).setEase(LeanTweenType.easeOutSine)
            .onComplete = () =>
        {
            LeanTween.scale(countDownImage.gameObject, Vector3.one, 0.4f);
        };
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20);
        yield return new WaitForSeconds(1);
        CocoSprite.SetSprite(countDownImage, "tip_2");
        LeanTween.scale(countDownImage.gameObject, Vector3.one * 2, 0.4f).setEase(LeanTweenType.easeOutSine)
            .onComplete = () =>
        {
            LeanTween.scale(countDownImage.gameObject, Vector3.one, 0.4f);
        };
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20);
        yield return new WaitForSeconds(1);
        CocoSprite.SetSprite(countDownImage, "tip_1");
        LeanTween.scale(countDownImage.gameObject, Vector3.one * 2, 0.4f).setEase(LeanTweenType.easeOutSine)
            .onComplete = () =>
        {
            LeanTween.scale(countDownImage.gameObject, Vector3.one, 0.4f);
        };
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20);
        yield return new WaitForSeconds(1);
        CocoSprite.SetSprite(countDownImage, "tip_go", true);
        LeanTween.scale(countDownImage.gameObject, Vector3.one * 2, 0.4f).setEase(LeanTweenType.easeOutSine)
            .onComplete = () =>
        {
            LeanTween.scale(countDownImage.gameObject, Vector3.one, 0.4f);
        };
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20);
        yield return new WaitForSeconds(1);
        countDownImage.gameObject.SetActive(false);
    }

    private IEnumerator recordSelectEffect()
    {
        // WaitForEndOfFrame resumes once per frame, so time counts frames since ShowProgress, not
        // seconds.
        time = 0;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            time++;
        }
    }

    private void OnSelectEffect(ContestCategory category, int index)
    {
        if (contestData.CurPlayerEffectData == null)
            contestData.CurPlayerEffectData = new List<GameSceneEffectData>();
        // The list is created on first use and then appended to. A pick made 90 frames after
        // ShowProgress is stored with time 90.
        contestData.CurPlayerEffectData.Add(new GameSceneEffectData(time, category, index));
    }

    private int time;
    private Coroutine recordCoroutine;
}
