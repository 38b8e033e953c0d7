/*
 * Checks that work queued with QueueOnMainThread from a ThreadLoom worker waits for the next
 * PlayerLoop frame and then runs on the test's own thread.
 */
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ThreadLoomTests
    {
        [Fact]
        public void WorkQueuedFromAWorkerRunsOnTheNextFrame()
        {
            GameRun.Reset();
            int mainThread = Thread.CurrentThread.ManagedThreadId;
            int ranOn = -1;
            ManualResetEventSlim queued = new ManualResetEventSlim();
            ThreadLoom.RunAsync(() =>
            {
                ThreadLoom.QueueOnMainThread(() => ranOn = Thread.CurrentThread.ManagedThreadId);
                queued.Set();
            });
            Assert.True(queued.Wait(5000));
            // Still -1 after the worker signalled, so queuing did not run the action inline.
            Assert.Equal(-1, ranOn);

            PlayerLoop.Frame();

            Assert.Equal(mainThread, ranOn);
        }
    }
}
