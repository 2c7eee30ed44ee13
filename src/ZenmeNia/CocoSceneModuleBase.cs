using System.Collections.Generic;
using UnityEngine;
using strange.extensions.injector.impl;

namespace ZenmeNia
{
    /// <summary>
    /// The module on a scene's root. It has its own binder whose parent is the global one, and it
    /// is the context of the views under it.
    /// </summary>
    public class CocoSceneModuleBase : CocoModuleBase
    {
        private static readonly List<CocoSceneModuleBase> s_Modules = new List<CocoSceneModuleBase>();

        protected override InjectionBinder CreateBinder()
        {
            return new InjectionBinder(CocoMainController.Instance != null ? CocoMainController.Instance.GlobalBinder : null);
        }

        protected override void Awake()
        {
            s_Modules.Add(this);
            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            s_Modules.Remove(this);
        }

        /// <summary>
        /// The binder a view under target is injected from: its nearest scene module up the
        /// hierarchy, else the current scene's module, else the global binder.
        /// </summary>
        public static InjectionBinder GetContextBinder(Transform target)
        {
            for (Transform t = target; t != null; t = t.parent)
            {
                foreach (CocoSceneModuleBase module in s_Modules)
                {
                    if (module.transform == t)
                    {
                        return module.injectionBinder;
                    }
                }
            }
            CocoSceneModuleBase current = FindObjectOfType<CocoSceneModuleBase>();
            if (current != null)
            {
                return current.injectionBinder;
            }
            return CocoMainController.Instance != null ? CocoMainController.Instance.GlobalBinder : null;
        }
    }
}
