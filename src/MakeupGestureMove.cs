using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using ZenmeNia;

public class MakeupGestureMove : MonoBehaviour {

    [SerializeField]
    private float m_Time = 0.2f;
    [SerializeField]
    private Sprite[] m_Sprites;

    public Vector3 m_ToPos;
    Image m_Image;
    Coroutine hand;
    Vector3 oriPos;

    private void Start()
    {
        m_Image = GetComponent<Image>();
        oriPos = transform.position;
    }
    void Update()
    {
    }

    /// <summary>
    /// Each cycle shows the sprite frames, tweens to m_ToPos in 0.5 seconds, hides the hand and
    /// returns it to its start, three times in a row, then pauses 5 seconds. It loops until
    /// stopped.
    /// </summary>
    IEnumerator PlayAnimation(bool _yield = false)
    {
        if(_yield)
        {
            yield return new WaitForSeconds(5f);
        }
        // The start position is taken once per run (the place at Start until then) and restored
        // after each pass, and again by stop.
        oriPos = transform.position;
        while (true)
        {
            int _count = 3;
            while ( _count > 0)
            {
                m_Image.enabled = true;
                for (int i = 0; i < m_Sprites.Length; i++)
                {
                    m_Image.sprite = m_Sprites[i];
                    yield return new WaitForSeconds(m_Time);
                }
                LeanTween.move(gameObject, m_ToPos, 0.5f);
                yield return new WaitForSeconds(0.7f);
                m_Image.enabled = false;
                transform.position = oriPos;
                yield return new WaitForSeconds(0.2f);
                _count--;
            }
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Only one guide coroutine runs at a time; a new start stops the previous one as stop does,
    /// so the hand is back at its start before the next pass takes it.
    /// </summary>
    public void StartGesture(bool _yield = false)
    {
        if (hand != null)
            stop();
        hand = StartCoroutine(PlayAnimation(_yield));
    }

    public void stop()
    {
        transform.position = oriPos;
        m_Image.enabled = false;
        // Also cancels the move tween, so the hand does not drift after it has been reset and
        // hidden.
        StopCoroutine(hand);
        LeanTween.cancel(gameObject);
    }
}
