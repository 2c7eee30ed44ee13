/*
 * Runs a repeating gym round. LaunchGame plays a ready animation and moves the camera, then
 * StartGame clears the miss count and allows gym buttons. Miss signals are counted only while a
 * round is live. On the third miss, Update waits for the success animation state, then flags
 * failure and starts EndGame, which waits that state out, plays a miss voice, resets and restarts
 * the round. TerminateGame stops the pending end routine, disables buttons and sets the end flag
 * on the animator.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using TabTale;
using ZenmeNia;
using Game;

public class GymTurnAfterGame : GameView
{
	/// <summary>
	/// Set by OnMissHandler and consumed by Update, which triggers the failure sequence.
	/// </summary>
	protected bool willShowFail = false;
	protected int missCount = 0;

	//gym system data
	[Inject]	public GymData gymData{ get; set; }
	[Inject] 	public TabTale.SoundManager soundManager{ get; set; }
	[HideInInspector]	public Animator charaterAnimator;
	private 	bool isGaming = false;
	private 	Coroutine endGameCoroutine;

	//UI相关信息
	[SerializeField]
	private GameObject balanceWoodObj = null;

    //监听事件
    protected override void AddListeners()
	{
		base.AddListeners();
        gymData.gymMissSignal.AddListener(OnMissHandler);
	}

	//注消监听事件
	protected override void RemoveListeners()
	{
		base.RemoveListeners();
        gymData.gymMissSignal.RemoveListener(OnMissHandler);
    }

    #region 启动和终止游戏
    public void LaunchGame()
	{
		StartCoroutine(OnBuildGame());
	}

	public void TerminateGame()
	{
        StartCoroutine(OverGame());
	}
    #endregion

    private IEnumerator OnBuildGame()
	{
        yield return new WaitForEndOfFrame();

        charaterAnimator = gymData.m_CharacterControl.gymAnimtion.animator;
        charaterAnimator.Play("gym_ready_on");
        yield return new WaitForSeconds(0.7f);

        // The camera glides over 0.8 s within a 3.3 s wait, so it settles before the success
        // animation starts.
        LeanTween.moveLocal(Camera.main.gameObject, new Vector3(-1.661f, 1.28f, 3.91f), 0.8f);
        yield return new WaitForSeconds(3.3f);
	
		charaterAnimator.Play("gym_turn_after_success");
        StartCoroutine(StartGame());
    }

	private IEnumerator StartGame()
	{
        //计数器清0
        missCount = 0;
		isGaming = true;

        gymData.isCanCreateGymBtn = true;
        yield return new WaitForEndOfFrame();
	}

	private IEnumerator EndGame()
	{
		isGaming = false;
        gymData.isCanCreateGymBtn = false;

        AnimatorStateInfo asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		// Waits until the animator leaves the success state, which the TurnAfterFailed flag set in
		// Update is expected to cause.
		while(asi.IsName("gym_turn_after_success")){
			yield return new WaitForEndOfFrame();
			asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
		}

		yield return new WaitForSeconds(2.5f);
        CocoAudio.PlaySound("voice/gym_common_miss", false);
        yield return new WaitForSeconds(1f);

        charaterAnimator.SetBool("TurnAfterFailed", false);

		missCount = 0;
		willShowFail = false;
		
		StartCoroutine(StartGame());
    }
		

	private IEnumerator OverGame()
	{
		StopCoroutine(StartGame());
		if(endGameCoroutine != null){
			StopCoroutine(endGameCoroutine);
		}

		gymData.isCanCreateGymBtn = false;
		isGaming = false;
        charaterAnimator.SetBool("TurnAfterEnd", true);
        yield return new WaitForEndOfFrame();
		// Cleared one frame after the end flag is set; Update skips the animator afterwards
		// because isGaming is already false.
		charaterAnimator = null;

    }

	private void OnMissHandler()
	{
		if(!isGaming){
			return;
		}

		missCount++;
		// Example: misses one and two only count; the third sets the flag, and any later misses
		// leave it set.
		if(missCount >= 3){
			willShowFail = true;
		}
	}

	void Update()
	{
		if(isGaming && willShowFail){
			AnimatorStateInfo asi = charaterAnimator.GetCurrentAnimatorStateInfo(0);
			// The failure sequence is started only from the success state, so a pending failure
			// waits in Update until the animator reaches it.
			if(asi.IsName("gym_turn_after_success")){
				charaterAnimator.SetBool("TurnAfterFailed", true);
                endGameCoroutine = StartCoroutine(EndGame());
			}
		}
	}
}
