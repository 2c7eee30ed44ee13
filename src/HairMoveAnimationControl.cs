/*
 * Plays a three-phase blow animation on the object's Animation component: "blow_start" once, then
 * "blow_loop" repeating, then "blow_end" once. Each begin method does nothing when the object is
 * inactive or its phase is already current. Otherwise it stops the running coroutine and starts
 * CoroutinePlay for its phase. When the start clip finishes, the coroutine moves on to the loop by
 * itself. The loop only ends when another begin call stops it. The end phase clears the current
 * phase once it finishes, so either public method can then start again.
 */
using System.Collections;
using UnityEngine;
using ZenmeNia;
using TabTale;

public class HairMoveAnimationControl : TabTale.GameView
{
	[HideInInspector]
	public Animation m_animation;

	private CCAnimationData m_CurrAnimData;
	private CCAnimationData startA;
	private CCAnimationData loopA;
	private CCAnimationData endA;

	private Coroutine m_Coroutine;

	private void Awake()
	{
		m_animation = GetComponent<Animation>();

		startA = new CCAnimationData("blow_start", string.Empty, WrapMode.Once);
		loopA = new CCAnimationData("blow_loop", string.Empty, WrapMode.Loop);
		endA = new CCAnimationData("blow_end", string.Empty, WrapMode.Once);
	}

	public void beginStart()
	{
		if (!this.gameObject.activeSelf)
			return;
		if (m_CurrAnimData == startA)
			return;
		if (m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine(CoroutinePlay(startA));
	}

	private void beginLoop()
	{
		if (!this.gameObject.activeSelf)
			return;
		if (m_CurrAnimData == loopA)
			return;
		if (m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine(CoroutinePlay(loopA));
	}

	public void beginEnd()
	{
		if (!this.gameObject.activeSelf)
			return;
		if (m_CurrAnimData == endA)
			return;
		if (m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
		m_Coroutine = StartCoroutine(CoroutinePlay(endA));
	}

	public IEnumerator CoroutinePlay(CCAnimationData pAnimData)
	{
		AnimationClip animClip = m_animation.GetClip(pAnimData.AnimName);
		if (animClip == null)
		{
			UnityEngine.Debug.LogError("Animation lost : " + pAnimData.AnimName);
			yield break;
		}

		// The phase is set only after the clip is found, so a missing clip leaves the previous
		// phase as current.
		m_CurrAnimData = pAnimData;
		m_animation.Stop();
		m_animation.wrapMode = pAnimData.mWrapMode;
		m_animation.CrossFade(pAnimData.AnimName, 0.1f);
		float AniLength = animClip.length;

		if (pAnimData.mWrapMode == WrapMode.Loop)
		{
			// This endless wait keeps m_Coroutine running so that a later begin call has something
			// to stop; the Loop wrap mode repeats the clip itself.
			while (true)
			{
				yield return new WaitForSeconds(AniLength);
			}
		}

		yield return new WaitForSeconds(AniLength);
		
		if (pAnimData == startA)
		{
			beginLoop();
		}
		else if (pAnimData == endA)
		{
			m_CurrAnimData = null;
		}
	}
}
