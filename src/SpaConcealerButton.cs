/*
 * A concealer drag tool. While dragged, it paints the character's main paint kit at the
 * head-collider hit under the icon and marks concealer target points in SpaData's shared
 * m_ConcealerData as covered. Start clears that data, so coverage begins empty. Once every point
 * is covered, the concealer textures are erased, the face effect plays and the drag is ended. That
 * end dispatches the next-step signal with this category and turns off further drags.
 */
using UnityEngine;
using ZenmeNia;

public class SpaConcealerButton : SpaDragButton
{
	[SerializeField] GameObject m_Shadow;
	[SerializeField] public Texture2D brushMask;
	[SerializeField] public Texture2D canvasMask;

	[SerializeField] ParticleSystem m_Particle;
    [SerializeField] private SpaCategory m_category;

	private MeshCollider m_TargetCollider;
	private CocoMakeupPaintKit m_MainMakeupKit;

	private bool m_Finished = false;

	protected override void Start()
	{
		base.Start();
		m_TargetCollider = SpaData.CharacterControl.HeadCollider;
		SpaData.Instance.m_ConcealerData.Clear();

		m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
	}

	protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
	{
        // After completion isCanDrag is false, so this callback and the other drag callbacks
        // return early and the tool stays inert.
        if (!isCanDrag)
            return;

		base.OnCCDragStart(eventData);

		if(m_Shadow != null)
			m_Shadow.SetActive(false);

		CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/spa_09_concealer", true);

		SpaData.CharacterControl.FaceToCamera();
		SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
    }

	protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
	{
        if (!isCanDrag)
            return;

		base.OnCCDragMove(eventData);

		if(!m_Finished)
		{
			Paint();
		}
	}

	protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
	{
        if (!isCanDrag)
            return;

        base.OnCCDragEnd(eventData);

		if(m_Shadow != null)
			m_Shadow.SetActive(true);

		if(m_Finished)
        {
            m_NextSingal.Dispatch(m_category);
            isCanDrag = false;
        }

		// Painting starts the particles and a miss stops them, so they are stopped here in case
		// the release happened over the face.
		if(m_Particle.isPlaying)
			m_Particle.Stop();

		CocoAudio.StopOnTarget(this.gameObject);
		SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.Instance.canDrag = true;
	}

	private void Paint()
	{
		Vector3 screenPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
		RaycastHit hit = CCCollider.GetColliderHit(m_TargetCollider, screenPos);

		if(hit.collider != null)
		{
			m_MainMakeupKit.Paint(hit.textureCoord);
			CheckHitOverPos(hit.textureCoord);
			if(!m_Particle.isPlaying)
				m_Particle.Play();
		}
		else
		{
			m_MainMakeupKit.PaintEnd();
			m_Particle.Stop();
		}
	}

	private void CheckHitOverPos(Vector2 pTargetPos)
	{
        var data = SpaData.Instance.m_ConcealerData;
        // Returns early if all points were already covered, so the completion branch runs only on
        // the call that covers the last point.
        bool isHadFinished = data.IsAllFinished();

        if (isHadFinished)
            return;

        var posList = data.m_PosData;

		for(int i=0; i<posList.Count; ++i)
		{
			// A squared-distance threshold of 0.004 means a radius of about 0.063 UV units. At
			// most one point is marked per call, because the loop breaks right after.
			if((posList[i]-pTargetPos).sqrMagnitude < 0.004f)
			{
				data.AddFinished(i);

                if (!isHadFinished && data.IsAllFinished())
				{
					m_Finished = true;
					SpaData.CharacterControl.EraseTextures( SpaCategory.Concealer);
                    SpaData.CharacterControl.PlayFaceEffect();
					OnCCDragEnd(null);
				}
				break;
			}
		}
	}


}
