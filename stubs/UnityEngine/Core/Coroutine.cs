// Stand-in for Unity's coroutine types (Coroutine, yield instructions) and their scheduler, not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int notBeforeFrame;
        internal double resumeAt;
        internal Coroutine() { }
    }

    // Waits in scaled time (Time.timeScale 0 holds it).
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    // Runs coroutines once a frame, after Update. Nested IEnumerators (also CustomYieldInstruction and
    // AsyncOperationHandle) run on the same stack; a Coroutine is waited for; anything else waits a frame.
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running) if (co.owner == (object)owner) co.done = true;
        }

        internal static void Clear() => running.Clear();

        internal static void Tick()
        {
            foreach (Coroutine co in running.ToArray())
                if (!co.done && Ready(co)) Step(co);
            running.RemoveAll(c => c.done);
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.notBeforeFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.timeD >= co.resumeAt - 1e-6;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    foreach (Coroutine waiter in running.ToArray())
                        if (!waiter.done && waiter.wait == co) Step(waiter);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine other && other.done) continue;
                co.wait = y;
                co.notBeforeFrame = y is Coroutine ? 0 : Time.frameCount + 1;
                if (y is WaitForSeconds w) co.resumeAt = Time.timeD + w.seconds;
                return;
            }
        }
    }
}
