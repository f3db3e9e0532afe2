using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class TimerSchedulerTests : EngineTest
    {
        static PromiseState StateOf(IPromise2 p) => ((PageLoader)p).State;

        // Job 1: a wait for seconds resolves on the first tick at or past the threshold, measured from when it was queued.
        [Fact]
        public void WaitForResolvesOnTheFirstTickAtTheThreshold()
        {
            var timers = new TimerScheduler();
            timers.AdvanceClock(3f);
            var wait = timers.WaitFor(1f);
            Assert.Equal(PromiseState.Pending, StateOf(wait));
            for (int tick = 1; tick <= 3; tick++)
            {
                timers.AdvanceClock(0.25f);
                Assert.Equal(PromiseState.Pending, StateOf(wait));
            }
            timers.AdvanceClock(0.25f);
            Assert.Equal(PromiseState.Resolved, StateOf(wait));
        }

        // Job 2: until / while a condition over Row; a throwing condition rejects; Row holds elapsed, delta and frames.
        [Fact]
        public void ConditionsSeeRowAndThrowingOnesReject()
        {
            var timers = new TimerScheduler();
            var rows = new List<Row>();
            bool called = false;
            var until = timers.WaitUntil(r => { called = true; rows.Add(r); return r.ElapsedFrames >= 2; });
            var whileOpen = timers.WaitWhile(r => r.ElapsedTime < 0.5f);
            var error = new InvalidOperationException("condition");
            var failing = timers.WaitUntil(r => throw error);
            Exception seen = null;
            failing.Catch(e => seen = e);
            Assert.False(called);

            timers.AdvanceClock(0.25f);
            Assert.Same(error, seen);
            Assert.Equal(PromiseState.Pending, StateOf(until));
            Assert.Equal(PromiseState.Pending, StateOf(whileOpen));
            timers.AdvanceClockSilently(0.25f);
            Assert.Equal(PromiseState.Resolved, StateOf(whileOpen));
            Assert.Equal(PromiseState.Pending, StateOf(until));
            timers.AdvanceClock(0.5f);
            Assert.Equal(PromiseState.Resolved, StateOf(until));

            Assert.Equal(new[] { 0.25f, 0.5f, 1f }, rows.ConvertAll(r => r.ElapsedTime));
            Assert.Equal(new[] { 0.25f, 0.25f, 0.5f }, rows.ConvertAll(r => r.DeltaTime));
            Assert.Equal(new[] { 1, 1, 2 }, rows.ConvertAll(r => r.ElapsedFrames));
        }

        // Job 3: a tick walks the queue in order, and an entry queued during the walk is reached in that walk.
        [Fact]
        public void AdvanceWalksInOrderAndReachesEntriesAddedDuringTheWalk()
        {
            var timers = new TimerScheduler();
            var order = new List<string>();
            timers.WaitUntil(r => { order.Add("first"); return true; })
                .Then(() => timers.WaitUntil(r => { order.Add("added"); return true; }).Then(() => order.Add("added resolved")));
            timers.WaitUntil(r => { order.Add("second"); return true; });
            timers.AdvanceClock(0.1f);
            Assert.Equal(new[] { "first", "second", "added", "added resolved" }, order);
        }

        // Job 4: failing a wait; an unknown promise gets each method's answer, a queued one stops at the hidden message.
        [Fact]
        public void FailingAWaitAnswersForUnknownPromisesAndStopsAtTheHiddenMessage()
        {
            var timers = new TimerScheduler();
            var queued = timers.WaitFor(5f);
            var unknown = new PageLoader();
            Assert.False(timers.FailPendingEntry(unknown));
            Assert.True(timers.FaultMissingEntry(unknown));
            Assert.True(timers.FaultAbsentEntry(unknown));
            Assert.True(timers.FaultLostEntry(unknown));
            Assert.True(timers.FaultUnknownEntry(unknown));
            Assert.False(timers.FaultStrayEntry(unknown));
            Assert.True(timers.FaultOrphanEntry(unknown));
            Assert.False(timers.FaultRogueEntry(unknown));

            // The message is a hidden string: the call stops there, before the reject and the unlink.
            Assert.ThrowsAny<Exception>(() => timers.FaultRogueEntry(queued));
            Assert.Equal(PromiseState.Pending, StateOf(queued));
            timers.AdvanceClock(5f);
            Assert.Equal(PromiseState.Resolved, StateOf(queued));
        }
    }
}
