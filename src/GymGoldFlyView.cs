/*
 * Listens to the gym data's star signal while registered. On each signal it spawns a gold object
 * loaded from Resources at the given position and moves it toward a target over 0.4 s. After 0.3 s
 * it dispatches the value through the finish signal and destroys the object.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using ZenmeNia;
using Game;

public class GymGoldFlyView : GameView
{
    public GameObject ParentGameObject;
    public GameObject flyToTarget;
    /// <summary>
    /// Prefab name looked up in a Resources folder for every star spawned.
    /// </summary>
    private string starPerfabName = "GymGold";

    [Inject]
    public GymData gymData { get; set; }
    [Inject]
    public SoundManager soundManager { get; set; }
    [Inject]
    public GoldFlyToScoreBarFinishSignal goldFlyToScoreBarFinishSignal { get; set; }
    
    protected override void OnRegister()
    {
        base.OnRegister();
        this.gymData.gymGenerateStarSignal.AddListener(GenerateStar);
    }

    protected override void OnUnRegister()
    {
        this.gymData.gymGenerateStarSignal.RemoveListener(GenerateStar);
        base.OnUnRegister();
    }

    /// <summary>
    /// value is passed unchanged to the finish signal, and pos is used as a world position.
    /// </summary>
    private void GenerateStar(int value,Vector3 pos)
    {
        GameObject copyGameObject = Instantiate(Resources.Load(starPerfabName, typeof(GameObject))) as GameObject;
        copyGameObject.transform.SetParent(ParentGameObject.transform);
        copyGameObject.transform.position = pos;
        // Reparenting keeps the world scale, so the local scale is reset to one under the parent.
        copyGameObject.transform.localScale = Vector3.one;
        copyGameObject.transform.SetAsLastSibling();
        LeanTween.move(copyGameObject, flyToTarget.transform.position, 0.4f);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_06, false);
        StartCoroutine(DestoryStar(copyGameObject,value));
    }

    private IEnumerator DestoryStar(GameObject star,int value)
    {
        // Waits 0.3 s, shorter than the 0.4 s move, so the value is dispatched and the star
        // removed before it reaches the target.
        yield return new WaitForSeconds(0.3f);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_07, false);
        goldFlyToScoreBarFinishSignal.Dispatch(value);
        Destroy(star.gameObject);
    }
    
}
