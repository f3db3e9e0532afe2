// Host command `promise JOB`: runs one job of the promise library (PageLoader, Promise<T>,
// PromiseCombinators) and prints what its handlers saw. JOB is settle, chain, all, race, any,
// sequence, typed or done.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class Host
{
    /// <summary>
    /// Each job builds fresh promises, so no job sees another's state; the order of the printed
    /// lines shows when each handler ran.
    /// </summary>
    static readonly Dictionary<string, Action> promiseJobs = new Dictionary<string, Action>
    {
        ["settle"] = () =>
        {
            var p = new PageLoader();
            Console.WriteLine($"state {p.State}");
            p.Resolve();
            Console.WriteLine($"state {p.State}");
            // Only PromiseException is caught here, so any other exception from a second settle
            // goes up to Main's handler.
            try { p.Reject(new Exception("again")); }
            catch (PromiseException e) { Console.WriteLine($"second settle: {e.Message}"); }
            // This handler is attached after the promise has settled.
            p.Then(() => Console.WriteLine("late handler ran")).Done();
        },
        ["chain"] = () =>
        {
            var source = new PageLoader();
            var inner = new PageLoader();
            // The first handler returns inner, so the rest of the chain waits for inner and its
            // progress; the throwing handler should make the "skipped" step give way to Catch, and
            // Finally comes after that.
            source.Then(() => inner).Progress(v => Console.WriteLine($"progress {v}"))
                .Then(() => Console.WriteLine("then"))
                .Then(() => throw new InvalidOperationException("handler threw"))
                .Then(() => Console.WriteLine("skipped"))
                .Catch(e => Console.WriteLine($"caught: {e.Message}"))
                .Finally(() => Console.WriteLine("finally")).Done();
            // Source resolves first so that the chain is already waiting on inner when inner
            // reports 0.5 and then resolves.
            source.Resolve();
            inner.ReportProgress(0.5f);
            inner.Resolve();
        },
        ["all"] = () => Combine(PageLoader.All, 3, (ps, i) => ps[i].Resolve()),
        ["race"] = () => Combine(PageLoader.Race, 3, (ps, i) => { if (i == 0) ps[i].Reject(new Exception("input 0 failed first")); else ps[i].Resolve(); }),
        ["any"] = () => Combine(PageLoader.Any, 3, (ps, i) => { if (i < 2) ps[i].Reject(new Exception("input " + i)); else ps[i].Resolve(); }),
        ["sequence"] = () =>
        {
            var inputs = new[] { new PageLoader(), new PageLoader(), new PageLoader() };
            // The factories are lazy: "step i starts" prints only when Sequence invokes step i.
            var all = PageLoader.Sequence(inputs.Select((p, i) => (Func<IPromise2>)(() => { Console.WriteLine($"step {i} starts"); return p; })));
            all.Progress(v => Console.WriteLine($"progress {v:F2}")).Then(() => Console.WriteLine("sequence resolved")).Done();
            // The inputs are settled in order, each reporting 0.5 and then resolving.
            foreach (var p in inputs) { p.ReportProgress(0.5f); p.Resolve(); }
        },
        ["typed"] = () =>
        {
            var number = new Promise<int>();
            var word = new Promise<string>();
            // Finally sits between two Then calls, so the output shows whether the doubled value,
            // 42, still reaches the last handler.
            number.Then(v => v * 2).Finally(() => Console.WriteLine("finally")).Then(v => Console.WriteLine($"doubled {v}")).Done();
            PromiseCombinators.All(number, word).Then(p => Console.WriteLine($"pair {p.First}, {p.Second}")).Done();
            number.Resolve(21);
            word.Resolve("word");
        },
        ["done"] = () =>
        {
            // The listener is registered only for this job and removed after the rejection.
            EventHandler<ErrorEventArgs> report = (s, e) => Console.WriteLine($"unhandled: {e.Error.Message}");
            PageLoader.UnhandledException += report;
            var p = new PageLoader();
            // There is no Catch here, so Done leaves the rejection to UnhandledException.
            p.Then(() => Console.WriteLine("skipped")).Done();
            p.Reject(new Exception("nobody caught this"));
            PageLoader.UnhandledException -= report;
        },
    };

    /// <summary>
    /// An unknown job name throws KeyNotFoundException, and a missing name throws
    /// IndexOutOfRangeException; Main prints either one.
    /// </summary>
    static void RunPromiseJob(string[] a) => promiseJobs[a[1]]();

    /// <summary>Combines n pending inputs, prints how the result settles, then settles input i with settle(inputs, i).</summary>
    static void Combine(Func<IEnumerable<IPromise2>, IPromise2> combine, int n, Action<PageLoader[], int> settle)
    {
        var inputs = Enumerable.Range(0, n).Select(_ => new PageLoader()).ToArray();
        // The cast assumes the combinator returns a PageLoader.
        var result = (PageLoader)combine(inputs);
        result.Then(() => Console.WriteLine("result resolved")).Catch(e => Console.WriteLine($"result rejected: {e.Message}")).Done();
        // The result's state is printed after each input settles, so for race the line after input
        // 0 shows whether that first rejection already decided it.
        for (int i = 0; i < n; i++)
        {
            settle(inputs, i);
            Console.WriteLine($"input {i} settled, result {result.State}");
        }
    }
}
