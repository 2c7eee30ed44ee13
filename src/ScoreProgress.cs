/*
 * Shows a score from 0 to 100 as a counting number and an image fill, either animated or set at
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using ZenmeNia;

public class ScoreProgress : MonoBehaviour
{
    [SerializeField]
    private Image progressImage;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private ScoreType scoreType;
    public ScoreType Type { get { return scoreType; } }

    private void Start()
    {
        scoreText.text = "0";
        progressImage.fillAmount = 0;
    }

    public IEnumerator SetProgress(int score)
    {
        // The count takes one second per 100 points: 80 counts up over 0.8 s to a fill of 0.8,
        // while the text pulses to 1.2 scale every 0.07 s.
        float time = score / 100.0f;
        LeanTween.scale(scoreText.gameObject, Vector3.one * 1.2f, 0.07f).setLoopPingPong();
        LeanTween.value(scoreText.gameObject, (value) =>
        {
            scoreText.text = Mathf.RoundToInt(value).ToString();
            progressImage.fillAmount = value / 100.0f;
        }, 0, score, time);
        yield return new WaitForSeconds(time);
        // Stops both the pulse and the counting tween, since both run on scoreText's object.
        LeanTween.cancel(scoreText.gameObject);
        scoreText.transform.localScale = Vector3.one;
    }

    public void SetProgressNoAnim(int score)
    {
        // Cancels any running count first, so it can't overwrite the final value.
        LeanTween.cancel(scoreText.gameObject);
        scoreText.text = score.ToString();
        progressImage.fillAmount = score / 100.0f;
    }
}
