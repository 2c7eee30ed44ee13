// Stand-in for strange ioc's signals (strange.extensions.signal.impl; not strange ioc).
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>Listeners of one signal. A dispatch runs the listeners present when it starts.</summary>
    public abstract class BaseSignal
    {
        private readonly List<Delegate> m_Listeners = new List<Delegate>();

        protected void Add(Delegate listener)
        {
            if (listener != null && !m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
            }
        }

        protected void Remove(Delegate listener)
        {
            m_Listeners.Remove(listener);
        }

        protected Delegate[] TakeListeners()
        {
            return m_Listeners.ToArray();
        }
    }

    /// <summary>
    /// This stub has no AddOnce or RemoveAllListeners, which strange ioc's signals provide; only
    /// AddListener, RemoveListener and Dispatch exist.
    /// </summary>
    public class Signal : BaseSignal
    {
        public void AddListener(Action listener) { Add(listener); }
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
        public void AddListener(Action<T> listener) { Add(listener); }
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
        public void AddListener(Action<T, U> listener) { Add(listener); }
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
        public void AddListener(Action<T, U, V> listener) { Add(listener); }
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
