// Stand-in for the TabTale PSDK's singleton holder and event system (TabTale.Plugins.PSDK; not the plug-in).
using System.Collections;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>The one T, on an object kept across scenes, made on first ask.</summary>
    public static class PsdkSingleton<T> where T : MonoBehaviour
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }

    /// <summary>Runs coroutines that go on after the scene's objects are gone.</summary>
    public class PsdkEventSystem : MonoBehaviour
    {
        public void ExecCoroutine(IEnumerator routine)
        {
            StartCoroutine(routine);
        }
    }
}
