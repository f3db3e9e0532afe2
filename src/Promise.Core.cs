/*
 * Promise<PromisedT>'s own members: the typed promise that the nested helpers of the other Promise
 * files settle. It holds its state, value or rejection and its handlers; each public call below
 * builds the helper that carries its state and registers that helper's methods as handlers.
 * Rejections go out through FaultRelay and progress through ProgressRelay.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Promise<PromisedT> : PromiseBase<PromisedT>, IPromise<PromisedT>, IChainable, IBridgeHost
{
    private struct ValueHandler
    {
        public Action<PromisedT> Callback;
        public IBridgeHost Owner;
    }

    private PromisedT resolveValue;
    private Exception rejection;
    private List<ValueHandler> resolveHandlers = new List<ValueHandler>();
    private List<ContinuationArgs> rejectHandlers = new List<ContinuationArgs>();
    private List<ValueContinuationArgs> progressHandlers = new List<ValueContinuationArgs>();

    public PromiseState CurState { get; private set; }

    public static PromiseBase<PromisedT> Resolved(PromisedT value)
    {
        Promise<PromisedT> promise = new Promise<PromisedT>();
        promise.Resolve(value);
        return promise;
    }

    public void Resolve(PromisedT value)
    {
        PageLoader.RequirePending(CurState, "resolve");
        resolveValue = value;
        CurState = PromiseState.Resolved;
        foreach (ValueHandler handler in resolveHandlers)
        {
            InvokeHandler(handler.Callback, handler.Owner, value);
        }
        ClearHandlers();
    }

    public void Reject(Exception ex)
    {
        PageLoader.RequirePending(CurState, "reject");
        rejection = ex;
        CurState = PromiseState.Rejected;
        FaultRelay relay = new FaultRelay { Owner = this, Error = ex };
        rejectHandlers.ForEach(relay.RelayError1);
        ClearHandlers();
    }

    /// <summary>Once settled the handlers are cleared, so late progress goes nowhere.</summary>
    public void ReportProgress(float progress)
    {
        ProgressRelay relay = new ProgressRelay { Owner = this, Progress = progress };
        progressHandlers.ToList().ForEach(relay.RelayProgress1);
    }

    /// <summary>Runs a handler with its value; a throw in it fails the handler's owner.</summary>
    private void InvokeHandler<T>(Action<T> callback, IBridgeHost owner, T value)
        => PageLoader.Invoke(() => callback(value), owner);

    private void ClearHandlers()
    {
        resolveHandlers.Clear();
        rejectHandlers.Clear();
        progressHandlers.Clear();
    }

    /// <summary>Stores the handlers while pending; once settled, runs the matching one at once.</summary>
    private void AddHandlers(Action<PromisedT> onResolved, Action<Exception> onRejected, IBridgeHost owner)
    {
        if (CurState == PromiseState.Pending)
        {
            resolveHandlers.Add(new ValueHandler { Callback = onResolved, Owner = owner });
            rejectHandlers.Add(new ContinuationArgs { Callback = onRejected, Owner = owner });
        }
        else if (CurState == PromiseState.Resolved)
        {
            InvokeHandler(onResolved, owner, resolveValue);
        }
        else
        {
            InvokeHandler(onRejected, owner, rejection);
        }
    }

    public PromiseBase<PromisedT> Progress(Action<float> onProgress)
    {
        if (CurState == PromiseState.Pending)
        {
            progressHandlers.Add(new ValueContinuationArgs { Callback = onProgress, Owner = this });
        }
        return this;
    }

    public PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromisedT, PromiseBase<ConvertedT>> onResolved) => Then(onResolved, null);

    public PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromisedT, PromiseBase<ConvertedT>> onResolved, Func<Exception, PromiseBase<ConvertedT>> onRejected)
    {
        Promise<ConvertedT> result = new Promise<ConvertedT>();
        ContinuationState<ConvertedT> state = new ContinuationState<ConvertedT> { Owner = result, Continuation = onResolved, Converter = onRejected };
        AddHandlers(state.InvokeContinuation, state.InvokeGuarded, result);
        return result;
    }

    public PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform)
        => Then<ConvertedT>(value => Promise<ConvertedT>.Resolved(transform(value)));

    public IPromise2 Then(Action<PromisedT> onResolved)
    {
        PageLoader result = new PageLoader();
        AddHandlers(value => { onResolved(value); result.Resolve(); }, result.Reject, result);
        return result;
    }

    public IPromise2 Subscribe(Action<PromisedT> onResolved) => Then(onResolved);

    /// <summary>Runs the handler on a rejection and resolves the untyped result, so the chain goes on.</summary>
    public IPromise2 Catch(Action<Exception> onRejected)
    {
        PageLoader result = new PageLoader();
        CallbackRunner runner = new CallbackRunner { Owner = result, ErrorHandler = onRejected };
        ResolveHandler resolver = new ResolveHandler { Core = result };
        AddHandlers(resolver.CompleteWithValue, runner.HandleError2, result);
        Progress(runner.ForwardProgress1);
        return result;
    }

    /// <summary>Runs onComplete once whether this promise resolves or rejects.</summary>
    public PromiseBase<PromisedT> Finally(Action onComplete)
    {
        Promise<PromisedT> result = new Promise<PromisedT>();
        ContinuationRunner runner = new ContinuationRunner { Owner = result, Action = onComplete };
        AddHandlers(runner.ResolveWith, runner.InvokeGuarded1, result);
        return result.Then<PromisedT>(runner.InvokeAndReturn);
    }

    /// <summary>Runs onComplete after this promise settles either way.</summary>
    public IPromise2 ContinueWith(Func<IPromise2> onComplete)
    {
        PageLoader result = new PageLoader();
        ResolveHandler handler = new ResolveHandler { Core = result };
        AddHandlers(handler.CompleteWithValue, handler.CompleteOnErrorOne, result);
        return result.Then(onComplete);
    }

    public PromiseBase<ConvertedT> ContinueWith<ConvertedT>(Func<PromiseBase<ConvertedT>> onComplete)
    {
        PageLoader result = new PageLoader();
        RejectHandler<ConvertedT> handler = new RejectHandler<ConvertedT> { Core = result };
        AddHandlers(handler.CompleteChainThree, handler.CompleteChainOne, result);
        return result.Then(onComplete);
    }

    /// <summary>Registers both handlers directly; a throw in either is reported as unhandled.</summary>
    public void Done(Action<PromisedT> onResolved, Action<Exception> onRejected)
    {
        PageLoader owner = new PageLoader();
        AddHandlers(onResolved, onRejected, owner);
        owner.Done();
    }

    public void Subscribe(Action<PromisedT> onResolved, Action<Exception> onRejected) => Done(onResolved, onRejected);

    /// <summary>Ends a chain: a rejection that reaches here is reported through PageLoader.UnhandledException.</summary>
    public void Done()
    {
        Catch(ex => PageLoader.ReportUnhandled(this, ex));
    }

    /// <summary>Settles with the first promise that settles; progress is the largest.</summary>
    public static PromiseBase<PromisedT> Race(IEnumerable<PromiseBase<PromisedT>> promises)
    {
        PromiseBase<PromisedT>[] all = promises.ToArray();
        Promise<PromisedT> result = new Promise<PromisedT>();
        ChildSubscriber subscriber = new ChildSubscriber { Owner = result, ChildProgress = new float[all.Length] };
        for (int i = 0; i < all.Length; i++)
        {
            subscriber.SubscribeChild(all[i], i);
        }
        return result;
    }

    /// <summary>Resolves with every value in input order once all have; rejects on the first error.</summary>
    public static PromiseBase<IEnumerable<PromisedT>> All(IEnumerable<PromiseBase<PromisedT>> promises)
    {
        PromiseBase<PromisedT>[] all = promises.ToArray();
        Promise<IEnumerable<PromisedT>> result = new Promise<IEnumerable<PromisedT>>();
        PromisedT[] values = new PromisedT[all.Length];
        float[] progress = new float[all.Length];
        int remaining = all.Length;
        if (remaining == 0)
        {
            result.Resolve(values);
        }
        for (int i = 0; i < all.Length; i++)
        {
            int index = i;
            all[i].Progress(p => { progress[index] = p; if (result.CurState == 0) result.ReportProgress(progress.Average()); })
                .Done(value =>
                {
                    values[index] = value;
                    progress[index] = 1f;
                    if (--remaining <= 0 && result.CurState == 0) result.Resolve(values);
                }, ex => { if (result.CurState == 0) result.Reject(ex); });
        }
        return result;
    }

    private sealed partial class FaultRelay
    {
        internal Promise<PromisedT> Owner;
        internal Exception Error;
    }

    private sealed partial class ContinuationState<ConvertedT>
    {
        internal Promise<ConvertedT> Owner;
        internal Func<PromisedT, PromiseBase<ConvertedT>> Continuation;
        internal Func<Exception, PromiseBase<ConvertedT>> Converter;

        internal void HandleRejection(Exception ex) => Owner.Reject(ex);
    }

    private sealed partial class ChildSubscriber
    {
        internal Promise<PromisedT> Owner;
        internal float[] ChildProgress;
    }
}
