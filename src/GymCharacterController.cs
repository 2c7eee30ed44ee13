/*
 * Sets up the current character for this scene: it takes the active role from the injected role
 * control and places it at the parent's origin with no rotation. It then shows the role and
 * attaches an animation component loaded with the "GymCharacterController" animator controller.
 * Init reads roleControl, so it can only run once injection has filled that property.
 */
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;

public class GymCharacterController : GameView
{
    [Inject]
    public CocoRoleControl roleControl { get; set; }
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }
    private CocoRoleEntity role;

    [HideInInspector]
    public CCCharacterAnimation gymAnimtion;
    private Vector3 localPosition = new Vector3(0, 0, 0);
    private Vector3 oriEulerAngles = new Vector3(0, 0, 0);


    public void Init()
    {
        InitCharacter();
    }

    private void InitCharacter()
    {
        role = roleControl.CurRole;
        // Both fields keep their zero initial values in this class, so every Init resets the role
        // to local zero position and rotation.
        role.transform.localPosition = localPosition;
        role.transform.localEulerAngles = oriEulerAngles;
        role.gameObject.SetActive(true);
        // The component is attached to the role's own game object, and gymAnimtion keeps a
        // reference to it for other code to use.
        gymAnimtion = CocoLoad.GetOrAddComponent<CCCharacterAnimation>(role.gameObject);

        gymAnimtion.SetAnimatorController("GymCharacterController");
    }
}
