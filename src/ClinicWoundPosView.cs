/*
 * Reparents this object under the named bone once that bone exists, with the given local offset
 * and rotation and unit scale; until then it checks every frame.
 */
using UnityEngine;

public class ClinicWoundPosView : MonoBehaviour {
    public string BoneName;
    public Vector3 pos, rotate;

    GameObject ObjParent;

    void Update()
    {
        if (ObjParent == null && GameObject.Find(BoneName) != null)
        {
            ObjParent = GameObject.Find(BoneName);
            transform.SetParent(ObjParent.transform);
            transform.localPosition = pos;
            transform.localEulerAngles = rotate;
            transform.localScale = Vector3.one;
        }
    }
}
