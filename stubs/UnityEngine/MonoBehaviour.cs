// Stand-in for Unity's engine: MonoBehaviour, coroutines and yield instructions. Written from the
// project's calls, not from Unity's source. The scheduling itself lives in FrameLoop.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of game scripts: lifecycle messages by reflection, coroutines and Invoke.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Starts a coroutine, running it at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => FrameLoop.StartRoutine(this, routine, null);

        /// <summary>Starts the parameterless IEnumerator method of that name (private ones too).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = FindMethod(GetType(), methodName);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return FrameLoop.StartRoutine(this, routine, methodName);
        }

        /// <summary>Stops the coroutine whose top-level enumerator is routine.</summary>
        public void StopCoroutine(IEnumerator routine) => FrameLoop.StopWhere(c => ReferenceEquals(c.owner, this) && ReferenceEquals(c.routine, routine));

        /// <summary>Stops every coroutine started by that method name.</summary>
        public void StopCoroutine(string methodName) => FrameLoop.StopWhere(c => ReferenceEquals(c.owner, this) && c.method == methodName);

        public void StopAllCoroutines() => FrameLoop.StopAll(this);

        /// <summary>Calls the parameterless method of that name after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => FrameLoop.AddInvoke(this, methodName, time);
    }

    /// <summary>Base of what a coroutine can yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Handle of a running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Scaled, Realtime, EndOfFrame, Routine }

        internal Behaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done, running;
        internal Wait wait;
        internal double until;
        internal Coroutine waitingOn;
        internal long yieldPhase;
        internal int yieldFrame;

        internal Coroutine()
        {
        }
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Waits the given seconds of unscaled time (runs while timeScale is 0).</summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    /// <summary>Waits for the end-of-frame phase of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
