/*
 * PageLoader's own members: the untyped promise that the nested helpers of the other PageLoader
 * files settle. It holds its state, the rejection, and the resolve, reject and progress handlers;
 * each public call below builds the helper that carries its state and registers that helper's
 * methods as handlers. Each role is written once; the other names the helpers call forward to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    /// <summary>Raised by Done when a promise it ends is rejected.</summary>
    public static event EventHandler<ErrorEventArgs> UnhandledException;

    private static int nextId;

    private readonly int id = ++nextId;
    private Exception rejection;
    private List<RouteBinding> resolveHandlers = new List<RouteBinding>();
    private List<ContinuationArgs> rejectHandlers = new List<ContinuationArgs>();
    private List<ValueContinuationArgs> progressHandlers = new List<ValueContinuationArgs>();

    public PromiseState State { get; private set; }

    public int Id => id;

    public static IPromise2 Resolved()
    {
        PageLoader promise = new PageLoader();
        promise.Resolve();
        return promise;
    }

    public void Resolve()
    {
        RequirePending(State, "resolve");
        State = PromiseState.Resolved;
        foreach (RouteBinding handler in resolveHandlers)
        {
            Invoke(handler.Handler, handler.Owner);
        }
        ClearHandlers();
    }

    public void Reject(Exception ex)
    {
        RequirePending(State, "reject");
        rejection = ex;
        State = PromiseState.Rejected;
        foreach (ContinuationArgs handler in rejectHandlers)
        {
            Invoke(() => handler.Callback(ex), handler.Owner);
        }
        ClearHandlers();
    }

    // Once settled the handlers are cleared, so late progress goes nowhere.
    public void ReportProgress(float progress)
    {
        foreach (ValueContinuationArgs handler in progressHandlers.ToArray())
        {
            Invoke(() => handler.Callback(progress), handler.Owner);
        }
    }

    internal void ExecuteNext() => Resolve();
    internal void ExecuteCompletion() => Resolve();
    internal void ResolveHandled() => Resolve();
    internal void Complete() => Resolve();
    internal void FailWith(Exception ex) => Reject(ex);
    internal void FailWithSecondary(Exception ex) => Reject(ex);
    internal void HandleFailure(Exception ex) => Reject(ex);
    internal void RejectHandlerError(Exception ex) => Reject(ex);
    internal void FailHandlerError(Exception ex) => Reject(ex);
    internal void Fail() => Reject(new PromiseException());
    internal void NotifyValue(float progress) => ReportProgress(progress);
    internal void NotifyValueStep(float progress) => ReportProgress(progress);
    internal void ReportForwardedProgress(float progress) => ReportProgress(progress);
    internal PromiseState GetState() => State;
    internal PromiseState GetStatus() => State;
    internal PromiseState ReadState() => State;
    internal PromiseState PeekState() => State;

    /// <summary>A promise settles once: settling it again throws.</summary>
    internal static void RequirePending(PromiseState state, string action)
    {
        if (state != PromiseState.Pending)
        {
            throw new PromiseException("Attempt to " + action + " a promise that is already in state " + state);
        }
    }

    /// <summary>Runs a handler; a throw in it fails the handler's owner.</summary>
    internal static void Invoke(Action handler, IBridgeHost owner)
    {
        try
        {
            handler();
        }
        catch (Exception ex)
        {
            owner.Reject(ex);
        }
    }

    private void ClearHandlers()
    {
        resolveHandlers.Clear();
        rejectHandlers.Clear();
        progressHandlers.Clear();
    }

    /// <summary>Stores the handlers while pending; once settled, runs the matching one at once.</summary>
    private void AddHandlers(Action onResolved, Action<Exception> onRejected, IBridgeHost owner)
    {
        if (State == PromiseState.Pending)
        {
            resolveHandlers.Add(new RouteBinding { Handler = onResolved, Owner = owner });
            rejectHandlers.Add(new ContinuationArgs { Callback = onRejected, Owner = owner });
        }
        else if (State == PromiseState.Resolved)
        {
            Invoke(onResolved, owner);
        }
        else
        {
            Invoke(() => onRejected(rejection), owner);
        }
    }

    private void AddProgressHandler(Action<float> onProgress, IBridgeHost owner)
    {
        if (State == PromiseState.Pending)
        {
            progressHandlers.Add(new ValueContinuationArgs { Callback = onProgress, Owner = owner });
        }
    }

    public IPromise2 Progress(Action<float> onProgress)
    {
        AddProgressHandler(onProgress, this);
        return this;
    }

    /// <summary>Registers both handlers directly; a throw in either is reported as unhandled.</summary>
    public void Subscribe(Action onResolved, Action<Exception> onRejected)
    {
        PageLoader owner = new PageLoader();
        AddHandlers(onResolved, onRejected, owner);
        owner.Done();
    }

    public IPromise2 Then(Func<IPromise2> onResolved, Action<Exception> onRejected)
    {
        PageLoader result = new PageLoader();
        ContinuationState state = new ContinuationState { Factory = onResolved, Owner = result, ErrorHandler = onRejected };
        AddHandlers(state.ChainStart3, state.FailHandled1, result);
        return result;
    }

    public IPromise2 Then(Func<IPromise2> onResolved) => Then(onResolved, null);

    public IPromise2 Then(Action onResolved, Action<Exception> onRejected)
        => Then(() => { onResolved(); return Resolved(); }, onRejected);

    public IPromise2 Then(Action onResolved) => Then(onResolved, null);

    public PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromiseBase<ConvertedT>> onResolved, Func<Exception, PromiseBase<ConvertedT>> onRejected = null)
    {
        Promise<ConvertedT> result = new Promise<ConvertedT>();
        ResultContinuation<ConvertedT> state = new ResultContinuation<ConvertedT> { ResultFactory = onResolved, Owner = result, FaultHandler = onRejected };
        AddHandlers(state.StartChain, state.HandleFaultAndContinue, result);
        return result;
    }

    /// <summary>Runs the handler on a rejection and resolves the result, so the chain goes on.</summary>
    public IPromise2 Catch(Action<Exception> onRejected)
    {
        PageLoader result = new PageLoader();
        CompletionSignaler signaler = new CompletionSignaler { Owner = result, Continuation = onRejected };
        AddHandlers(signaler.CompleteSignal_00, signaler.NotifyThenCompleteOnError2_04, result);
        AddProgressHandler(signaler.ForwardValueOne_00, result);
        return result;
    }

    /// <summary>Runs onComplete once whether this promise resolves or rejects.</summary>
    public IPromise2 Finally(Action onComplete)
    {
        PageLoader result = new PageLoader();
        ActionContinuation continuation = new ActionContinuation { Owner = result, Callback = onComplete };
        AddHandlers(continuation.CompleteOwner, continuation.InvokeAndFault, result);
        return result.Then(onComplete);
    }

    /// <summary>Runs onComplete after this promise settles either way.</summary>
    public IPromise2 ContinueWith(Func<IPromise2> onComplete)
    {
        PageLoader result = new PageLoader();
        CompletionRelay relay = new CompletionRelay { Owner = result };
        AddHandlers(relay.RelayComplete01, relay.RelayCompleteFaulted02, result);
        return result.Then(onComplete);
    }

    public PromiseBase<ConvertedT> ContinueWith<ConvertedT>(Func<PromiseBase<ConvertedT>> onComplete)
    {
        PageLoader result = new PageLoader();
        ConvertedRelay<ConvertedT> relay = new ConvertedRelay<ConvertedT> { Owner = result };
        AddHandlers(relay.ConvertedRelayComplete01, relay.HandleSecondaryFault01, result);
        return result.Then(onComplete);
    }

    public IPromise2 ThenAll(Func<IEnumerable<IPromise2>> chain)
        => Then(new SequenceResolver { SourceFactory = chain }.ResolveWithAll1);

    public IPromise2 ThenRace(Func<IEnumerable<IPromise2>> chain)
        => Then(new SequenceResolver { SourceFactory = chain }.ResolveWithRace1);

    public IPromise2 ThenAny(Func<IEnumerable<IPromise2>> chain)
        => Then(new SequenceResolver { SourceFactory = chain }.ResolveWithAny1);

    public PromiseBase<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<IEnumerable<PromiseBase<ConvertedT>>> chain)
        => Then(new ConvertedSource<ConvertedT> { SourceFactory = chain }.GetConvertedValues);

    /// <summary>Ends a chain: a rejection that reaches here is reported through UnhandledException.</summary>
    public void Done()
    {
        Catch(ex => ReportUnhandled(this, ex));
    }

    internal static void ReportUnhandled(object sender, Exception ex)
    {
        UnhandledException?.Invoke(sender, new ErrorEventArgs(ex));
    }

    /// <summary>Resolves when every promise has; rejects on the first error; progress is the mean.</summary>
    public static IPromise2 All(IEnumerable<IPromise2> promises)
    {
        IPromise2[] all = promises.ToArray();
        if (all.Length == 0)
        {
            return Resolved();
        }
        PageLoader result = new PageLoader();
        CallbackBinder binder = new CallbackBinder { Samples = new float[all.Length], Owner = result, Remaining = all.Length };
        for (int i = 0; i < all.Length; i++)
        {
            binder.LoadHeader(all[i], i);
        }
        return result;
    }

    /// <summary>Settles with the first promise that settles; progress is the largest.</summary>
    public static IPromise2 Race(IEnumerable<IPromise2> promises)
    {
        IPromise2[] all = promises.ToArray();
        PageLoader result = new PageLoader();
        LoadContext context = new LoadContext { Samples = new float[all.Length], Owner = result };
        for (int i = 0; i < all.Length; i++)
        {
            context.StartLoad(all[i], i);
        }
        return result;
    }

    /// <summary>Resolves with the first promise that resolves; rejects once all have rejected.</summary>
    public static IPromise2 Any(IEnumerable<IPromise2> promises)
    {
        IPromise2[] all = promises.ToArray();
        PageLoader result = new PageLoader();
        List<Exception> errors = new List<Exception>();
        foreach (IPromise2 promise in all)
        {
            promise.Subscribe(
                () => { if (result.State == 0) result.Resolve(); },
                ex => { errors.Add(ex); if (errors.Count == all.Length && result.State == 0) result.Reject(new AggregateException(errors)); });
        }
        return result;
    }

    /// <summary>Runs the factories one after another; progress rises by 1/n per step.</summary>
    public static IPromise2 Sequence(IEnumerable<Func<IPromise2>> factories)
    {
        Func<IPromise2>[] all = factories.ToArray();
        PageLoader result = new PageLoader();
        LoadScope scope = new LoadScope { Owner = result, CallCount = all.Length };
        IPromise2 previous = Resolved();
        for (int i = 0; i < all.Length; i++)
        {
            previous = scope.Step(previous, all[i], i);
        }
        previous.Subscribe(result.Resolve, result.Reject);
        return result;
    }
}
