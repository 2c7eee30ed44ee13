/*
 * Plays a four-image countdown each time the view is enabled. Each image pops from normal size to
 * double and back, with a click sound, and then the view hides itself. The coroutine waits between
 * steps so the scale tweens and the image swaps stay in order.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using Game;
using ZenmeNia;
using TabTale;

public class GymCountDownView : GameView
{
    public Sprite[] countDownSprites;
    /// <summary>
    /// Whole run in seconds, split into eight equal steps (four grow, four shrink), so the default
    /// 3.2 gives 0.4 s per step.
    /// </summary>
    public float totalTime = 3.2f;
    [Inject]
    public SoundManager soundManager { get; set; }
    /// <summary>
    /// Runs on every enable; the view deactivates itself at the end, which stops its coroutines, so
    /// the next enable starts again from the first image.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine("StartCountDown");
    }

    private IEnumerator StartCountDown()
    {
        float time  = totalTime / 8f;
        // Resets the scale so a run cut short part-way still starts from normal size.
        transform.localScale = Vector3.one;
        // Images show in index order 2, 1, 0, then 3, so the array needs at least four entries.
        GetComponent<Image>().sprite = countDownSprites[2];
        GetComponent<Image>().SetNativeSize();
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 2f, time);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);
       
        yield return new WaitForSeconds(time);
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 1f, time); 
        

        yield return new WaitForSeconds(time);
        GetComponent<Image>().sprite = countDownSprites[1];
        GetComponent<Image>().SetNativeSize();
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 2f, time);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);
        
        yield return new WaitForSeconds(time);
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 1f, time);
        

        yield return new WaitForSeconds(time);
        GetComponent<Image>().sprite = countDownSprites[0];
        GetComponent<Image>().SetNativeSize();
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 2f, time);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);
        
        yield return new WaitForSeconds(time);
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 1f, time);


        yield return new WaitForSeconds(time);
        GetComponent<Image>().sprite = countDownSprites[3];
        GetComponent<Image>().SetNativeSize();
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 2f, time);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);

        yield return new WaitForSeconds(time);
        LeanTween.scale(this.GetComponent<RectTransform>(), Vector3.one * 1f, time);

        yield return new WaitForSeconds(time);
        // Hides the view once the final shrink step has had its time.
        this.gameObject.SetActive(false);
    }
}
