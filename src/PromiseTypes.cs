/*
 * The types the promise files name but no file held: the untyped promise IPromise2 and its settle
 * side AnimationBehaviour (PageLoader), the typed promise PromiseBase<T> and its settle side
 * IPromise<T> (Promise<T>), the shared IChainable and IBridgeHost (what a throwing handler fails),
 * PromiseState, the stored handler records, and the tuples of PromiseCombinators.
 */
using System;
using System.Collections.Generic;

public interface IPromise2
{
    int Id { get; }
    IPromise2 Then(Action onResolved);
    IPromise2 Then(Action onResolved, Action<Exception> onRejected);
    IPromise2 Then(Func<IPromise2> onResolved);
    IPromise2 Then(Func<IPromise2> onResolved, Action<Exception> onRejected);
    PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromiseBase<ConvertedT>> onResolved, Func<Exception, PromiseBase<ConvertedT>> onRejected = null);
    IPromise2 Catch(Action<Exception> onRejected);
    IPromise2 Progress(Action<float> onProgress);
    IPromise2 Finally(Action onComplete);
    IPromise2 ContinueWith(Func<IPromise2> onComplete);
    PromiseBase<ConvertedT> ContinueWith<ConvertedT>(Func<PromiseBase<ConvertedT>> onComplete);
    IPromise2 ThenAll(Func<IEnumerable<IPromise2>> chain);
    IPromise2 ThenRace(Func<IEnumerable<IPromise2>> chain);
    IPromise2 ThenAny(Func<IEnumerable<IPromise2>> chain);
    PromiseBase<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<IEnumerable<PromiseBase<ConvertedT>>> chain);
    void Done();
    void Subscribe(Action onResolved, Action<Exception> onRejected);
}

public interface AnimationBehaviour : IBridgeHost
{
    int Id { get; }
    void Resolve();
}

public interface PromiseBase<PromisedT>
{
    PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromisedT, PromiseBase<ConvertedT>> onResolved);
    PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromisedT, PromiseBase<ConvertedT>> onResolved, Func<Exception, PromiseBase<ConvertedT>> onRejected);
    PromiseBase<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform);
    IPromise2 Then(Action<PromisedT> onResolved);
    IPromise2 Subscribe(Action<PromisedT> onResolved);
    IPromise2 Catch(Action<Exception> onRejected);
    PromiseBase<PromisedT> Progress(Action<float> onProgress);
    PromiseBase<PromisedT> Finally(Action onComplete);
    IPromise2 ContinueWith(Func<IPromise2> onComplete);
    PromiseBase<ConvertedT> ContinueWith<ConvertedT>(Func<PromiseBase<ConvertedT>> onComplete);
    void Done(Action<PromisedT> onResolved, Action<Exception> onRejected);
    void Subscribe(Action<PromisedT> onResolved, Action<Exception> onRejected);
    void Done();
}

public interface IPromise<PromisedT>
{
}

public interface IChainable
{
}

public interface IBridgeHost
{
    void Reject(Exception ex);
}

public enum PromiseState
{
    Pending = 0,
    Rejected,
    Resolved
}

/// <summary>A stored rejection handler and the promise a throw in it fails.</summary>
public struct ContinuationArgs
{
    public Action<Exception> Callback;
    public IBridgeHost Owner;
}

/// <summary>A stored progress handler and the promise a throw in it fails.</summary>
public struct ValueContinuationArgs
{
    public Action<float> Callback;
    public IBridgeHost Owner;
}

public class Pair<T1, T2>
{
    public T1 First;
    public T2 Second;
}

public class Triple<T1, T2, T3>
{
    public T1 First;
    public T2 Second;
    public T3 Third;
}

public class Quad<T1, T2, T3, T4>
{
    public T1 First;
    public T2 Second;
    public T3 Third;
    public T4 Fourth;
}

public static class TupleFactory
{
    public static Pair<T1, T2> Create<T1, T2>(T1 first, T2 second)
        => new Pair<T1, T2> { First = first, Second = second };

    public static Triple<T1, T2, T3> Create<T1, T2, T3>(T1 first, T2 second, T3 third)
        => new Triple<T1, T2, T3> { First = first, Second = second, Third = third };

    public static Quad<T1, T2, T3, T4> Create<T1, T2, T3, T4>(T1 first, T2 second, T3 third, T4 fourth)
        => new Quad<T1, T2, T3, T4> { First = first, Second = second, Third = third, Fourth = fourth };
}
