// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Progress jumps from 0 straight to 1 here, whereas Unity reports fractional progress
            // while the operation runs.
            get { return done ? 1f : 0f; }
        }
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        bool running;

        object waitFor;
        double resumeTime;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }

        // Whether the coroutine may go on this frame.
        internal bool Ready()
        {
            if (done || Time.frameCount < resumeFrame)
            {
                return false;
            }
            if (waitFor is WaitForSeconds)
            {
                return EngineHost.time + 1e-5 >= resumeTime;
            }
            if (waitFor is Coroutine)
            {
                return ((Coroutine)waitFor).done;
            }
            if (waitFor is WWW)
            {
                return ((WWW)waitFor).isDone;
            }
            if (waitFor is AsyncOperation)
            {
                return ((AsyncOperation)waitFor).isDone;
            }
            return true;
        }

        internal void Step()
        {
            if (done || running)
            {
                return;
            }
            running = true;
            waitFor = null;
            try
            {
                while (!done)
                {
                    if (stack.Count == 0)
                    {
                        Stop();
                        break;
                    }
                    IEnumerator top = stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        EngineHost.ReportException(owner.GetType().Name + " coroutine " + (methodName ?? ""), e);
                        Stop();
                        break;
                    }
                    if (done || owner.destroyed)
                    {
                        Stop();
                        break;
                    }
                    if (!moved)
                    {
                        stack.Pop();
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator)
                    {
                        stack.Push((IEnumerator)yielded);
                        continue;
                    }
                    Wait(yielded);
                    break;
                }
            }
            finally
            {
                running = false;
            }
        }

        void Wait(object yielded)
        {
            resumeFrame = Time.frameCount + 1;
            if (yielded is WaitForSeconds || yielded is Coroutine || yielded is WWW || yielded is AsyncOperation)
            {
                waitFor = yielded;
            }
            if (yielded is WaitForSeconds)
            {
                resumeTime = EngineHost.time + ((WaitForSeconds)yielded).seconds;
            }
        }
    }
}
