// Stand-in for Unity's engine (YieldInstruction, WaitForSeconds, WaitUntil, CustomYieldInstruction,
// AsyncOperation, Coroutine), written from their callers: what a coroutine can wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds what a coroutine can wait on: the host's frame loop reads the internal fields, and
    /// AsyncOperation runs its completed handlers once, when isDone first turns true.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, which implements IEnumerator, this one is not an
    /// enumerator, so nothing can iterate it.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !_predicate(); }
        }
    }

    /// <summary>
    /// A scene load or a web request under way; the frame loop moves it on (Engine.Operations).
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Action<AsyncOperation> Step;
        private Action<AsyncOperation> _completed;
        private bool _isDone;

        /// <summary>Raised when the operation is done; a handler added later runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_isDone)
                {
                    value(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove
            {
                _completed -= value;
            }
        }

        public bool isDone
        {
            get { return _isDone; }
            internal set
            {
                if (_isDone || !value)
                {
                    return;
                }
                _isDone = true;
                Action<AsyncOperation> handlers = _completed;
                _completed = null;
                if (handlers != null)
                {
                    handlers(this);
                }
            }
        }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal double ResumeAt;
        internal int YieldFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }
    }
}
