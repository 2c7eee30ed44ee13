/*
 * Holds the character state for the nail scene. It hides gloves, records the other worn items so
 * they can be toggled, adds a body collider, and sets up the CCNailControl. Clear undoes these
 * changes. The modified flag, set by the nail control, decides whether the show animations play.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

public class NailRoleEntity
{

	private List<CocoDressItemModelSet> m_DressList;
	private List<CocoDressItemModelSet> m_GloveList;
	private CocoRoleEntity m_Role;
	private CCNailControl m_NailControl;
	public Collider collider;
	
	private bool m_Modified;

	public int role_index;

	public CCNailControl NailControl
	{
        get
        {
			return m_NailControl;
		}
	}

	public CocoRoleEntity role
	{
		get
		{
			return m_Role;
		}
	}

	public bool Modified
	{ get { return m_Modified; } }

	/// <summary>
	/// Only active, non-basic dress items are recorded. Gloves are turned off so the nails are
	/// visible, and Clear turns them back on.
	/// </summary>
	public void Init(CocoRoleEntity role, Transform braceletsColliderRoot)
	{
		this.m_Role = role;
		this.m_DressList = new List<CocoDressItemModelSet>();
		this.m_GloveList = new List<CocoDressItemModelSet>();
		List<CocoDressItemModelSet> allItems = m_Role.Dress.GetAllDressItems();
		foreach (CocoDressItemModelSet item in allItems)
		{
			if (item.ItemHolder.ParentHolder.id != "basic" && item.IsActive == true)
			{
				if (item.ItemHolder.CoverLayer == Game.CocoDressCoverLayer.Top_Gloves)
				{
					item.IsActive = false;
					this.m_GloveList.Add(item);
				}
				else
				{
					this.m_DressList.Add(item);
				}
			}
		}

		// The capsule is roughly body-sized: centre 0.82 up, height 1.8, radius 0.25. Clear
		// destroys it.
		CapsuleCollider capsuleCollider = role.gameObject.AddComponent<CapsuleCollider>();
		capsuleCollider.center = new Vector3(0f, 0.82f, 0f);
		capsuleCollider.radius = 0.25f;
		capsuleCollider.height = 1.8f;
		collider = capsuleCollider;

		// If no nail control exists, one is added on a new nail_root child. Its Awake builds the
		// tag dictionary that InitCharacter relies on.
		m_NailControl = m_Role.GetComponentInChildren<CCNailControl>();
		if (m_NailControl == null)
		{
			GameObject nailRoot = new GameObject("nail_root");
			nailRoot.transform.SetParent(m_Role.transform);
			m_NailControl = nailRoot.AddComponent<CCNailControl>();
		}
		// The order matters: shapes must exist before InitPaintDict reads them, and InitCollider
		// creates the ColliderControl that the last line uses.
		m_NailControl.InitCharacter(this);
		m_NailControl.InitCollider(m_Role.Animation.transform);
		m_NailControl.InitPaintDict();
		m_NailControl.ColliderControl.InitColliderDict(braceletsColliderRoot);
	}

	public void SetDressActive(bool active)
	{
		m_DressList.ForEach(delegate (CocoDressItemModelSet item)
		{
			item.IsActive = active;
		});
	}

	public void Clear()
	{
		SetDressActive(true);
		foreach (CocoDressItemModelSet item in m_GloveList)
		{
			item.IsActive = true;
		}
		if (m_NailControl != null)
		{
			m_NailControl.ColliderControl.Clear();
			m_NailControl.ClearPaintData();
		}
		GameObject.Destroy(collider);
	}


	public void SetModified(bool modified)
	{
		m_Modified = modified;
	}

    #region 播放动画
	public void PlayShow()
    {
        // The show animation is skipped when no decoration has changed. It plays show_start once
        // and then loops show_loop.
        if (!m_Modified) return;

		m_Role.Animation.PlayList(new List<CCAnimationData>()
		{
			new CCAnimationData("show_start",string.Empty,WrapMode.Once),
			new CCAnimationData("show_loop",string.Empty,WrapMode.Loop),
		});
	}

	public IEnumerator ShowNail()
	{
		m_Role.Animation.SetCrossEnable(true);
		yield return m_Role.Animation.StartPlay("show");
		yield break;
	}

	/// <summary>
	/// Like PlayShow, this does nothing when m_Modified is false.
	/// </summary>
	public void EndShow()
    {
        if (!m_Modified) return;

        m_Role.Animation.Play("show_end");
    }
	#endregion
}
