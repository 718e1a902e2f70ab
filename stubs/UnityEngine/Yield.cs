// Stand-in for Unity's coroutine types: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, Coroutine, AsyncOperation (engine host program; not rebuilt, plain working replacement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits the given scaled game time (at least one frame).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes at the end of this frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Resumes after the next frame's FixedUpdate (one fixed step per frame here).</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine; yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;          // as passed to StartCoroutine
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;

        internal enum Wait { None, Frame, Seconds, EndOfFrame, Fixed, Coroutine, Operation }
        internal Wait wait;
        internal int readyFrame;
        internal double until;
        internal Coroutine waitFor;
        internal AsyncOperation operation;

        internal Coroutine() { }
    }

    /// <summary>A scene load in progress (LoadSceneAsync); done when the scene has loaded at the
    /// end of the frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
    }
}
