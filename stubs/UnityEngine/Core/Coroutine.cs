// Stand-in for Unity's coroutine scheduler and yield instructions: a coroutine runs to its first
// yield at once, then resumes after null (next frame), WaitForSeconds (scaled time),
// WaitForSecondsRealtime, WaitForFixedUpdate, another Coroutine, a nested
// IEnumerator or an AsyncOperation. Coroutines of a deactivated object stop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// This class derives from YieldInstruction here. In Unity it is a CustomYieldInstruction, so
    /// it is also an IEnumerator and has a settable waitTime.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        internal enum Wake { NextFrame, ScaledTime, RealTime, FixedUpdate, Other }

        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal bool Done;
        internal Wake WakeOn;
        internal float WakeAt;
        internal object WaitingFor;
        internal int StartFrame;

        Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            Owner = owner;
            Root = root;
            MethodName = methodName;
            stack.Push(root);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName) { StartFrame = Time.frameCount };
            Running.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in Running.Where(c => c.Owner == (object)owner && which(c)).ToList())
                c.Finish();
        }

        void Finish()
        {
            Done = true;
            Running.Remove(this);
        }

        /// <summary>Resumes the coroutines whose wait of this kind is over.</summary>
        internal static void Resume(Wake kind)
        {
            foreach (Coroutine c in Running.ToList())
            {
                if (c.Done || c.WakeOn != kind && !(kind == Wake.NextFrame && c.WakeOn == Wake.Other)) continue;
                if (c.Owner.destroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    c.Finish();
                    continue;
                }
                if (c.Ready(kind)) c.Step();
            }
        }

        bool Ready(Wake kind)
        {
            if (StartFrame >= Time.frameCount && WakeOn != Wake.FixedUpdate) return false;
            switch (WakeOn)
            {
                case Wake.ScaledTime: return Time.time >= WakeAt - 1e-5f;
                case Wake.RealTime: return Time.realtimeSinceStartup >= WakeAt - 1e-5f;
                case Wake.Other:
                    if (WaitingFor is Coroutine other) return other.Done;
                    if (WaitingFor is SceneManagement.AsyncOperation op) return op.isDone;
                    return true;
                default: return true;
            }
        }

        void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                    Finish();
                    return;
                }
                if (Done) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                StartFrame = Time.frameCount;
                WaitingFor = null;
                switch (y)
                {
                    case WaitForSeconds w:
                        WakeOn = Wake.ScaledTime;
                        WakeAt = Time.time + w.seconds;
                        break;
                    case WaitForSecondsRealtime r:
                        WakeOn = Wake.RealTime;
                        WakeAt = Time.realtimeSinceStartup + r.seconds;
                        break;
                    case WaitForFixedUpdate _:
                        WakeOn = Wake.FixedUpdate;
                        break;
                    case Coroutine _:
                    case SceneManagement.AsyncOperation _:
                        WakeOn = Wake.Other;
                        WaitingFor = y;
                        break;
                    default:
                        WakeOn = Wake.NextFrame;
                        break;
                }
                return;
            }
            Finish();
        }
    }
}
