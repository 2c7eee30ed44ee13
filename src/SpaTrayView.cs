using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Tray that slides in from a start point and out to an end point, then runs a callback.
/// </summary>
public class SpaTrayView : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_StartPos;
    [SerializeField]
    private Vector3 m_EndPos;
    [SerializeField]
    private Vector3 m_TartetPos;
    [SerializeField]
    private Transform[] m_IconPosTranses;
    
	/// <summary>
	/// Always restarts from the start position before sliding in.
	/// </summary>
	public void Show(System.Action endAction = null) {
        transform.localPosition = m_StartPos;
        StopAllCoroutines();
        StartCoroutine(MoveTo(m_TartetPos, endAction));
    }

    public void Hide(System.Action endAction = null) {
        StopAllCoroutines();
        StartCoroutine(MoveTo(m_EndPos, endAction));
    }

    private IEnumerator MoveTo(Vector3 pos, System.Action endAction) {
        // Cancels any tween on this object, as Show and Hide stop the earlier move and its end
        // callback, so a Hide during Show takes over cleanly.
        LeanTween.cancel(gameObject);
        // 768 units of travel take 0.5 s; 384 units take 0.25 s.
        float moveTime = 0.5f * Vector3.Distance(transform.localPosition, pos) / 768;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);
        if (endAction != null)
            endAction();
    }

    /// <summary>
    /// Out-of-range indices return null instead of throwing.
    /// </summary>
    public Transform GetIconPosTrans(int index) {
        if (index >= 0 && index < m_IconPosTranses.Length)
            return m_IconPosTranses[index];
        return null;
    }
}
