/*
 * Drives the draggable shower head that rinses off foam. It ignores drags while enableDrag is
 * false; the scene sets this at Start and clears it after the shampoo step. A drag start swaps the
 * base image for moveTarget, plays a water sound and stops the guide. Each move checks the splash
 * area and asks the water control to remove foam at the trigger; showPaoHandler counts each
 * removal in hasClearPaoCount. When that count reaches the water control's Count, the drag ends,
 * drop water is added, and completion and next-step signals go out for Shower.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using UnityEngine.EventSystems;

public class HairSalonShowerView : HairSalonBaseItem
{
	[SerializeField]
	private Image m_BaseImg;

	[SerializeField]
	private ParticleSystem m_SplashPar;

	[SerializeField]
	private HairsalonWaterControl m_WaterControl;

	public RectTransform paoWaterParent;

	public RectTransform moveTarget;

	private int hasClearPaoCount;

	private bool isPlayPar;

	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal { get; set; }

	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal { get; set; }

	#region func

	void showPaoHandler()
	{
		if (m_Finished)
			return;
		hasClearPaoCount++;
		if (hasClearPaoCount >= m_WaterControl.Count)
		{
			m_Finished = true;
			OnCCDragEnd(null);
			m_WaterControl.AddDropWater();
			completePsSignal.Dispatch(HairsalonCategory.Shower);
			toNextStepSignal.Dispatch(HairsalonCategory.Shower);
		}
	}

	#endregion

	#region override


	protected override void OnCCDragStart(PointerEventData eventData)
	{
		if (!enableDrag)
			return;
		base.OnCCDragStart(eventData);
		m_BaseImg.enabled = false;
		moveTarget.gameObject.SetActive(true);
		ZenmeNia.CocoAudio.PlayOnTarget(this.gameObject,"sound_effect/hair_02_water", false);
		m_GuideControl.StopGuide();
	}

	protected override void OnCCDragMove(PointerEventData eventData)
	{
		base.OnCCDragMove(eventData);
		CheckSplash();
        m_WaterControl.RemovePao(Trigger.position, showPaoHandler);
	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		base.OnCCDragEnd(eventData);
		m_BaseImg.enabled = true;
		moveTarget.gameObject.SetActive(false);
		ZenmeNia.CocoAudio.StopOnTarget(this.gameObject);
		m_SplashPar.Stop();
		isPlayPar = false;
		if (!m_Finished)
		{
			m_GuideControl.PlayGuide(HairsalonCategory.Shower, true);
		}
	}

	protected override void OnMoveBackFinish()
	{
		base.OnMoveBackFinish();
		this.transform.localEulerAngles = new Vector3(0, 0, 0);
	}

	#endregion

	void CheckSplash()
	{
		// The bounds are in the parent's local units: a position of (100, 300) lies inside and
		// plays the splash, while (50, 300) is left of the 72 limit and stops it.
		if ((this.transform.localPosition.y > 178) && (this.transform.localPosition.y < 600) &&
				(this.transform.localPosition.x > 72) && (this.transform.localPosition.x < 306))
		{
			PlaySplashPar();
		}
		else
		{
			m_SplashPar.Stop();
			isPlayPar = false;
		}
	}

	void PlaySplashPar()
	{
		// isPlayPar stops Play from restarting the particle system on every drag move.
		if (!isPlayPar)
		{
			m_SplashPar.Play();
			isPlayPar = true;
		}
	}
}
