/*
 * Exercises the promise library through its untyped PageLoader (seen as IPromise2) and the typed
 * Promise<T>. It covers settling, chaining, progress, combinators, unhandled-error reporting and
 * recovery. The asserts expect each settle or ReportProgress call to run the affected handlers
 * before it returns, so checks follow straight after those calls with no frames in between.
 * Handlers are attached both before and after settling. PageLoader.UnhandledException is a static
 * event shared by every promise, so the test that subscribes to it unsubscribes in a finally
 * block.
 */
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
            p.Resolve();
            Assert.Equal(PromiseState.Resolved, p.State);
            // Once settled, a second settle of either kind throws PromiseException instead of
            // being ignored.
            Assert.Throws<PromiseException>(() => p.Resolve());
            Assert.Throws<PromiseException>(() => p.Reject(new Exception("late")));
            int ran = 0;
            // Then on an already resolved promise runs its handler during the call, so ran is 1
            // with no further settle.
            p.Then(() => ran++).Done();
            Assert.Equal(1, ran);

            var q = new PageLoader();
            var error = new Exception("boom");
            q.Reject(error);
            Assert.Equal(PromiseState.Rejected, q.State);
            Exception seen = null;
            // Catch gets the very exception passed to Reject, not a wrapper, which Assert.Same
            // checks.
            q.Catch(e => seen = e).Done();
            Assert.Same(error, seen);

            var t = new Promise<int>();
            t.Resolve(4);
            Assert.Throws<PromiseException>(() => t.Reject(error));
            int value = 0;
            t.Then(v => value = v).Done();
            Assert.Equal(4, value);
        }
    
        // Job 2: values, errors and progress flow down an untyped chain; a throwing handler rejects the next promise.
        [Fact]
        public void ChainPassesValuesErrorsAndProgress()
        {
            var log = new List<string>();
            var source = new PageLoader();
            var inner = new PageLoader();
            // The first Then returns inner, so every later step waits for inner rather than
            // source, and Progress on the chained promise reports inner's progress.
            source.Then(() => inner)
                .Progress(v => log.Add("progress " + v))
                .Then(() => log.Add("then"))
                .Then(() => { throw new InvalidOperationException("handler"); })
                .Then(() => log.Add("skipped"), e => log.Add("seen " + e.Message))
                .Catch(e => log.Add("caught " + e.Message))
                .Finally(() => log.Add("finally"))
                .Done();
            // Resolving source only starts the wait on inner; the next assert shows that only the
            // progress entry has been logged.
            source.Resolve();
            inner.ReportProgress(0.5f);
            Assert.Equal(new[] { "progress 0.5" }, log);
            inner.Resolve();
            // Trace: inner resolves, so "then" runs. The next handler throws, rejecting the next
            // promise. The two-handler Then takes its error branch ("seen handler"), and the
            // rejection still reaches Catch ("caught handler"). Finally runs last.
            Assert.Equal(new[] { "progress 0.5", "then", "seen handler", "caught handler", "finally" }, log);

            // A rejection skips Then, runs Finally once, and stays a rejection past it.
            log.Clear();
            var failing = new PageLoader();
            IPromise2 end = failing.Then(() => log.Add("skipped")).Finally(() => log.Add("finally"));
            end.Catch(e => log.Add("caught " + e.Message)).Done();
            // A Progress handler added straight onto failing, after the chain was built, still
            // receives its reports.
            failing.Progress(v => log.Add("progress " + v));
            failing.ReportProgress(0.25f);
            failing.Reject(new Exception("fail"));
            // Progress comes first because it was reported before the rejection; Then's handler
            // never runs, Finally runs once, and Catch after it still sees the original message.
            Assert.Equal(new[] { "progress 0.25", "finally", "caught fail" }, log);
            Assert.Equal(PromiseState.Rejected, ((PageLoader)end).State);
        }

        // Job 3: All, Race, Any and Sequence over untyped promises.
        [Fact]
        public void CombinatorsOverUntypedPromises()
        {
            var a = new PageLoader(); var b = new PageLoader(); var c = new PageLoader();
            var progress = new List<float>();
            // All reports the mean progress of its inputs, with a resolved input counting as 1 but
            // firing no report of its own.
            var all = (PageLoader)PageLoader.All(new IPromise2[] { a, b, c });
            all.Progress(progress.Add);
            a.ReportProgress(0.5f);
            a.Resolve();
            b.Resolve();
            Assert.Equal(PromiseState.Pending, all.State);
            c.ReportProgress(0.5f);
            c.Resolve();
            Assert.Equal(PromiseState.Resolved, all.State);
            // Worked: a at 0.5 gives (0.5+0+0)/3; resolving a and b logs nothing; c at 0.5 gives
            // (1+1+0.5)/3 = 2.5/3; c resolving adds no entry.
            Assert.Equal(new[] { 0.5f / 3, 2.5f / 3 }, progress);

            var x = new PageLoader(); var y = new PageLoader();
            var allFails = (PageLoader)PageLoader.All(new IPromise2[] { x, y });
            // All rejects with the first rejection; y's later one does not replace it, so a Catch
            // added after both still sees "first".
            x.Reject(new Exception("first"));
            y.Reject(new Exception("second"));
            Exception error = null;
            allFails.Catch(e => error = e).Done();
            Assert.Equal("first", error.Message);

            var r1 = new PageLoader(); var r2 = new PageLoader();
            // Race settles with the first input to settle; r1 rejecting afterwards neither throws
            // nor changes the resolved race.
            var race = (PageLoader)PageLoader.Race(new IPromise2[] { r1, r2 });
            r2.Resolve();
            r1.Reject(new Exception("late"));
            Assert.Equal(PromiseState.Resolved, race.State);

            var n1 = new PageLoader(); var n2 = new PageLoader();
            // Any waits past rejections while another input may still resolve, then resolves with
            // the first success.
            var any = (PageLoader)PageLoader.Any(new IPromise2[] { n1, n2 });
            n1.Reject(new Exception("one"));
            Assert.Equal(PromiseState.Pending, any.State);
            n2.Resolve();
            Assert.Equal(PromiseState.Resolved, any.State);

            var steps = new List<string>();
            var pending = new[] { new PageLoader(), new PageLoader() };
            // Sequence calls each factory only when the previous promise resolves; the first is
            // called as soon as Sequence is built.
            var sequence = (PageLoader)PageLoader.Sequence(Enumerable.Range(0, 2).Select(i => (Func<IPromise2>)(() => { steps.Add("start " + i); return pending[i]; })));
            sequence.Progress(v => steps.Add("progress " + v));
            Assert.Equal(new[] { "start 0" }, steps);
            pending[0].ReportProgress(0.5f);
            pending[0].Resolve();
            pending[1].Resolve();
            // Progress is scaled per step: step 0 at 0.5 of 2 steps gives 0.25, and its resolve
            // gives 0.5 before factory 1 runs; the last resolve adds no entry.
            Assert.Equal(new[] { "start 0", "progress 0.25", "progress 0.5", "start 1" }, steps);
            Assert.Equal(PromiseState.Resolved, sequence.State);
        }

        // Job 4: the typed twin, and PromiseCombinators.All over 2, 3 and 4 typed promises.
        [Fact]
        public void TypedPromisesAndTupleCombinators()
        {
            var log = new List<string>();
            var source = new Promise<int>();
            // Trace: 21 doubles to 42, the returned Promise<string> is adopted so "v42" flows on,
            // and Finally logs first and passes the string through.
            source.Then(v => v * 2)
                .Then(v => Promise<string>.Resolved("v" + v))
                .Finally(() => log.Add("finally"))
                .Then(s => log.Add(s))
                .Done();
            source.Resolve(21);
            Assert.Equal(new[] { "finally", "v42" }, log);

            var failing = new Promise<int>();
            Exception seen = null;
            // A typed handler that throws rejects the next promise with that exception.
            failing.Then(v => v > 0 ? throw new Exception("typed") : v).Catch(e => seen = e).Done();
            failing.Resolve(1);
            Assert.Equal("typed", seen.Message);

            var r1 = new Promise<int>(); var r2 = new Promise<int>();
            int won = 0;
            // Typed Race keeps the first value, 2; r1 resolving later with 1 does not overwrite
            // won.
            Promise<int>.Race(new PromiseBase<int>[] { r1, r2 }).Then(v => won = v).Done();
            r2.Resolve(2);
            r1.Resolve(1);
            Assert.Equal(2, won);

            var s1 = new Promise<int>(); var s2 = new Promise<int>();
            IEnumerable<int> values = null;
            // Typed All waits for every input and yields the values in input order, so s2
            // resolving first still gives 10 then 20.
            Promise<int>.All(new PromiseBase<int>[] { s1, s2 }).Then(v => values = v).Done();
            s2.Resolve(20);
            Assert.Null(values);
            s1.Resolve(10);
            Assert.Equal(new[] { 10, 20 }, values);

            var a = new Promise<int>(); var b = new Promise<string>(); var c = new Promise<bool>(); var d = new Promise<float>();
            Pair<int, string> pair = null; Triple<int, string, bool> triple = null; Quad<int, string, bool, float> quad = null;
            // The three combinators share their inputs; each resolves only when all its own inputs
            // have, so quad stays null until d resolves.
            PromiseCombinators.All(a, b).Then(p => pair = p).Done();
            PromiseCombinators.All(a, b, c).Then(t => triple = t).Done();
            PromiseCombinators.All(a, b, c, d).Then(q => quad = q).Done();
            a.Resolve(1); b.Resolve("two"); c.Resolve(true);
            Assert.Equal("two", pair.Second);
            Assert.True(triple.Third);
            Assert.Null(quad);
            d.Resolve(4f);
            Assert.Equal((1, "two", true, 4f), (quad.First, quad.Second, quad.Third, quad.Fourth));

            var e1 = new Promise<int>(); var e2 = new Promise<int>();
            Exception allError = null;
            // Rejecting one input rejects the pair at once, even though e1 never settles.
            PromiseCombinators.All(e1, e2).Then(p => { }).Catch(e => allError = e).Done();
            e2.Reject(new Exception("pair"));
            Assert.Equal("pair", allError.Message);
        }

        // Job 5: Done on a rejected promise with no handler reports the error.
        [Fact]
        public void DoneReportsUnhandledRejections()
        {
            var reported = new List<Exception>();
            EventHandler<ErrorEventArgs> handler = (s, e) => reported.Add(e.Error);
            PageLoader.UnhandledException += handler;
            try
            {
                var untyped = new PageLoader();
                // Then with no reject handler passes the rejection on to Done, which reports it.
                untyped.Then(() => { }).Done();
                untyped.Reject(new Exception("untyped"));
                var typed = new Promise<int>();
                typed.Done();
                typed.Reject(new Exception("typed"));
                var handled = new PageLoader();
                // A Catch ahead of Done handles the rejection, so "handled" is never reported.
                handled.Catch(e => { }).Done();
                handled.Reject(new Exception("handled"));
            }
            finally
            {
                PageLoader.UnhandledException -= handler;
            }
            Assert.Equal(new[] { "untyped", "typed" }, reported.Select(e => e.Message));
        }
    
        // Recovery handlers, the untyped-to-typed bridge and ContinueWith.
        [Fact]
        public void RecoveryBridgesAndLateProgress()
        {
            var source = new PageLoader();
            int bridged = 0;
            // The reject handler's Promise<int> becomes the chain's value, bridging the untyped
            // promise to a typed one with -1.
            source.Then(() => Promise<int>.Resolved(1), e => Promise<int>.Resolved(-1)).Then(v => bridged = v).Done();
            source.Reject(new Exception("recover"));
            Assert.Equal(-1, bridged);

            var typed = new Promise<int>();
            string recovered = null;
            typed.Then(v => Promise<string>.Resolved("value"), e => Promise<string>.Resolved("recovered " + e.Message)).Then(v => recovered = v).Done();
            typed.Reject(new Exception("typed"));
            Assert.Equal("recovered typed", recovered);

            var failed = new PageLoader();
            var next = new PageLoader();
            // ContinueWith runs its callback after a rejection too, dropping the error; the result
            // then follows next.
            var continued = (PageLoader)failed.ContinueWith(() => next);
            failed.Reject(new Exception("ignored"));
            next.Resolve();
            Assert.Equal(PromiseState.Resolved, continued.State);
            int after = 0;
            var typedFailed = new Promise<int>();
            typedFailed.ContinueWith(() => Promise<int>.Resolved(7)).Then(v => after = v).Done();
            typedFailed.Reject(new Exception("ignored"));
            Assert.Equal(7, after);
        }
    }
}
