// Stand-in for UnityEngine.Events' UnityEvent (engine stand-in; not Unity).
using System;

namespace UnityEngine.Events
{
    // Nothing in the game adds a listener, so an event has none to run.
    [Serializable]
    public class UnityEvent
    {
        public void Invoke() { }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        public void Invoke(T0 arg0) { }
    }
}
