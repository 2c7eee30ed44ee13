/*
 * Randomly reorders a set of draggable pieces among their own starting positions, then reports
 * success once every piece has been deactivated. InitItem shuffles, activates the pieces and
 * clears the flag. Start attaches a drag callback to each piece that rechecks success and, on
 * success, asks the parent BoneGamePopup to close with a delay.
 */
using System;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class ClinicBoneControl : GameView
{
	[SerializeField]
	private ClinicPieceDragItemView[] m_PieceDragItem;
	private bool gameSuccess;
	private List<Vector3> posList;

	public bool GameSuccess
	{
		get
		{
			return gameSuccess;
		}
	}

	protected override void Start ()
	{
		base.Start ();
		foreach (var item in m_PieceDragItem)
		{
			item.OnDragSuccess = () =>{ 
				gameSuccess = UpdateSuccess();
				if(gameSuccess){
					GetComponentInParent<BoneGamePopup>().DelayClose ();
				}
			};

		}
	}

	public void InitItem(){
		posList = new List<Vector3> ();

		for(int i = 0; i < m_PieceDragItem.Length;i++){
			posList.Add (m_PieceDragItem [i].transform.localPosition);

		}
		// Each pick is removed from posList, so every piece gets a different slot from the
		// original set. With 3 pieces the random range shrinks from 3 to 2 to 1.
		for (int i = 0; i < m_PieceDragItem.Length; i++) {
			int index = UnityEngine.Random.Range (0, posList.Count);
			m_PieceDragItem [i].transform.localPosition = posList [index];
			posList.Remove (posList [index]);
			m_PieceDragItem [i].gameObject.SetActive (true);
		    m_PieceDragItem [i].startPos = m_PieceDragItem [i].transform.localPosition;
		}
		gameSuccess = false;
	}

	/// <summary>
	/// Any active piece means the game is not won. An empty array counts as success.
	/// </summary>
	private bool UpdateSuccess(){
		for (int i = 0; i < m_PieceDragItem.Length; i++) {
			if (m_PieceDragItem [i].gameObject.activeSelf) {
				return false;
			}
		}
		return true;
	}

}
