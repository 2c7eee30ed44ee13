/*
 * While a target is set, each frame copies its local x and y here, with z at zero.
 */
using UnityEngine;

public class GameStarMoveView : MonoBehaviour
{
    public Transform targetTrans;

	// Update is called once per frame
	void Update ()
    {
        if (targetTrans != null)
        {
            this.transform.localPosition = new Vector3(targetTrans.localPosition.x, targetTrans.localPosition.y, 0);
        }
	}
}
