/*
 * Combines pending promises into one that resolves with every value or rejects with the first
 * reported error. Only the two-promise form does the work: it creates a shared AllState, attaches
 * a success and a failure callback to each input, and returns the state's output promise. The
 * three- and four-promise forms nest pairs of this form and then flatten the result with a Then
 * step.
 */
using System;

public static class PromiseCombinators
{
    /// <summary>
    ///     Waits for two promises and resolves with both of their values.
    /// </summary>
    /// <returns>A promise, that resolves when both promises have resolved, or rejects on the first error.</returns>
    /// <param name="first">Promise one.</param>
    /// <param name="second">Promise two.</param>
    /// <typeparam name="T1">The type, that the first promise gives.</typeparam>
    /// <typeparam name="T2">The type, that the second promise gives.</typeparam>
    public static PromiseBase<Pair<T1, T2>> All<T1, T2>(
        PromiseBase<T1> first, PromiseBase<T2> second )
    {
        // One state object per call is shared by both inputs' callbacks, so they count down the
        // same counter and settle the same output promise.
        AllState<T1, T2> chainedChain = new AllState<T1, T2> ();
        chainedChain.firstValue = default( T1 );
        chainedChain.secondValue = default( T2 );
        // Each success subtracts one, and the output resolves only at zero, so arrival order does
        // not matter.
        chainedChain.remaining = 2;
        chainedChain.settled = false;
        chainedChain.promise = new Promise<Pair<T1, T2> > ();
        // Each input has its own setter, so its value lands in the matching slot whichever promise
        // finishes first.
        first.Then(chainedChain.SetFirstAndCount).Catch(chainedChain.RejectForwardSettled17).Done();
        second.Then(chainedChain.SetSecondAndCount).Catch(chainedChain.RejectForwardSettled05).Done();
        return chainedChain.promise;
    }
    
    /// <summary>
    ///     Waits for three promises and resolves with all of their values.
    /// </summary>
    /// <returns>A promise, that resolves when all promises have resolved, or rejects on the first error.</returns>
    /// <param name="first">Promise one.</param>
    /// <param name="second">Promise two.</param>
    /// <param name="third">Promise three.</param>
    /// <typeparam name="T1">The type, that the first promise gives.</typeparam>
    /// <typeparam name="T2">The type, that the second promise gives.</typeparam>
    /// <typeparam name="T3">The type, that the third promise gives.</typeparam>
    public static PromiseBase<Triple<T1, T2, T3>> All<T1, T2, T3> (
        PromiseBase<T1> first, PromiseBase<T2> second,
        PromiseBase<T3> third )
    {
        // A rejection in the inner pair reaches the outer pair through its catch path. For values
        // 1, 2 and 3, the intermediate is ((1, 2), 3), which is flattened to (1, 2, 3).
        return All<Pair<T1, T2>, T3>(
            All<T1, T2>(first, second), third
        ).Then<Triple<T1, T2, T3>>(
            FlattenTriple<T1, T2, T3>
        );
    }
        
    /// <summary>
    ///     Waits for four promises and resolves with all of their values.
    /// </summary>
    /// <returns>A promise, that resolves when all promises have resolved, or rejects on the first error.</returns>
    /// <param name="first">Promise one.</param>
    /// <param name="second">Promise two.</param>
    /// <param name="third">Promise three.</param>
    /// <param name="fourth">Promise four.</param>
    /// <typeparam name="T1">The type, that the first promise gives.</typeparam>
    /// <typeparam name="T2">The type, that the second promise gives.</typeparam>
    /// <typeparam name="T3">The type, that the third promise gives.</typeparam>
    /// <typeparam name="T4">The type, that the fourth promise gives.</typeparam>
    public static PromiseBase<Quad<T1, T2, T3, T4>> All<T1, T2, T3, T4> (
        PromiseBase<T1> first, PromiseBase<T2> second,
        PromiseBase<T3> third, PromiseBase<T4> fourth
    )
    {
        // Both inner pairs wait side by side, and the outer pair waits for both, so values 1, 2, 3
        // and 4 arrive as ((1, 2), (3, 4)).
        return All<Pair<T1, T2>, Pair<T3, T4>> (
            All<T1, T2>(first, second), 
            All<T3, T4> (third, fourth)
        ).Then<Quad<T1, T2, T3, T4> > (
            FlattenQuad<T1, T2, T3, T4>
        );
    }

    private static Triple<T1, T2, T3> FlattenTriple<T1, T2, T3> (
        Pair<Pair<T1, T2>, T3> nested
    )
    {
        return TupleFactory.Create<T1, T2, T3>(
            nested.First.First,
            nested.First.Second, 
            nested.Second
        );
    }

    private static Quad<T1, T2, T3, T4> FlattenQuad<T1, T2, T3, T4> (
        Pair<Pair<T1, T2>, Pair<T3, T4>> nested
    )
    {
        return TupleFactory.Create<T1, T2, T3, T4>(
            nested.First.First,
            nested.First.Second,
            nested.Second.First,
            nested.Second.Second
        );
    }

    private sealed class AllState<T1, T2>
    {
        internal T1 firstValue;
        internal int remaining;
        internal Promise<Pair<T1, T2>> promise;
        internal T2 secondValue;
        internal bool settled;

        /// <summary>
        /// Forwards only the first rejection, and once settled is set, later errors from the other
        /// input are dropped.
        /// </summary>
        internal void RejectForwardSettled05 ( Exception exception )
        {
            if ( !settled ) {
                promise.Reject ( exception );
            }
            settled = true;
        }

        internal void SetSecondAndCount ( T2 value )
        {
            secondValue = value;
            remaining--;
            // For example, the first input resolves with 7 and remaining drops from 2 to 1. The
            // second resolves with "x" and remaining drops to 0, so the output resolves with (7,
            // "x"). After a rejection the counter stays above zero, so nothing resolves.
            if ( remaining <= 0 ) {
                promise.Resolve ( 
                    TupleFactory.Create<T1, T2> ( firstValue, secondValue )
                );
            }
        }

        internal void SetFirstAndCount ( T1 value )
        {
            firstValue = value;
            remaining--;
            if ( remaining <= 0 ) {
                promise.Resolve ( 
                    TupleFactory.Create<T1, T2> ( firstValue, secondValue )
                );
            }
        }

        /// <summary>
        /// Acts like the other rejection handler and shares the same settled flag.
        /// </summary>
        internal void RejectForwardSettled17 ( Exception exception )
        {
            if ( !settled ) {
                promise.Reject ( exception );
            }
            settled = true;
        }
    }
}
