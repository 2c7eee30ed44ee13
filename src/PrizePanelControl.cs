/*
 * Shows the prize medal for a rank and guides the player to drag it onto a target. ShowMedal loads
 * the medal sprite, arms the drag callback and runs ShowMedalAnim. That coroutine pops the medal
 * in, slides the medal panel in, flies the medal onto the panel's plate and then starts a looping
 * hand hint. Pressing the medal stops the hint, and releasing it restarts the hint until the medal
 * reaches its target, which runs the caller's action and slides the panel out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using ZenmeNia;
using Game;
using TabTale;

public class PrizePanelControl : GameView
{
    [SerializeField]
    private GameObject mainPanel;

    [SerializeField]
    private GameObject medalPanel;

    [SerializeField]
    private GameObject mask;

    [SerializeField]
    private GameObject centerPoint;

    [SerializeField]
    private GameObject moveParent;

    [SerializeField]
    private Image medalImage;
    [SerializeField]
    private ShowDragMedalUIView medalDrag;

    [SerializeField]
    private GameObject handTarget;

    [SerializeField]
    private ParticleSystem medalEffect;

    [SerializeField]
    private ParticleSystem fullScreenEffect;

    /// <summary>
    /// True from ShowMedal until the medal reaches its target; while it is true, releasing the
    /// medal restarts the hand hint.
    /// </summary>
    private bool needGuide;

    protected override void Start()
    {
        base.Start();
        mainPanel.SetActive(false);
        handTarget.SetActive(false);
        medalDrag.OnPressCallBack = Onpress;
    }

    public void ShowMedal(int rankNum, Action Ondrag)
    {
        mainPanel.SetActive(true);
        fullScreenEffect.Play();

        CocoAudio.PlaySound(CocoAudioID.Button_Click_15);
        string texName = string.Format("ico_champion_{0}", rankNum);
        //根据排名，初始化奖牌
        medalImage.sprite = Resources.Load<Sprite>(texName);
        medalImage.SetNativeSize();
        Vector3 pos = centerPoint.transform.localPosition;
        pos.x = rankNum == 1 ? 0 : rankNum == 2 ? -300 : 350;
        pos.y = rankNum == 1 ? 150 : rankNum == 2 ? 100 : 50;
        pos.x = 0;
        pos.y = -25;
        centerPoint.transform.localPosition = pos;
        // The medal panel starts at x -250, the same x that HidePnael returns it to.
        medalPanel.transform.SetLocal_X(-250);
        medalDrag.OnDrageToTarget = () =>
        {
            Ondrag();
            HidePnael();
            needGuide = false;
        };
        needGuide = true;
        StartCoroutine(ShowMedalAnim());
    }

    private IEnumerator ShowMedalAnim()
    {
        // Raycasts can't hit the medal until its fly-in ends further below.
        medalImage.transform.parent.GetComponent<Image>().raycastTarget = false;
        medalDrag.transform.localScale = Vector3.one * 5;
        LeanTween.scale(medalDrag.gameObject, Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutQuad).onComplete = () =>
        {
            medalEffect.Play();
        };
        // Timeline: a 0.6 s pop from scale 5 to 1, the effect running until 1.8 s, a 0.3 s slide
        // of the panel to x 30, then a 0.8 s flight.
        yield return new WaitForSeconds(1.8f);
        medalEffect.Stop();
        LeanTween.moveLocalX(medalPanel, 30, 0.3f);
        yield return new WaitForSeconds(0.3f);
        Vector3 pPlatePos = medalPanel.transform.GetChild(0).position;
        moveParent.transform.localPosition = medalImage.transform.parent.localPosition;
        // The medal moves under moveParent, which was first set to the same local position.
        // moveParent then flies to the plate's world position while the medal shrinks to 0.3, the
        // same scale ShowDragMedalUIView sets on pointer up.
        medalImage.transform.parent.SetParent(moveParent.transform);
        LeanTween.move(moveParent, pPlatePos, 0.8f);
        LeanTween.scale(medalImage.transform.parent.gameObject, Vector3.one * 0.3f, 0.8f);
        yield return new WaitForSeconds(0.8f);
        mask.GetComponent<Image>().color = Color.clear;
        medalImage.transform.parent.GetComponent<Image>().raycastTarget = true;

        handAnimCorou = StartCoroutine(showHandAnim());
    }

    Coroutine handAnimCorou;
    private IEnumerator showHandAnim()
    {
        yield return new WaitForSeconds(2);
        while (true)
        {
            handTarget.SetActive(true);
            for (int i = 0; i < 3; i++)
            {
                handTarget.transform.position = medalPanel.transform.GetChild(0).position;
                Vector3 targetpos = centerPoint.transform.position;
                LeanTween.move(handTarget, targetpos, 0.8f);
                // Each hint moves the hand from the plate to the center point in 0.8 s, then
                // pauses 0.5 s. Three hints and 3 s hidden make about 6.9 s per round.
                yield return new WaitForSeconds(1.3f);
            }
            handTarget.SetActive(false);
            yield return new WaitForSeconds(3);
        }
    }

    private void Onpress(bool press)
    {
        if (press)
        {
            if (handAnimCorou != null)
            {
                StopCoroutine(handAnimCorou);
                handAnimCorou = null;
            }
            handTarget.SetActive(false);
        }
        else
        {
            if (needGuide)
            {
                // The restarted hint begins with its 2 s wait again.
                handAnimCorou = StartCoroutine(showHandAnim());
            }
        }
    }

    private void HidePnael()
    {
        LeanTween.moveLocalX(medalPanel, -250, 0.3f);
    }
}
