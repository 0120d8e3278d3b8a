/*
 * Stand-in for the Unity engine's coroutines and yield instructions: null (next frame),
 * WaitForSeconds (scaled time), WaitForEndOfFrame, a nested IEnumerator or Coroutine, and an
 * AsyncOperation. A coroutine runs at once up to its first yield, as in Unity.
 */
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Each Coroutine wraps an iterator: Step advances it once, logs an exception and ends it, and
    /// keeps what it yielded; IsReady uses that to decide when it may resume, at most once a frame
    /// apart from the end-of-frame pass; Stop also stops the nested coroutine it waits on.
    /// </summary>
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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly IEnumerator routine;
        internal bool done;
        private object waitingOn;
        private float resumeAt;
        private int steppedFrame = -1;
        private Coroutine child;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal void Stop()
        {
            done = true;
            if (child != null) child.Stop();
        }

        internal bool IsReady(bool endOfFrame)
        {
            if (steppedFrame == World.frame && !(endOfFrame && waitingOn is WaitForEndOfFrame)) return false;
            if (waitingOn is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
            if (child != null) return child.done;
            AsyncOperation op = waitingOn as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        internal void Step()
        {
            steppedFrame = World.frame;
            child = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || done)
            {
                done = true;
                return;
            }
            waitingOn = routine.Current;
            WaitForSeconds wait = waitingOn as WaitForSeconds;
            if (wait != null) resumeAt = Time.time + wait.seconds;
            if (waitingOn is Coroutine) child = (Coroutine)waitingOn;
            else if (waitingOn is IEnumerator) child = World.StartNested(this, (IEnumerator)waitingOn);
        }
    }
}
