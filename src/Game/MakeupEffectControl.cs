using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The sparkles shown when an item is put on: one particle child per category and camera state,
    /// named like "Lipstick_Near".
    /// </summary>
    public class MakeupEffectControl : MonoBehaviour
    {
        private MakeupEffectState m_CameraState;

        public void SetCameraState(MakeupEffectState state)
        {
            m_CameraState = state;
        }

        public void Play(CocoMakeupCategory category)
        {
            Transform effect = transform.Find(category + "_" + m_CameraState);
            if (effect != null)
                effect.GetComponent<ParticleSystem>().Play();
        }
    }
}
