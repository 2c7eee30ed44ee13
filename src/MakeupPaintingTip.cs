/*
 * Keeps a painting-tip mesh on the current role's head bone. Enabling snaps it to the bone and
 * shows the child mesh, every frame re-copies the bone's pose, and disabling hides the mesh.
 */
using UnityEngine;

using TabTale;
using Game;
using ZenmeNia;

public class MakeupPaintingTip : GameView
{
    [Inject]
    public CocoRoleControl roleControl { get; set; }


    Transform headTrans;
    void OnEnable()
    {
        headTrans = roleControl.CurRole.Body.GetBone(CocoRoleBoneID.Head);
        transform.position = headTrans.position;
        transform.rotation = headTrans.rotation;
        GetComponentInChildren<MeshRenderer>().enabled = true;
    }
    void OnDisable()
    {

        GetComponentInChildren<MeshRenderer>().enabled = false;
    }

    void Update()
    {
        transform.position = headTrans.position;
        transform.rotation = headTrans.rotation;
    }
}
