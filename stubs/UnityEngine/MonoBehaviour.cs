// Stands in for UnityEngine.MonoBehaviour and the coroutine types (YieldInstruction, Coroutine,
// WaitForSeconds, WaitForEndOfFrame, WaitUntil, AsyncOperation). A plain stand-in: coroutines and
// Invoke timers are run by EngineLoop's frames; methods named in strings are found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            if (!gameObject.ActiveInScene)
                return EngineLoop.StartCoroutine(this, null, methodName);
            IEnumerator routine = EngineLoop.CallByName(this, methodName, 0, null) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError(string.Format("Coroutine '{0}' couldn't be started!", methodName));
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_owner == this)
                EngineLoop.StopCoroutine(routine);
        }

        // Stops the coroutines this behaviour started by that method name.
        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_finished;
        internal object m_waitFor;
        internal int m_yieldFrame;
        internal double m_resumeAt;
        internal bool m_endOfFrame;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame()
        {
        }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_predicate = predicate;
        }
    }

    // A coroutine that yields one waits until isDone is true. Stand-ins derive their operations from it.
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public virtual bool isDone
        {
            get { return m_isDone; }
        }
    }
}
