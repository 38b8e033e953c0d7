// Stand-in for UnityEngine.MonoBehaviour: message methods run by the player loop, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabledState;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineNamed(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? -1 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                PlayerLoop.Report(e.InnerException);
                return null;
            }
            return StartCoroutineNamed(routine, methodName);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        private Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            PlayerLoop.AddCoroutine(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.methodName == methodName)
                {
                    c.Stop();
                }
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.IsRunning(routine))
                {
                    c.Stop();
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return PlayerLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private float resumeTime;
        internal bool finished;
        internal int lastStepFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool IsRunning(IEnumerator routine)
        {
            return stack.Contains(routine);
        }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        internal bool WaitsForEndOfFrame
        {
            get { return waitingFor is WaitForEndOfFrame; }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (finished)
            {
                return false;
            }
            if (endOfFrame)
            {
                return waitingFor is WaitForEndOfFrame;
            }
            if (waitingFor is WaitForEndOfFrame || lastStepFrame == Time.frameCount)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Time.time >= resumeTime;
            }
            if (waitingFor is Coroutine)
            {
                return ((Coroutine)waitingFor).finished;
            }
            if (waitingFor is AsyncOperation)
            {
                return ((AsyncOperation)waitingFor).isDone;
            }
            if (waitingFor is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)waitingFor).keepWaiting;
            }
            if (waitingFor is WWW)
            {
                return ((WWW)waitingFor).isDone;
            }
            return true;
        }

        internal void Step()
        {
            lastStepFrame = Time.frameCount;
            waitingFor = null;
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    PlayerLoop.Report(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitingFor = current;
                if (current is WaitForSeconds)
                {
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Ready has no case for this, so the coroutine resumes on the next frame as after yield null,
    /// while Unity resumes it after the next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public float progress
        {
            // Progress is only 0 or 1 here and allowSceneActivation changes nothing, while Unity's
            // progress rises during loading and stops at 0.9 while allowSceneActivation is false.
            get { return isDone ? 1f : 0f; }
        }
    }
}
