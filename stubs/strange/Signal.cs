// Stand-in for strange ioc's signals (strange.extensions.signal.impl; not strange ioc).
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>Listeners of one signal. A dispatch runs the listeners present when it starts;
    /// AddOnce listeners are dropped before they run.</summary>
    public abstract class BaseSignal
    {
        private readonly List<Delegate> m_Listeners = new List<Delegate>();
        private readonly List<Delegate> m_OnceListeners = new List<Delegate>();

        protected void Add(Delegate listener, bool once)
        {
            List<Delegate> list = once ? m_OnceListeners : m_Listeners;
            if (listener != null && !list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        protected void Remove(Delegate listener)
        {
            m_Listeners.Remove(listener);
            m_OnceListeners.Remove(listener);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
            m_OnceListeners.Clear();
        }

        protected Delegate[] TakeListeners()
        {
            Delegate[] result = new Delegate[m_Listeners.Count + m_OnceListeners.Count];
            m_Listeners.CopyTo(result, 0);
            m_OnceListeners.CopyTo(result, m_Listeners.Count);
            m_OnceListeners.Clear();
            return result;
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action listener) { Add(listener, false); }
        public void AddOnce(Action listener) { Add(listener, true); }
        public void RemoveListener(Action listener) { Remove(listener); }

        public void Dispatch()
        {
            foreach (Delegate listener in TakeListeners())
            {
                ((Action)listener)();
            }
        }
    }

    public class Signal<T> : BaseSignal
    {
        public void AddListener(Action<T> listener) { Add(listener, false); }
        public void AddOnce(Action<T> listener) { Add(listener, true); }
        public void RemoveListener(Action<T> listener) { Remove(listener); }

        public void Dispatch(T arg)
        {
            foreach (Delegate listener in TakeListeners())
            {
                ((Action<T>)listener)(arg);
            }
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        public void AddListener(Action<T, U> listener) { Add(listener, false); }
        public void AddOnce(Action<T, U> listener) { Add(listener, true); }
        public void RemoveListener(Action<T, U> listener) { Remove(listener); }

        public void Dispatch(T arg1, U arg2)
        {
            foreach (Delegate listener in TakeListeners())
            {
                ((Action<T, U>)listener)(arg1, arg2);
            }
        }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        public void AddListener(Action<T, U, V> listener) { Add(listener, false); }
        public void AddOnce(Action<T, U, V> listener) { Add(listener, true); }
        public void RemoveListener(Action<T, U, V> listener) { Remove(listener); }

        public void Dispatch(T arg1, U arg2, V arg3)
        {
            foreach (Delegate listener in TakeListeners())
            {
                ((Action<T, U, V>)listener)(arg1, arg2, arg3);
            }
        }
    }
}
