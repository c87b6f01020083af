/*
 * Checks Future and CancelableFuture: how a failure reaches Wait, when completion callbacks run,
 * what Value returns and how Cancel reaches a running job. Each future is started by Create, so
 * its work runs on a worker thread while the test blocks on Wait, Value or a wait handle.
 */
using System;
using System.IO;
using System.Threading;
using Dravilio.Threading;
using Xunit;

namespace ImpactProcessor.Tests
{
    public class FutureTests
    {
        [Fact]
        public void FailureReachesWaitAsFutureExceptionWithItsMessage()
        {
            // Run catches the IOException; Wait then throws it again wrapped in a FutureException
            // that has the same message.
            Future future = Future.Create(delegate { throw new IOException("disk gone"); });

            FutureException failure = Assert.Throws<FutureException>(() => future.Wait());
            Assert.Equal("disk gone", failure.Message);
            Assert.IsType<IOException>(failure.InnerException);
            Assert.True(future.HasStarted);
            Assert.True(future.HasCompleted);
        }

        [Fact]
        public void CallbacksRunOnceAfterCompletionEvenWhenAddedLate()
        {
            // gate holds the action back so the first callback is surely added before completion
            // and queued; calledBack signals its run, which happens on the worker thread.
            var gate = new ManualResetEvent(false);
            var calledBack = new ManualResetEvent(false);
            int calls = 0;
            bool completedFirst = false;
            Future future = Future.Create(delegate { gate.WaitOne(); });
            future.AddCompletedCallback(delegate { completedFirst = future.HasCompleted; Interlocked.Increment(ref calls); calledBack.Set(); });

            gate.Set();
            Assert.True(calledBack.WaitOne(5000));
            // Run sets the operation completed inside callbackLock before calling the callbacks,
            // so HasCompleted is already true within them.
            Assert.True(completedFirst);

            // Added after completion, the callback runs at once on this thread, so calls is 2
            // without any waiting.
            future.AddCompletedCallback(delegate { Interlocked.Increment(ref calls); });
            Assert.Equal(2, calls);
        }

        [Fact]
        public void GenericFutureValueIsTheFunctionsResult()
        {
            // Value waits for the function and returns its result, 6 × 7 = 42.
            Assert.Equal(42, CancelableFuture<int>.Create(() => 6 * 7, delegate { }).Value);
        }

        [Fact]
        public void CancelEndsAJobThatWatchesTheFlag()
        {
            bool cancel = false;
            // The second delegate is the cancel action: it sets the flag, the loop ends and the
            // job throws, which Wait reports as a FutureException.
            CancelableFuture future = CancelableFuture.Create(
                delegate { while (!Volatile.Read(ref cancel)) Thread.Sleep(5); throw new OperationCanceledException("Process Cancelled"); },
                delegate { Volatile.Write(ref cancel, true); });

            future.Cancel();

            Assert.Equal("Process Cancelled", Assert.Throws<FutureException>(() => future.Wait()).Message);
            Assert.True(future.HasCompleted);
            // A null cancel action is accepted at creation and refused with ArgumentNullException
            // only when Cancel is called.
            Assert.Throws<ArgumentNullException>(() => CancelableFuture.CreateWithoutRunning(delegate { }, null).Cancel());
        }
    }
}
