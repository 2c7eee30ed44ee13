using UnityEngine;
using ZenmeNia;

namespace TabTale
{
    /// <summary>
    /// A view: injected from its context in Awake (see CocoSceneModuleBase.GetContextBinder),
    /// registered in Start (OnRegister, then AddListeners), unregistered in OnDestroy
    /// (RemoveListeners, then OnUnRegister).
    /// </summary>
    public class GameView : MonoBehaviour
    {
        private bool m_Registered;

        protected virtual void Awake()
        {
            var binder = CocoSceneModuleBase.GetContextBinder(transform);
            if (binder != null)
            {
                binder.Inject(this);
            }
        }

        protected virtual void Start()
        {
            m_Registered = true;
            OnRegister();
            AddListeners();
        }

        protected virtual void OnDestroy()
        {
            if (!m_Registered)
            {
                return;
            }
            m_Registered = false;
            RemoveListeners();
            OnUnRegister();
        }

        protected virtual void OnRegister() { }
        protected virtual void OnUnRegister() { }
        protected virtual void AddListeners() { }
        protected virtual void RemoveListeners() { }
    }
}
