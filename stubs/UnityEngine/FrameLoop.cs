// The host's frame loop: NOT a Unity API. It stands in for the player loop that Unity runs by itself,
// stepping simulated time (no sleeping) for the example and the tests. Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Steps simulated frames: pending Starts, Invokes, coroutines, end of frame, delayed Destroys.</summary>
    public static class FrameLoop
    {
        private sealed class Pending
        {
            public MonoBehaviour target;
            public Object victim;
            public string method;
            public double due;
            public long order;
        }

        private const double Epsilon = 1e-6;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Pending> invokes = new List<Pending>();
        private static readonly List<Pending> destroys = new List<Pending>();
        private static long phase, order;

        /// <summary>One frame: advances time by deltaSeconds (scaled time by that times Time.timeScale), then runs
        /// pending Starts, due Invokes, due coroutines, end-of-frame coroutines and due delayed Destroys.</summary>
        public static void Step(float deltaSeconds = 1f / 60f)
        {
            // Time here comes only from deltaSeconds, never from the clock. Unlike Unity, which
            // caps deltaTime at Time.maximumDeltaTime, any step length passes through, and a
            // negative step counts as zero.
            Time.Advance(Math.Max(0f, deltaSeconds));
            phase++;
            // A frame here calls no Update, LateUpdate or FixedUpdate, which Unity's player loop
            // sends every frame. Only Starts, Invokes, coroutines and delayed Destroys run.
            Behaviour[] starts = pendingStarts.ToArray();
            pendingStarts.Clear();
            List<Behaviour> waiting = new List<Behaviour>();
            foreach (Behaviour b in starts.Where(b => !b.destroyed))
            {
                if (b.isActiveAndEnabled)
                {
                    b.Send(Behaviour.Start);
                }
                else
                {
                    waiting.Add(b);
                }
            }
            pendingStarts.InsertRange(0, waiting);
            foreach (Pending p in TakeDue(invokes))
            {
                MethodInfo method = Object.IsDead(p.target) ? null : Behaviour.FindMethod(p.target.GetType(), p.method);
                if (method != null)
                {
                    Call(p.target, method);
                }
                else if (!Object.IsDead(p.target))
                {
                    Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
                }
            }
            Resume(false);
            Resume(true);
            foreach (Pending p in TakeDue(destroys))
            {
                Object.Destroy(p.victim);
            }
            phase++;
        }

        /// <summary>Steps until that much unscaled time has passed: ceil(seconds / deltaSeconds) steps, at least one.</summary>
        public static void Run(float seconds, float deltaSeconds = 1f / 60f)
        {
            int steps = Math.Max(1, (int)Math.Ceiling(seconds / (double)deltaSeconds - 1e-4));
            for (int i = 0; i < steps; i++)
            {
                Step(deltaSeconds);
            }
        }

        /// <summary>An empty scene: destroys every object (OnDisable/OnDestroy run), drops all that is pending,
        /// resets Time, PlayerPrefs and the Pointer.</summary>
        public static void Clear()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parent == null)
                {
                    Object.Destroy(g);
                }
            }
            objects.Clear();
            pendingStarts.Clear();
            coroutines.ForEach(c => c.done = true);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            phase = order = 0;
            // Unlike loading a scene in Unity, where Time keeps running and PlayerPrefs persist,
            // this resets Time to zero and empties PlayerPrefs.
            Time.Reset();
            PlayerPrefs.DeleteAll();
            EventSystems.Pointer.Reset();
        }

        /// <summary>Calls a message, logging (not throwing) what it throws, as Unity does.</summary>
        internal static void Call(object target, MethodInfo method)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                LogException(e, target.GetType().Name + "." + method.Name);
            }
        }

        internal static void LogException(Exception e, string where)
        {
            string trace = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Debug.LogError(e.GetType().FullName + ": " + e.Message + " (in " + where + ") " + trace);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            destroys.Add(new Pending { victim = obj, due = Time.timeD + Math.Max(0f, t), order = order++ });
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Pending { target = target, method = method, due = Time.timeD + Math.Max(0f, time), order = order++ });
        }

        private static List<Pending> TakeDue(List<Pending> list)
        {
            List<Pending> due = list.Where(p => p.due <= Time.timeD + Epsilon).OrderBy(p => p.due).ThenBy(p => p.order).ToList();
            list.RemoveAll(due.Contains);
            return due;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null || owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError(routine == null ? "Coroutine couldn't be started: the routine is null."
                    : "Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(Behaviour owner) => StopWhere(c => ReferenceEquals(c.owner, owner));

        /// <summary>Stops matching coroutines; whoever waited on one resumes on the next frame.</summary>
        internal static void StopWhere(Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(match).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
                foreach (Coroutine w in c.waiters.Where(w => ReferenceEquals(w.waitingOn, c)))
                {
                    w.waitingOn = null;
                    w.wait = Coroutine.Wait.NextFrame;
                }
            }
        }

        /// <summary>Resumes the coroutines due in this phase, each at most once: the main phase those that yielded
        /// before this step, the end-of-frame phase those that yielded before this phase.</summary>
        private static void Resume(bool endOfFrame)
        {
            long now = ++phase;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.running || (endOfFrame ? c.yieldPhase >= now : c.yieldFrame >= Time.frameCount))
                {
                    continue;
                }
                bool due = endOfFrame ? c.wait == Coroutine.Wait.EndOfFrame
                    : c.wait == Coroutine.Wait.NextFrame
                    || (c.wait == Coroutine.Wait.Scaled && Time.timeD + Epsilon >= c.until)
                    || (c.wait == Coroutine.Wait.Realtime && Time.unscaledTimeD + Epsilon >= c.until);
                if (due)
                {
                    Advance(c);
                }
            }
        }

        /// <summary>Runs the coroutine to its next yield (a yielded enumerator runs inside it at once) and records the wait.</summary>
        private static void Advance(Coroutine c)
        {
            c.running = true;
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e, c.owner.GetType().Name + " coroutine");
                    Finish(c);
                    return;
                }
                object yielded = more ? top.Current : null;
                if (!more)
                {
                    c.stack.Pop();
                }
                else if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                }
                else
                {
                    c.yieldPhase = phase;
                    c.yieldFrame = Time.frameCount;
                    c.wait = Coroutine.Wait.NextFrame;
                    if (yielded is WaitForSeconds scaled)
                    {
                        c.wait = Coroutine.Wait.Scaled;
                        c.until = Time.timeD + scaled.seconds;
                    }
                    else if (yielded is WaitForSecondsRealtime real)
                    {
                        c.wait = Coroutine.Wait.Realtime;
                        c.until = Time.unscaledTimeD + real.seconds;
                    }
                    else if (yielded is WaitForEndOfFrame)
                    {
                        c.wait = Coroutine.Wait.EndOfFrame;
                    }
                    else if (yielded is Coroutine other && !other.done)
                    {
                        c.wait = Coroutine.Wait.Routine;
                        c.waitingOn = other;
                        other.waiters.Add(c);
                    }
                    break;
                }
            }
            c.running = false;
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            c.running = false;
            coroutines.Remove(c);
            foreach (Coroutine w in c.waiters.Where(w => !w.done && ReferenceEquals(w.waitingOn, c)).ToArray())
            {
                w.waitingOn = null;
                Advance(w);
            }
        }
    }
}
