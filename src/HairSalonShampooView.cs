/*
 * Drives the draggable shampoo bottle, which ignores drags while enableDrag is false. A drag start
 * moves the root to a set spot and tilts the bottle (30 degrees unless dragRoatationZ is
 * positive). It also switches the character to the looping standby and stops the guide. Each drag
 * move asks the water control to add foam at the trigger position; a successful add plays a sound
 * and sets shampooWorked. The water control calls showPaoHandler, which increments the shared
 * shampooCount. Once that count reaches the water control's Count, the drag is ended and
 * completion and next-step signals go out for Shampoo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;
using UnityEngine.EventSystems;

public class HairSalonShampooView : HairSalonBaseItem
{
	[SerializeField]
	private HairsalonWaterControl m_WaterControl;

	[SerializeField]
	private Transform m_MovePos;

	[SerializeField]
	private Transform m_MoveRoot;

	[SerializeField]
	private int m_ShampooId = 1;

	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal { get; set; }

	[Inject]
	public HairSalonPlayCompletePSSignal completePsSignal { get; set; }

	[Inject]
	public HairSalonSwitchAnimationSignal switchAnimation { get; set; }

	void showPaoHandler()
	{
		if (m_Finished)
			return;
		// The count lives on the shared HairSalonData, and Init resets it to 0.
		HairSalonData.Instance.shampooCount++;
		if (HairSalonData.Instance.shampooCount >= m_WaterControl.Count)
		{
			m_Finished = true;
			// m_Finished is set first, so this forced drag end skips the guide and any later
			// callback returns early.
			OnCCDragEnd(null);
			completePsSignal.Dispatch(HairsalonCategory.Shampoo);
			toNextStepSignal.Dispatch(HairsalonCategory.Shampoo);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override void OnCCDragStart(PointerEventData eventData)
	{
		if (!enableDrag)
			return;
		base.OnCCDragStart(eventData);
		m_MoveRoot.localPosition = m_MovePos.localPosition;
		this.transform.localEulerAngles = new Vector3(0, 0, dragRoatationZ > 0 ? dragRoatationZ : 30);
		switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);
		m_GuideControl.StopGuide();
	}

	protected override void OnCCDragMove(PointerEventData eventData)
	{
		base.OnCCDragMove(eventData);
		bool createPao = m_WaterControl.ShowPao(Trigger.position, m_ShampooId, showPaoHandler);
		if (!HairSalonData.Instance.shampooWorked && createPao)
		{
			HairSalonData.Instance.shampooWorked = createPao;
		}
		if (createPao)
		{
			ZenmeNia.CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/hair_01_shampoo", false);
		}

	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		base.OnCCDragEnd(eventData);
		m_MoveRoot.localPosition = Vector3.zero;
		this.transform.localEulerAngles = Vector3.zero;
		if (!HairSalonData.Instance.shampooWorked)
		{
			// The character falls back to the non-looping standby only if no foam has appeared
			// yet.
			switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop, true);
		}
		ZenmeNia.CocoAudio.StopOnTarget(this.gameObject);
		if (!m_Finished)
		{
			m_GuideControl.PlayGuide(HairsalonCategory.Shampoo, true);
		}
	}
}
