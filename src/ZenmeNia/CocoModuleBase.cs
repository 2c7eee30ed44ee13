using UnityEngine;
using strange.extensions.injector.impl;

namespace ZenmeNia
{
    /// <summary>
    /// A module binds what its part of the game needs. On Awake it runs InitSignals, InitDatas,
    /// InitObjects, InitSubModules; when destroyed (or removed from the main controller) it runs
    /// CleanSubModules, CleanObjects, CleanDatas, CleanSignals. A plain module binds into the
    /// main controller's global binder.
    /// </summary>
    public class CocoModuleBase : MonoBehaviour
    {
        private InjectionBinder m_Binder;
        private bool m_Initialized;
        private bool m_Cleaned;

        public InjectionBinder injectionBinder
        {
            get
            {
                if (m_Binder == null)
                {
                    m_Binder = CreateBinder();
                }
                return m_Binder;
            }
        }

        protected virtual InjectionBinder CreateBinder()
        {
            return CocoMainController.Instance != null ? CocoMainController.Instance.GlobalBinder : null;
        }

        protected virtual void Awake()
        {
            m_Initialized = true;
            InitSignals();
            InitDatas();
            InitObjects();
            InitSubModules();
        }

        protected virtual void OnDestroy()
        {
            Clean();
        }

        /// <summary>Runs the Clean* steps once (on removal or on destroy, whichever comes first).</summary>
        public void Clean()
        {
            if (!m_Initialized || m_Cleaned)
            {
                return;
            }
            m_Cleaned = true;
            CleanSubModules();
            CleanObjects();
            CleanDatas();
            CleanSignals();
        }

        protected virtual void InitSignals() { }
        protected virtual void InitDatas() { }
        protected virtual void InitObjects() { }
        protected virtual void InitSubModules() { }

        protected virtual void CleanSubModules() { }
        protected virtual void CleanObjects() { }
        protected virtual void CleanDatas() { }
        protected virtual void CleanSignals() { }

        public void Bind<T>()
        {
            injectionBinder.Bind<T>();
        }

        public void BindValue<T>(T value)
        {
            injectionBinder.Bind<T>(value);
        }

        public void Unbind<T>()
        {
            injectionBinder.Unbind<T>();
        }
    }
}
