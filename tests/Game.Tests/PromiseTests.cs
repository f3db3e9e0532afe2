using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class PromiseTests : EngineTest
    {
        // Job 1: create, settle once, read the state; handlers added after settling run at once.
        [Fact]
        public void SettlesOnceAndLateHandlersRunAtOnce()
        {
            var p = new PageLoader();
            Assert.Equal(PromiseState.Pending, p.State);
            p.DBCDBCDADADDDDDDACABADD();
            Assert.Equal(PromiseState.Resolved, p.State);
            Assert.Throws<PromiseException>(() => p.DBCDBCDADADDDDDDACABADD());
            Assert.Throws<PromiseException>(() => p.BCCCBACDCBCBCBDCBDAACBC(new Exception("late")));
            int ran = 0;
            p.Then(() => ran++).Done();
            Assert.Equal(1, ran);

            var q = new PageLoader();
            var error = new Exception("boom");
            q.BCCCBACDCBCBCBDCBDAACBC(error);
            Assert.Equal(PromiseState.Rejected, q.State);
            Exception seen = null;
            q.Catch(e => seen = e).Done();
            Assert.Same(error, seen);
            Assert.NotEqual(p.ACBCCCBADDDDBBBBADBCBAA, q.ACBCCCBADDDDBBBBADBCBAA);

            var t = new Promise<int>();
            t.Resolve(4);
            Assert.Throws<PromiseException>(() => t.Reject(error));
            int value = 0;
            t.Then(v => value = v).Done();
            Assert.Equal(4, value);
        }
    }
}
