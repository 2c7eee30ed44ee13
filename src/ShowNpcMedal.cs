/*
 * Pops up a medal panel with a score clamped to 0..10 and shown with one decimal. A perfect tip is
 * added when the whole part of the score is 10 or more.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game;

public class ShowNpcMedal : MonoBehaviour
{
    [SerializeField]
    private GameObject mainPanel;

    [SerializeField]
    private Image medalImage;

    [SerializeField]
    private Text myScoreNum;

    [SerializeField]
    private GameObject perfectTips;

    private void Start()
    {
        mainPanel.transform.localScale = Vector3.zero;
        perfectTips.SetActive(false);
    }

    public void ShowMedal(float scoreNum)
    {
        // The perfect check uses the whole part of the unclamped score: 10.4 shows "10.0" and
        // counts as perfect, while 9.9 shows "9.9" and does not.
        int score = Mathf.FloorToInt(scoreNum);
        scoreNum = Mathf.Clamp(scoreNum, 0, 10);
        myScoreNum.text = string.Format("{0:F1}",scoreNum);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_03);
        var go = CocoLoad.Instantiate("particle/medalShowEffect", transform);
        go.transform.SetLocal_Y(55);
        // The panel grows from the zero scale set in Start over 0.6 s; then the perfect tip
        // shrinks from 4 to 1 over 0.3 s.
        LeanTween.scale(mainPanel, Vector3.one, 0.6f).onComplete = () =>
        {
            if (score >= 10)
            {
                perfectTips.SetActive(true);
                perfectTips.transform.localScale = Vector3.one * 4;
                LeanTween.scale(perfectTips, Vector3.one, 0.3f);
            }
        };
    }

    public void ShowMedalNoAnim(float scoreNum)
    {
        // Cancels any running pop tweens, then sets the final look directly.
        LeanTween.cancel(mainPanel);
        LeanTween.cancel(perfectTips);
        scoreNum = Mathf.Clamp(scoreNum, 0, 10);
        myScoreNum.text = string.Format("{0:F1}", scoreNum);
        mainPanel.transform.localScale = Vector3.one;
        if (Mathf.FloorToInt(scoreNum) >= 10)
        {
            perfectTips.SetActive(true);
            perfectTips.transform.localScale = Vector3.one;
        }
    }
}
