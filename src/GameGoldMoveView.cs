/*
 * Drives one collectible coin from its spawn animation to its arrival at the score bar. Update
 * runs a timed step machine: play "GoldMove", one second later start particles and the periodic
 * "GoldPunch" shake, then after destoryTime collect the coin automatically. A click, or a drag
 * passing over coins, calls FlyToTarget sooner, which sets curStatusIndex to 1 so the steps stop.
 * StartToTarget then tweens the coin to the object named "statesIcon". On arrival, GoldDestorySelf
 * dispatches the coin's value on GoldFlyToScoreBarFinishSignal and destroys the coin's parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using ZenmeNia;
using Game;

public class GameGoldMoveView : GameView, IPointerClickHandler, IDragHandler, IEndDragHandler
{
    [Inject]
    public GoldFlyToScoreBarFinishSignal goldFlyToScoreBarFinishSignal
    {
        get;
        set;
    }

    public bool isLeft = false;
    public int value;
    public ParticleSystem starPar;

    /// <summary>
    /// Seconds between the particle step and automatic collection, so an untouched coin flies about
    /// 2.5 s after spawning.
    /// </summary>
    float destoryTime = 1.5f;
    Camera uiCamera;

    int curStatusIndex = 0;
    bool isPlayDownAudio = false;
    /// <summary>
    /// Starts at 0, so the first Update runs animation step 0 at once.
    /// </summary>
    float timeRecord = 0;
    bool playShakePos = false;  //播放抖动的animation

    int playAnimStepIndex = 0;
    float shakePosTimeRecord = 0;

    public bool isPlaingAni = false;
    protected override void OnRegister()
    {
        base.OnRegister();

        uiCamera = GameObject.Find("Camera_UI").GetComponent<Camera>();

        SetIcon();
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    void SetIcon()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FlyToTarget();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A drag collects every coin under the pointer, not just the dragged one, skipping coins
        // already in flight.
        List<GameGoldMoveView> hitCoins = GoldGetComponents<GameGoldMoveView>(uiCamera, eventData.position);
        foreach (GameGoldMoveView item in hitCoins)
        {
            if (item.isPlaingAni)
                continue;
            item.FlyToTarget();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    
    }

    void Update()
    {
        switch (curStatusIndex) //0 表示未点击状态
        {
            case 0:
                {
                    if (timeRecord < Time.time)
                    {
                        PlayTargetAnimation();
                    }
                    break;
                }
            case 1: //1 表示点击状态
                {
                    
                    break;
                }
        }

        PlayShakePosition();
    }

    //播放从缩小到变大的动画和粒子效果，在这个过程中显示点击的图片
    void PlayTargetAnimation()
    {
        switch (playAnimStepIndex)
        {
            case 0:
                // Step 0 waits one second before step 1 runs.
                timeRecord = Time.time + 1;
                GetComponent<Animation>().Play("GoldMove");
                playAnimStepIndex = 1;
                break;
            case 1:
                starPar.Play();
                playShakePos = true;
                playAnimStepIndex = 2;
                timeRecord = Time.time + destoryTime;
		        // The int overload of Random.Range excludes its maximum, so this always adds
		        // exactly 1 second.
		        shakePosTimeRecord = Time.time + Random.Range(1,2);
                break;
            case 2:
                FlyToTarget();
                playAnimStepIndex = 3;
                break;
            default:
                break;
        }
    }

    void PlayShakePosition()
    {
        if(playShakePos&&shakePosTimeRecord<Time.time)
	    {
		     shakePosTimeRecord = Time.time + Random.Range(1,2);
              GetComponent<Animation>().Play("GoldPunch");
	    }
    }

    //飞向目标点
    public void FlyToTarget()
    {
        curStatusIndex = 1;
        isPlayDownAudio = true;
        playShakePos = false;

        // Stopping the Animation halts any shake or spawn animation before the tween takes over.
        GetComponent<Animation>().Stop();

        // raycastTarget and isPlaingAni both stop a second flight; the auto step and a click can
        // both reach this point.
        if (GetComponent<Image>().raycastTarget && !isPlaingAni)
        {
            StartToTarget();
        }
    }

	void StartToTarget()
	{
        GetComponent<Image>().raycastTarget = false;
        isPlaingAni = true;
        // Without a statesIcon, the flags above are already set, so the coin stays where it is and
        // cannot start a flight again.
        if (GameObject.Find("statesIcon") != null)
        {
            // The helper object shares the coin's parent, so its localPosition gives the target in
            // the same space as the coin's own localPosition.
            GameObject gameObjectTar = new GameObject();
            gameObjectTar.transform.parent = transform.parent;
            gameObjectTar.transform.position = GameObject.Find("statesIcon").transform.position;

            Vector3[] path = new Vector3[4];
            path[0] = transform.localPosition;
            path[3] = gameObjectTar.transform.localPosition;
            // Both bezier control points sit at the midpoint, so the 0.8 s path runs straight from
            // coin to target.
            path[1] = new Vector3((transform.localPosition.x + gameObjectTar.transform.localPosition.x) / 2, (transform.localPosition.y + gameObjectTar.transform.localPosition.y) / 2, 0);
            path[2] = path[1];

            Hashtable ht = new Hashtable();
            ht.Add("path", path);

            CocoAudio.PlaySound(CocoAudioID.Button_Click_06, false);
            LeanTween.moveLocal(gameObject, path, 0.8f).setOnComplete(GoldDestorySelf);
            LeanTween.scale(gameObject, new Vector3(0.48f, 0.48f, 0), 0.8f);
        }
	}
    /// <summary>
    /// 目标点已经到达，自身毁掉
    /// </summary>
    void GoldDestorySelf()
    {
        goldFlyToScoreBarFinishSignal.Dispatch(value);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_07, false);//飞到进度条播放
        // Destroying the parent also removes the helper target object, which was made its child.
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Casts a 3D physics ray up to 1000 units through the screen point and gathers the first T
    /// found in the children of each hit collider.
    /// </summary>
    public static List<T> GoldGetComponents<T>(Camera camera, Vector3 ScreenPos) where T : MonoBehaviour
    {
        Ray MouseRay = camera.ScreenPointToRay(ScreenPos);
        List<RaycastHit> RaycastHitResult = new List<RaycastHit>(Physics.RaycastAll(MouseRay, 1000));
        List<T> TempGoResult = new List<T>();
        foreach (RaycastHit RaycastItem in RaycastHitResult)
        {
            T TempGoResultComponent = RaycastItem.transform.GetComponentInChildren<T>();
            if (TempGoResultComponent != null)
            {
                TempGoResult.Add(TempGoResultComponent);
            }
        }
        return TempGoResult;
    }
}
