/*
 * Nested helper classes of PageLoader that pass the outcome of a chained step back to the loader
 * that owns it. ActionContinuation runs Callback and then hands the incoming error to one of
 * Owner's failure methods (FailWith, FailWithSecondary or HandleFailure); if Callback throws, a
 * different failure method receives Callback's exception instead. Its CompleteOwner and
 * CancelOwner methods skip Callback and go straight to ExecuteNext or ExecuteCompletion.
 * CompletionRelay and ConvertedRelay<ConvertedT> hold only an Owner reference, and every method on
 * them makes a single call: ExecuteNext for names containing Complete, ExecuteCompletion for names
 * containing Cancel. Nothing here keeps state beyond Owner and Callback, so each call's effect
 * depends only on which method is chosen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityEngine.Networking;
using System.Runtime.CompilerServices;
using Random = UnityEngine.Random;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    private sealed partial class ActionContinuation
    {
        /// <summary>
        /// Calls Callback first, then passes the original error to Owner.FailWithSecondary. The try
        /// block covers both calls, so an exception from Callback or from FailWithSecondary goes to
        /// Owner.FailWith. When Callback throws, FailWithSecondary never runs. Example: if Callback
        /// returns and error is E, FailWithSecondary(E) runs. If Callback throws X, only
        /// FailWith(X) runs and E is not passed on.
        /// </summary>
        internal void InvokeAndFault(System.Exception error)
        {
            try
            {
                Callback();
                Owner.FailWithSecondary(error);
            }
            catch (System.Exception exc)
            {
                Owner.FailWith(exc);
            }
        }

        /// <summary>
        /// Does not run Callback; it only advances the owner to its next step.
        /// </summary>
        internal void CompleteOwner()
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// Same shape as InvokeAndFault, but the catch branch reports to Owner.HandleFailure rather
        /// than FailWith. A successful Callback still ends in FailWithSecondary(error). That call
        /// is inside the try, so if it throws, HandleFailure receives that exception.
        /// </summary>
        internal void InvokeAndRecordFault(System.Exception error)
        {
            try
            {
                Callback();
                Owner.FailWithSecondary(error);
            }
            catch (System.Exception exc)
            {
                Owner.HandleFailure(exc);
            }
        }

        /// <summary>
        /// Here the two outcomes are swapped relative to InvokeAndFault. After Callback returns,
        /// the original error goes to Owner.FailWith. An exception from Callback, or from FailWith
        /// itself, goes to FailWithSecondary. Callers choosing between these Invoke methods are
        /// choosing which failure method sees the original error and which one sees the callback's
        /// exception.
        /// </summary>
        internal void InvokeAndComplete(System.Exception error)
        {
            try
            {
                Callback();
                Owner.FailWith(error);
            }
            catch (System.Exception exc)
            {
                Owner.FailWithSecondary(exc);
            }
        }

        /// <summary>
        /// Does not run Callback; it hands control to the owner's completion path.
        /// </summary>
        internal void CancelOwner()
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// Makes the same single call as CancelOwner, so the two are interchangeable in effect.
        /// </summary>
        internal void CancelOwnerAlt()
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// After Callback returns, the original error goes to Owner.HandleFailure. If Callback
        /// throws, or HandleFailure throws, FailWithSecondary receives that exception instead.
        /// HandleFailure is therefore reached only when Callback succeeds, and the original error
        /// is dropped whenever Callback fails.
        /// </summary>
        internal void InvokeAndCancel(System.Exception error)
        {
            try
            {
                Callback();
                Owner.HandleFailure(error);
            }
            catch (System.Exception exc)
            {
                Owner.FailWithSecondary(exc);
            }
        }
    }

    /// <summary>
    /// Holds a reference to the owning PageLoader and exposes many single-call methods with the
    /// same signatures. A caller that needs a parameterless callback or an Exception-taking
    /// callback can bind one of these. The method name decides the target: Complete methods call
    /// ExecuteNext and Cancel methods call ExecuteCompletion. The numeric suffix does not change
    /// behaviour.
    /// </summary>
    private sealed class CompletionRelay
    {
        /// <summary>
        /// Null until the creator assigns it, because the constructor sets nothing. Every method
        /// dereferences it, so a call made before assignment throws NullReferenceException.
        /// </summary>
        internal PageLoader Owner;

        /// <summary>
        /// Advances the owner to its next step; this is the parameterless form of the Complete
        /// methods.
        /// </summary>
        internal void RelayComplete01()
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// The error argument is not read. The owner advances exactly as it does in
        /// RelayComplete01, so a failure routed here does not stop the chain.
        /// </summary>
        internal void RelayCompleteFaulted02(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// Sends the owner down its completion path; this is the parameterless form of the Cancel
        /// methods.
        /// </summary>
        internal void RelayCancel03()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayComplete04()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancel05()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted06(System.Exception error)
        {
            Owner.ExecuteNext();
        }
        internal void RelayComplete07()
        {
            Owner.ExecuteNext();
        }
        internal void RelayCancel08()
        {
            Owner.ExecuteCompletion();
        }
        /// <summary>
        /// The error argument is not read, so a failure delivered here ends in the same
        /// ExecuteCompletion call as a plain cancel.
        /// </summary>
        internal void RelayCancelFaulted09(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayComplete10()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancel11()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted12(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel13()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted14(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted15(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted16(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted17(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted18(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted19(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// Like every CompleteFaulted method, this accepts an Exception only to fit a failure-style
        /// callback signature. It then makes the same ExecuteNext call as the parameterless
        /// Complete methods.
        /// </summary>
        internal void RelayCompleteFaulted20(System.Exception error)
        {
            Owner.ExecuteNext();
        }
        internal void RelayComplete21()
        {
            Owner.ExecuteNext();
        }
        internal void RelayCancelFaulted22(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayComplete23()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted24(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted25(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted26(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted27(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel28()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel29()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted30(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted31(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayComplete32()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancel33()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel34()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted35(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayComplete36()
        {
            Owner.ExecuteNext();
        }

        internal void RelayComplete37()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted38(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// Leaves Owner null; the creator must assign Owner before any Relay method is invoked.
        /// </summary>
        public CompletionRelay()
        {
        }

        internal void RelayCancelFaulted39(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted40(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel41()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted42(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancel43()
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// CancelFaulted methods such as this one share one behaviour: the exception is accepted
        /// and not read, and the owner goes to ExecuteCompletion.
        /// </summary>
        internal void RelayCancelFaulted44(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }
        internal void RelayCancel45()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted46(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted47(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted48(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted49(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayComplete50()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted51(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted52(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel53()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted54(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel55()
        {
            Owner.ExecuteCompletion();
        }
        internal void RelayCancel56()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel57()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted58(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted59(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayComplete60()
        {
            Owner.ExecuteNext();
        }

        internal void RelayComplete61()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancel62()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted63(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// Parameterless Complete methods all reduce to this single ExecuteNext call. Picking one
        /// number over another changes nothing at run time.
        /// </summary>
        internal void RelayComplete64()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted65(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted66(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted67(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted68(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancel69()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted70(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted71(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayComplete72()
        {
            Owner.ExecuteNext();
        }

        internal void RelayComplete73()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted74(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted75(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// Like the other parameterless Cancel methods, this calls ExecuteCompletion on Owner and
        /// nothing else.
        /// </summary>
        internal void RelayCancel76()
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted77(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted78(System.Exception error)
        {
            Owner.ExecuteNext();
        }
        internal void RelayCompleteFaulted79(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted80(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted81(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancelFaulted82(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCompleteFaulted83(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted84(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayCancel85()
        {
            Owner.ExecuteCompletion();
        }
        internal void RelayCancelFaulted86(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void RelayComplete87()
        {
            Owner.ExecuteNext();
        }

        internal void RelayCompleteFaulted88(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void RelayCancelFaulted89(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// Last of the CompletionRelay methods; as with the other CompleteFaulted methods, the
        /// error is not read and the owner advances.
        /// </summary>
        internal void RelayCompleteFaulted90(System.Exception error)
        {
            Owner.ExecuteNext();
        }
    }

    private sealed partial class ConvertedRelay<ConvertedT>
    {
        /// <summary>
        /// Same role as CompletionRelay.Owner: left null by the constructor and dereferenced by
        /// every method here, so it must be assigned before the first call.
        /// </summary>
        internal PageLoader Owner;
        /// <summary>
        /// The ConvertedRelay methods follow CompletionRelay's rule: Complete calls ExecuteNext and
        /// Cancel calls ExecuteCompletion. No member here reads a ConvertedT value, so every
        /// constructed generic type behaves the same way.
        /// </summary>
        internal void ConvertedRelayComplete01()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancel02()
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// The error is not read; a failure routed through this method still moves the owner on to
        /// its next step.
        /// </summary>
        internal void ConvertedRelayCompleteFaulted03(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayComplete04()
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// The error is not read; the owner goes to its completion path just as it does for a
        /// parameterless cancel.
        /// </summary>
        internal void ConvertedRelayCancelFaulted05(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCompleteFaulted06(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancelFaulted07(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancelFaulted08(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancelFaulted09(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCompleteFaulted10(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCompleteFaulted11(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancel12()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCompleteFaulted13(System.Exception error)
        {
            Owner.ExecuteNext();
        }
        internal void ConvertedRelayComplete14()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancelFaulted15(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancel16()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancelFaulted17(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCompleteFaulted18(System.Exception error)
        {
            Owner.ExecuteNext();
        }
        /// <summary>
        /// Calls ExecuteCompletion on Owner with no other work, matching ConvertedRelayCancel02.
        /// </summary>
        internal void ConvertedRelayCancel19()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayComplete20()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancelFaulted21(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancel22()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancel23()
        {
            Owner.ExecuteCompletion();
        }
        internal void ConvertedRelayCancel24()
        {
            Owner.ExecuteCompletion();
        }
        internal void ConvertedRelayCancel25()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancel26()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancel27()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayComplete28()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayComplete29()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayComplete30()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayComplete31()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancel32()
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// The error argument is accepted only to fit the failure-callback signature, and
        /// ExecuteNext runs regardless of its value, including null.
        /// </summary>
        internal void ConvertedRelayCompleteFaulted33(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCompleteFaulted34(System.Exception error)
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayComplete35()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancel36()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayComplete37()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayComplete38()
        {
            Owner.ExecuteNext();
        }
        /// <summary>
        /// ExecuteCompletion runs whatever error is passed, including null, since the argument is
        /// never read.
        /// </summary>
        internal void ConvertedRelayCancelFaulted39(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancelFaulted40(System.Exception error)
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayCancel41()
        {
            Owner.ExecuteCompletion();
        }

        internal void ConvertedRelayComplete42()
        {
            Owner.ExecuteNext();
        }

        internal void ConvertedRelayCancel43()
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// Last ConvertedRelay method; it advances the owner with ExecuteNext, like every other
        /// Complete method.
        /// </summary>
        internal void ConvertedRelayComplete44()
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// Sets nothing, so Owner stays null until the creator assigns it.
        /// </summary>
        public ConvertedRelay()
        {
        }
    }
}
