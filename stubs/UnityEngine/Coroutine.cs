// Stand-in for Unity's Coroutine and yield instructions (UnityEngine): IEnumerators stepped by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public sealed class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static int serial;

        internal MonoBehaviour owner;
        internal IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();
        object wait;
        int waitFrame, waitSerial;
        double resumeAt;
        internal bool done;

        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            running.Add(co);
            co.Advance();
            return co;
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
        }

        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in running.ToArray())
                if (!co.done && match(co)) co.Stop();
        }

        void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Life.LogException(e); Finish(); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                waitFrame = Time.frameCount;
                waitSerial = ++serial;
                if (y is WaitForSeconds s) resumeAt = Time.scaled + s.seconds;
                else if (y is WaitForSecondsRealtime r) resumeAt = Time.unscaled + r.seconds;
                else if (y is Coroutine c && !c.done) c.waiters.Add(this);
                return;
            }
        }

        void Finish()
        {
            done = true;
            stack.Clear();
            foreach (Coroutine w in waiters.ToArray())
                if (!w.done && ReferenceEquals(w.wait, this)) w.Advance();
            waiters.Clear();
        }

        bool Ready()
        {
            if (Time.frameCount <= waitFrame) return false;
            switch (wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return EngineHost.Reached(resumeAt);
                case WaitForSecondsRealtime _: return EngineHost.ReachedUnscaled(resumeAt);
                case WaitUntil u: return u.predicate();
                case WaitWhile w: return !w.predicate();
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal static void RunFrame()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyedFlag) { co.Stop(); continue; }
                bool ready;
                try { ready = co.Ready(); }
                catch (Exception e) { Life.LogException(e); co.Finish(); continue; }
                if (ready) co.Advance();
            }
        }

        internal static void RunEndOfFrame()
        {
            int before = serial;
            foreach (Coroutine co in running.ToArray())
                if (!co.done && co.wait is WaitForEndOfFrame && co.waitSerial <= before && !co.owner.destroyedFlag) co.Advance();
            running.RemoveAll(c => c.done);
        }

    }
}
