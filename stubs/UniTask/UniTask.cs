// Stand-in for UniTask (Cysharp.Threading.Tasks): `async UniTask` / `async UniTaskVoid` methods
// and UniTask.Delay on simulated time. Everything runs on the loop thread: a Delay finishes inside
// EngineLoop.Frame once its time has passed and runs the awaiting code there. An exception that
// nobody awaits (a UniTaskVoid, or a UniTask not awaited by the next frame) goes to EngineLoop.Report.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update
    }

    /// <summary>The state of one running async method or delay: done or not, and what waits on it.</summary>
    sealed class Promise
    {
        bool done;
        bool observed;
        ExceptionDispatchInfo error;
        Action continuation;
        internal IAsyncStateMachine machine;

        public bool IsDone
        {
            get { return done; }
        }

        public void SetResult()
        {
            done = true;
            RunContinuation();
        }

        public void SetException(Exception e)
        {
            error = ExceptionDispatchInfo.Capture(e);
            done = true;
            if (continuation != null)
                RunContinuation();
            else
                LoopTimers.NextFrame(() =>
                {
                    if (!observed)
                        EngineLoop.Report(e);
                });
        }

        public void OnCompleted(Action next)
        {
            if (done)
            {
                next();
                return;
            }
            continuation += next;
        }

        public void GetResult()
        {
            observed = true;
            error?.Throw();
        }

        void RunContinuation()
        {
            Action next = continuation;
            continuation = null;
            next?.Invoke();
        }
    }

    /// <summary>Timers counted down by EngineLoop.Frame; what they run goes on the loop thread.</summary>
    static class LoopTimers
    {
        class Timer
        {
            public float left;
            public bool unscaled;
            public Action done;
        }

        static readonly List<Timer> timers = new List<Timer>();
        static bool hooked;

        public static void After(float seconds, bool unscaled, Action done)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.Frame += Tick;
            }
            timers.Add(new Timer { left = seconds, unscaled = unscaled, done = done });
        }

        public static void NextFrame(Action action)
        {
            After(0f, true, action);
        }

        static void Tick(float scaledDt, float unscaledDt)
        {
            foreach (Timer t in timers.ToArray())
            {
                t.left -= t.unscaled ? unscaledDt : scaledDt;
                if (t.left > 1e-5f)
                    continue;
                timers.Remove(t);
                try
                {
                    t.done();
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                }
            }
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Promise promise;

        internal UniTask(Promise promise)
        {
            this.promise = promise;
        }

        /// <summary>Finishes after the given span of simulated time (scaled unless ignoreTimeScale).</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update)
        {
            var p = new Promise();
            LoopTimers.After((float)delayTimeSpan.TotalSeconds, ignoreTimeScale, p.SetResult);
            return new UniTask(p);
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(promise);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise promise;

            internal Awaiter(Promise promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted
            {
                get { return promise == null || promise.IsDone; }
            }

            public void GetResult()
            {
                promise?.GetResult();
            }

            public void OnCompleted(Action continuation)
            {
                if (promise == null)
                    continuation();
                else
                    promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                OnCompleted(continuation);
            }
        }
    }

    /// <summary>The result of an `async UniTaskVoid` method: it runs on its own, nothing awaits it.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        /// <summary>Says the caller does not wait; the method already runs and reports its own exceptions.</summary>
        public void Forget()
        {
        }
    }

    /// <summary>Runs an async method's steps; awaits resume it through the promise's boxed state machine.</summary>
    static class StateMachineRunner
    {
        public static void Await<TAwaiter, TStateMachine>(Promise promise, ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            if (promise.machine == null)
                promise.machine = stateMachine;
            awaiter.OnCompleted(promise.machine.MoveNext);
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        Promise promise;

        public static AsyncUniTaskMethodBuilder Create()
        {
            return new AsyncUniTaskMethodBuilder { promise = new Promise() };
        }

        public UniTask Task
        {
            get { return new UniTask(promise); }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        /// <summary>Part of the builder pattern; the machine is boxed at its first await instead.</summary>
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            promise.SetResult();
        }

        public void SetException(Exception exception)
        {
            promise.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            StateMachineRunner.Await(promise, ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            StateMachineRunner.Await(promise, ref awaiter, ref stateMachine);
        }
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        Promise promise;

        public static AsyncUniTaskVoidMethodBuilder Create()
        {
            return new AsyncUniTaskVoidMethodBuilder { promise = new Promise() };
        }

        public UniTaskVoid Task
        {
            get { return default(UniTaskVoid); }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        /// <summary>Part of the builder pattern; the machine is boxed at its first await instead.</summary>
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            promise.SetResult();
        }

        /// <summary>Nothing awaits a UniTaskVoid, so its exception is reported at once.</summary>
        public void SetException(Exception exception)
        {
            EngineLoop.Report(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            StateMachineRunner.Await(promise, ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion
            where TStateMachine : IAsyncStateMachine
        {
            StateMachineRunner.Await(promise, ref awaiter, ref stateMachine);
        }
    }
}
