using UnityEngine;

namespace Game
{
    /// <summary>Moves the shooting camera forward one step per photo taken (step 0 is where it started).</summary>
    public class CoverShootCameraControl : MonoBehaviour
    {
        [SerializeField] private Camera m_Camera;
        [SerializeField] private float m_Step = 1f;
        private Vector3 m_StartPos;

        void Awake()
        {
            m_StartPos = m_Camera.transform.localPosition;
        }

        public void MoveIn(int step)
        {
            LeanTween.moveLocal(m_Camera.gameObject, m_StartPos + m_Camera.transform.forward * m_Step * step, 0.5f);
        }
    }
}
