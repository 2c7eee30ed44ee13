/*
 * A spa tool that paints cleanser or mask onto the character's face while it is dragged. On press,
 * it points the detail paint kit at the category's layer with a brush sized from brushMask and a
 * pattern built from canvasMask. Each drag move raycasts the icon's screen point against the head
 * collider, paints at the hit UV, and removes a nearby target from SpaData's shared
 * m_PaintPosList. When that list empties, the face effect plays, the category textures are erased
 * and the drag is ended.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

public class SpaCleanserButton : SpaDragButton
{	
	[SerializeField] GameObject m_Shadow;
	[SerializeField] public Texture2D brushMask;
	[SerializeField] public Texture2D canvasMask;

    [SerializeField] private SpaCategory m_category;

    [SerializeField] GameObject iconImage;
    private Vector3 m_IconImageEulerAngles;

	private Collider m_TargetCollider;
	private CocoMakeupPaintKit m_MakeupKit;
    /// <summary>
    /// Whether every paint target has been cleared. It is captured at drag start, so a drag begun
    /// on an already finished face skips the target check, and it is set when the last point goes.
    /// </summary>
    private bool m_finisehd = false;

	private CocoMakeupPattern m_Patten;

	private SpaMaskControl m_MaskControl;
    /// <summary>
    /// Tracks whether the looping cleanser sound is on, so PlayAudioEffect only starts or stops it
    /// when the state changes.
    /// </summary>
    private bool m_InPlaySound;	

	protected override void Start()
	{
		base.Start();

		m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        m_Patten = new CocoMakeupPattern( canvasMask, CocoMakeupPattern.FillMode.CanvasArea);

        m_MaskControl = GetComponentInParent<SpaMaskControl>();
        if (iconImage != null)
            m_IconImageEulerAngles = iconImage.transform.localEulerAngles;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Patten = null;
    }

	protected override void OnButtonPress(bool press)
	{
		base.OnButtonPress(press);

		if(press)
		{
			InitMainMakeupKitData();

			SpaData.CharacterControl.FaceToCamera();
		}
	}

	private void InitMainMakeupKitData()
	{
		m_MakeupKit = SpaData.CharacterControl.DetailPaintKit;
		m_MakeupKit.SetCurrentCanvasLayer( m_category.GetPaintLayer());
        m_MakeupKit.IsEraseMode = false;
        // The brush size is half the mask width, rounded up: a 63-pixel mask gives (63+1)/2 = 32,
        // and a 64-pixel mask also gives 32.
        m_MakeupKit.CurrentBrush.SetSize((brushMask.width+1)/2);
        m_MakeupKit.CurrentPattern = m_Patten;
    }

	protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragStart(eventData);

        if (iconImage != null)
        {
            // Rotates the held icon during the drag. The angles saved in Start are restored on
            // drag end.
            iconImage.transform.localEulerAngles = new Vector3(0, 180, 70);
        }

		if(m_Shadow != null)
			m_Shadow.SetActive(false);

		// Keeps the eyes shut and blocks other drags while painting.
		SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
        m_finisehd = IsFinished();
    }

	protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragMove(eventData);
		Paint();
	}

	protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragEnd(eventData);

		PlayAudioEffect(false);

        if (m_Shadow != null)
			m_Shadow.SetActive(true);

        if (iconImage != null)
        {
            iconImage.transform.localEulerAngles = m_IconImageEulerAngles;
        }

        // For the mask, the eyes reopen only outside the cucumber state, and the mask control
        // checks whether the face is done. Other categories always reopen the eyes and, once
        // finished, hide the plant control and show its nozzle.
        if (m_category == SpaCategory.Mask)
        {
            if (!SpaData.Instance.InCucumberState())
            {
                SpaData.CharacterControl.SetEyeOpenEnable(true);
            }
            if (m_MaskControl != null)
            {
                m_MaskControl.CheckFaceFinished();
            }
        }
		else
        {
            SpaData.CharacterControl.SetEyeOpenEnable(true);
            if (m_finisehd)
            {
                m_PlantControl.Hide();
                m_PlantControl.nozzle.Show();
            }
        }

        // Other drags are re-enabled only when no mask is pasted.
        if (!SpaData.Instance.isPasteMask)
        {
            SpaData.Instance.canDrag = true;
        }
	}

	private void Paint()
	{
		// The ray is cast from the icon's screen position, not the pointer's. A miss ends the
		// current stroke and stops the sound.
		Vector3 screenPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
		RaycastHit hit = CCCollider.GetColliderHit(m_TargetCollider, screenPos);

		if(hit.collider != null)
		{
			m_MakeupKit.Paint(hit.textureCoord);
			CheckHitOverPos(hit.textureCoord);
			PlayAudioEffect(true);
		}
		else
		{
			m_MakeupKit.PaintEnd();
			PlayAudioEffect(false);
		}
	}

	private void CheckHitOverPos(Vector2 pTargetPos)
	{
        if (m_finisehd)
        {
            return;
        }

        List<Vector2> list = SpaData.Instance.m_PaintPosList;

		for(int i=0; i<list.Count; ++i)
		{
			// 0.0036 is 0.06 squared, so a target counts as reached within 0.06 UV units. For
			// example, a hit at (0.50, 0.50) clears a point at (0.54, 0.54), whose squared
			// distance is 0.0032.
			if((list[i]-pTargetPos).sqrMagnitude < 0.0036f)
			{
				// At most one target is removed per paint call, because the loop breaks right
				// after.
				list.RemoveAt(i);

                if (!m_finisehd && IsFinished())
                {
					m_finisehd = true;
                    SpaData.CharacterControl.PlayFaceEffect();
					SpaData.CharacterControl.EraseTextures( m_category);
				    // Ends the drag directly with null event data, running this class's release
				    // steps without the user letting go.
				    OnCCDragEnd(null);
                }
				break;
			}
		}
	}

    public bool IsFinished()
    {
        return SpaData.Instance.m_PaintPosList.Count == 0;
    }	

	private void PlayAudioEffect(bool enable)
	{
        if (enable && !m_InPlaySound)
        {
            m_InPlaySound = true;
            CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/spa_01_cleanser", true);
        }
		else if (!enable && m_InPlaySound)
        {
            m_InPlaySound = false;
            CocoAudio.StopOnTarget(this.gameObject);
        }
	}
}
