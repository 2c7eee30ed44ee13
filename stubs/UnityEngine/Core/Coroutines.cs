// Stand-in for UnityEngine's coroutine types (engine stand-in; not Unity): Coroutine, WaitForSeconds, WaitForEndOfFrame, ...
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// A running coroutine: a stack of enumerators (nested ones on top) and what the top waits for.
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        int m_ResumeFrame;
        double m_ResumeTime = double.NegativeInfinity;
        bool m_EndOfFrame;
        Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal bool ReadyNormal()
        {
            return !m_Done && !m_EndOfFrame && Time.frameCount >= m_ResumeFrame
                && Time.s_Time + 1e-4 >= m_ResumeTime && (m_WaitFor == null || m_WaitFor.m_Done);
        }

        internal bool ReadyEndOfFrame()
        {
            return !m_Done && m_EndOfFrame;
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
            EngineLoop.s_Coroutines.Remove(this);
        }

        /// Runs until the next wait; a finished nested enumerator resumes its parent at once.
        internal void Step()
        {
            m_EndOfFrame = false;
            m_WaitFor = null;
            m_ResumeTime = double.NegativeInfinity;
            m_ResumeFrame = Time.frameCount + 1;
            while (!m_Done)
            {
                if (m_Owner.m_Destroyed)
                {
                    Stop();
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done)
                    return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds w)
                {
                    m_ResumeTime = Time.s_Time + w.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    // Stepped again later in the same frame, after LateUpdate (see
                    // EngineLoop.Frame); nothing is rendered here, whereas Unity resumes it after
                    // the frame's cameras and GUI have rendered.
                    m_EndOfFrame = true;
                    return;
                }
                if (y is Coroutine co)
                {
                    if (co.m_Done)
                        continue;
                    m_WaitFor = co;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                // Null and any other yielded value resume in the next frame through m_ResumeFrame
                // set above; in Unity a yielded AsyncOperation holds the coroutine until the
                // operation finishes.
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        /// Waits this many scaled seconds (resumes in the first frame at or after the time).
        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// Loads and unloads here finish at once.
    public class AsyncOperation
    {
    }
}
