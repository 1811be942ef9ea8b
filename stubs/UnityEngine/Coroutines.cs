// Stand-in for Unity's coroutines and Invoke: Coroutine, WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame,
// MonoBehaviour.StartCoroutine/StopCoroutine/StopAllCoroutines/Invoke, resumed by EngineLoop's frame.
// A yielded IEnumerator runs nested; a yielded Coroutine is waited for; a yielded object with a bool isDone
// (WWW, AsyncOperation) is waited on until it is done; anything else waits one frame.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal object waitingOn;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    internal enum CoroutinePhase
    {
        Update,
        FixedUpdate,
        EndOfFrame
    }

    public partial class MonoBehaviour
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private readonly List<KeyValuePair<string, float>> pendingInvokes = new List<KeyValuePair<string, float>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.finished = true;
            }
        }

        /* Stops the coroutine started with this same enumerator. */
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in running)
            {
                if (c.owner == this && c.routine == routine)
                {
                    c.finished = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, this))
                {
                    c.finished = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            pendingInvokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
            EngineLoop.Register(this);
        }

        internal void RunDueInvokes()
        {
            foreach (KeyValuePair<string, float> invoke in pendingInvokes.ToArray())
            {
                if (invoke.Value <= Time.time && !isDestroyed)
                {
                    pendingInvokes.Remove(invoke);
                    SendMessageToSelf(invoke.Key);
                }
            }
        }

        /* Resumes the coroutines waiting on this phase; a coroutine ends with its object's deactivation or destruction. */
        internal static void StepCoroutines(CoroutinePhase phase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.finished)
                {
                    continue;
                }
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.finished = true;
                    continue;
                }
                if (IsReady(c, phase))
                {
                    Advance(c);
                }
            }
            running.RemoveAll(c => c.finished);
        }

        private static bool IsReady(Coroutine c, CoroutinePhase phase)
        {
            object wait = c.waitingOn;
            if (wait is WaitForFixedUpdate)
            {
                return phase == CoroutinePhase.FixedUpdate;
            }
            if (wait is WaitForEndOfFrame)
            {
                return phase == CoroutinePhase.EndOfFrame;
            }
            if (phase != CoroutinePhase.Update)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= c.resumeTime;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).finished;
            }
            if (wait != null)
            {
                PropertyInfo isDone = wait.GetType().GetProperty("isDone");
                if (isDone != null && isDone.PropertyType == typeof(bool))
                {
                    return (bool)isDone.GetValue(wait);
                }
            }
            return true;
        }

        private static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e, c.owner);
                    c.finished = true;
                    return;
                }
                if (c.finished)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    c.stack.Push((IEnumerator)yielded);
                    continue;
                }
                c.waitingOn = yielded;
                if (yielded is WaitForSeconds)
                {
                    c.resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
                }
                return;
            }
            c.finished = true;
        }
    }
}
