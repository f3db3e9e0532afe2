/*
 * Routes callbacks from chained loading operations back to an owning PageLoader. Each ChainStart
 * method calls Factory to get a further operation, gives it a float callback through
 * Progress, then gives the result a no-argument callback and an Exception callback
 * through Subscribe. When Factory is null, it advances Owner at once instead. The
 * other methods are those callbacks: floats go to Owner.NotifyValueStep or Owner.NotifyValue,
 * success goes to Owner.ExecuteNext or Owner.ExecuteCompletion, and failures go to
 * Owner.HandleFailure, Owner.FailWith or Owner.FailWithSecondary. The Handled variants call
 * ErrorHandler before the owner; the Direct variants skip it.
 */
using System;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    private sealed partial class ContinuationState
    {
        /// <summary>
        /// Passed by method group as a float callback. Each value goes unchanged to
        /// Owner.NotifyValueStep, the same target as the other ForwardProgress methods.
        /// </summary>
        internal void ForwardProgress1(float value)
        {
            Owner.NotifyValueStep(value);
        }

        /// <summary>
        /// Float callback that sends each value to Owner.NotifyValue rather than NotifyValueStep,
        /// so the ForwardValue and ForwardProgress families reach different owner methods.
        /// </summary>
        internal void ForwardValue1(float value)
        {
            Owner.NotifyValue(value);
        }

        internal void ForwardProgress2(float value)
        {
            Owner.NotifyValueStep(value);
        }

        /// <summary>
        /// No-argument success callback that moves Owner on with ExecuteNext; the StartDirect
        /// methods use ExecuteCompletion instead.
        /// </summary>
        internal void FinishDirect1()
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// Failure callback that hands the exception to Owner.HandleFailure without consulting
        /// ErrorHandler. ChainStart1 and ChainStart5 register FailDirect2, which behaves the same
        /// way.
        /// </summary>
        internal void FailDirect1(Exception exception)
        {
            Owner.HandleFailure(exception);
        }

        /// <summary>
        /// Direct failure route to Owner.FailWithSecondary, used by ChainStart11 as its Exception
        /// callback.
        /// </summary>
        internal void RejectDirect1(Exception exception)
        {
            Owner.FailWithSecondary(exception);
        }

        /// <summary>
        /// Cancel route with the handler first: ErrorHandler, when set, sees the exception, and
        /// then the same exception object goes to Owner.FailWith.
        /// </summary>
        internal void CancelHandled1(Exception exception)
        {
            // With no ErrorHandler assigned, the exception still reaches the owner. If the handler
            // throws, the owner call below is never reached, because nothing here catches the
            // exception.
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            // Runs after the handler has returned, so anything the handler does happens before the
            // owner reacts to the failure.
            Owner.FailWith(exception);
        }

        internal void RejectHandled1(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        internal void FailHandled1(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.HandleFailure(exception);
        }

        /// <summary>
        /// Same as CancelHandled1 but without ErrorHandler; the exception goes straight to
        /// Owner.FailWith.
        /// </summary>
        internal void CancelDirect1(Exception exception)
        {
            Owner.FailWith(exception);
        }

        internal void RejectHandled2(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        internal void CancelDirect2(Exception exception)
        {
            Owner.FailWith(exception);
        }

        internal void ForwardValue2(float value)
        {
            Owner.NotifyValue(value);
        }

        internal void StartDirect1()
        {
            Owner.ExecuteCompletion();
        }

        internal void ForwardProgress3(float value)
        {
            Owner.NotifyValueStep(value);
        }

        /// <summary>
        /// Starts the next operation in the chain. Progress from it goes to
        /// ForwardProgressToOwnerStep, success to FinishDirect9 and failure to
        /// FailDirect2, so this step's failures skip ErrorHandler.
        /// </summary>
        internal void ChainStart1()
        {
            // Factory is optional. A null Factory means there is nothing to wait for, so this step
            // finishes at once.
            if (Factory != null)
            {
                // The order is fixed by the calls: Progress takes the float
                // callback and returns the object on which Subscribe registers the
                // success and Exception callbacks. Factory is called once per ChainStart call.
                Factory().Progress(ForwardProgressToOwnerStep).Subscribe(FinishDirect9, FailDirect2);
            }
            else
            {
                // With no Factory this step goes to ExecuteNext. ChainStart3 and several others
                // fall back to ExecuteCompletion instead, so each ChainStart decides which owner
                // step a missing Factory leads to.
                Owner.ExecuteNext();
            }
        }

        /// <summary>
        /// Same pattern as ChainStart1, with ForwardValue9 for floats, FinishDirect4
        /// (ExecuteNext) for success and FailDirect4 (HandleFailure) for failure.
        /// </summary>
        internal void ChainStart2()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue9).Subscribe(FinishDirect4, FailDirect4);
            }
            else
            {
                Owner.ExecuteNext();
            }
        }

        /// <summary>
        /// Example of how callbacks and fallback can differ: a Factory-built operation that
        /// succeeds ends in ExecuteNext through FinishDirect8, but a null Factory ends in
        /// ExecuteCompletion.
        /// </summary>
        internal void ChainStart3()
        {
            if (Factory != null)
            {
                // A failure here reaches Owner.FailWith through CancelDirect6 without
                // ErrorHandler; progress goes through ForwardProgress2 to NotifyValueStep.
                Factory().Progress(ForwardProgress2).Subscribe(FinishDirect8, CancelDirect6);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        internal void CancelDirect3(Exception exception)
        {
            Owner.FailWith(exception);
        }

        /// <summary>
        /// Success is routed to StartDirect6, which calls ExecuteCompletion, while a null Factory
        /// calls ExecuteNext.
        /// </summary>
        internal void ChainStart4()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue10).Subscribe(StartDirect6, CancelDirect7);
            }
            else
            {
                Owner.ExecuteNext();
            }
        }

        internal void FinishDirect2()
        {
            Owner.ExecuteNext();
        }

        internal void RejectDirect2(Exception exception)
        {
            Owner.FailWithSecondary(exception);
        }

        internal void ForwardValue3(float value)
        {
            Owner.NotifyValue(value);
        }

        internal void StartDirect2()
        {
            Owner.ExecuteCompletion();
        }

        internal void FailHandled2(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.HandleFailure(exception);
        }

        internal void ForwardValue4(float value)
        {
            Owner.NotifyValue(value);
        }

        internal void FailDirect2(Exception exception)
        {
            Owner.HandleFailure(exception);
        }

        /// <summary>
        /// Shares ForwardProgressToOwnerStep with ChainStart1 and ChainStart10 but registers its
        /// own success and failure callbacks, and falls back to ExecuteCompletion.
        /// </summary>
        internal void ChainStart5()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardProgressToOwnerStep).Subscribe(FinishDirect10, CancelDirect8);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        /// <summary>
        /// Despite the Reject name, this routes to Owner.HandleFailure like the FailDirect methods,
        /// not to FailWithSecondary; RejectDirect6 does the same.
        /// </summary>
        internal void RejectDirect3(Exception exception)
        {
            Owner.HandleFailure(exception);
        }

        internal void ForwardProgress4(float value)
        {
            Owner.NotifyValueStep(value);
        }

        /// <summary>
        /// Progress through ForwardProgress5, success through CompleteOwnerOnStart, failure through
        /// CancelDirect4 to Owner.FailWith.
        /// </summary>
        internal void ChainStart9()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardProgress5).Subscribe(CompleteOwnerOnStart, CancelDirect4);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        internal void CancelDirect4(Exception exception)
        {
            Owner.FailWith(exception);
        }

        internal void FinishDirect5()
        {
            Owner.ExecuteNext();
        }

        internal void RejectHandled6(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        /// <summary>
        /// Registers CompleteOwnerOnFinish and ForwardFaultToOwnerOnRelease as completion and
        /// failure callbacks; without a Factory it completes the owner directly.
        /// </summary>
        internal void ChainStart10()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardProgressToOwnerStep).Subscribe(CompleteOwnerOnFinish, ForwardFaultToOwnerOnRelease);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        internal void StartDirect3()
        {
            Owner.ExecuteCompletion();
        }

        internal void CancelDirect5(Exception exception)
        {
            Owner.FailWith(exception);
        }

        internal void CancelHandled3(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWith(exception);
        }

        internal void ChainStart11()
        {
            if (Factory != null)
            {
                // RejectDirect1 receives failures, so an error from this operation reaches
                // FailWithSecondary without ErrorHandler; success goes to ResetOwner.
                Factory().Progress(ForwardValue11).Subscribe(ResetOwner, RejectDirect1);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        internal void FailHandled4(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.HandleFailure(exception);
        }

        internal void FinishDirect6()
        {
            Owner.ExecuteNext();
        }

        internal void FailDirect3(Exception exception)
        {
            Owner.HandleFailure(exception);
        }

        internal void ForwardProgress6(float value)
        {
            Owner.NotifyValueStep(value);
        }

        internal void RejectHandled7(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        internal void FailHandled5(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.HandleFailure(exception);
        }

        internal void ForwardValue7(float value)
        {
            Owner.NotifyValue(value);
        }

        internal void CancelHandled4(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWith(exception);
        }

        internal void ForwardProgress7(float value)
        {
            Owner.NotifyValueStep(value);
        }

        /// <summary>
        /// Success goes through StartDirect4 to ExecuteCompletion, which matches the null-Factory
        /// fallback, so both paths end the same way.
        /// </summary>
        internal void ChainStart12()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue12).Subscribe(StartDirect4, CancelDirect9);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        internal void RejectHandled8(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        internal void ForwardProgress8(float value)
        {
            Owner.NotifyValueStep(value);
        }

        /// <summary>
        /// Float values from this operation go to NotifyValue through ForwardValue5, not to
        /// NotifyValueStep; success goes to ExecuteNext through FinishDirect3.
        /// </summary>
        internal void ChainStart13()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue5).Subscribe(FinishDirect3, CancelDirect10);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        internal void StartDirect4()
        {
            Owner.ExecuteCompletion();
        }

        /// <summary>
        /// Reuses CancelDirect7 as the failure callback, as ChainStart4 and ChainStart16
        /// do, so these three steps report failures the same way.
        /// </summary>
        internal void ChainStart14()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue13).Subscribe(StartDirect1, CancelDirect7);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        /// <summary>
        /// Like ChainStart1 in success callback and fallback, but values go to NotifyValue and
        /// failures to CancelDirect11.
        /// </summary>
        internal void ChainStart15()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue5).Subscribe(FinishDirect9, CancelDirect11);
            }
            else
            {
                Owner.ExecuteNext();
            }
        }

        internal void FinishDirect7()
        {
            Owner.ExecuteNext();
        }

        internal void FinishDirect8()
        {
            Owner.ExecuteNext();
        }

        internal void FailHandled6(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.HandleFailure(exception);
        }

        internal void FailDirect4(Exception exception)
        {
            Owner.HandleFailure(exception);
        }

        internal void StartDirect5()
        {
            Owner.ExecuteCompletion();
        }

        internal void CancelDirect6(Exception exception)
        {
            Owner.FailWith(exception);
        }

        internal void ForwardValue8(float value)
        {
            Owner.NotifyValue(value);
        }

        /// <summary>
        /// Success goes to ExecuteCompletion through StartDirect4, yet a null Factory goes to
        /// ExecuteNext, so whether this step ends in completion or in the next step depends on
        /// whether Factory is set.
        /// </summary>
        internal void ChainStart16()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue5).Subscribe(StartDirect4, CancelDirect7);
            }
            else
            {
                Owner.ExecuteNext();
            }
        }

        internal void StartDirect6()
        {
            Owner.ExecuteCompletion();
        }

        internal void RejectDirect7(Exception exception)
        {
            Owner.FailWithSecondary(exception);
        }

        /// <summary>
        /// Every callback here is a separate odd-named member; only the fallback to
        /// ExecuteCompletion can be read from this method.
        /// </summary>
        internal void ChainStart17()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue14).Subscribe(FinishDirect11, CancelDirect12);
            }
            else
            {
                Owner.ExecuteCompletion();
            }
        }

        internal void StartDirect7()
        {
            Owner.ExecuteCompletion();
        }

        internal void ForwardValue5(float value)
        {
            Owner.NotifyValue(value);
        }

        internal void RejectHandled3(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        internal void RejectHandled4(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        internal void ForwardProgress5(float value)
        {
            Owner.NotifyValueStep(value);
        }

        internal void FailHandled3(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.HandleFailure(exception);
        }

        internal void CancelHandled2(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWith(exception);
        }

        internal void FinishDirect3()
        {
            Owner.ExecuteNext();
        }

        internal void RejectDirect4(Exception exception)
        {
            Owner.FailWithSecondary(exception);
        }

        internal void ForwardValue6(float value)
        {
            Owner.NotifyValue(value);
        }

        /// <summary>
        /// Failures go through RejectDirect7 to Owner.FailWithSecondary, unlike ChainStart2, which
        /// shares its float callback but reports failures through HandleFailure.
        /// </summary>
        internal void ChainStart6()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue9).Subscribe(FinishDirect9, RejectDirect7);
            }
            else
            {
                Owner.ExecuteNext();
            }
        }

        internal void RejectDirect5(Exception exception)
        {
            Owner.FailWithSecondary(exception);
        }

        internal void RejectHandled5(Exception exception)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(exception);
            }
            Owner.FailWithSecondary(exception);
        }

        internal void FinishDirect4()
        {
            Owner.ExecuteNext();
        }

        /// <summary>
        /// Traced: with Factory set, a successful operation calls StartDirect3 and then
        /// ExecuteCompletion, and a failed one calls RejectDirect2 and then FailWithSecondary. With
        /// Factory null, only ExecuteNext runs.
        /// </summary>
        internal void ChainStart7()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardProgress5).Subscribe(StartDirect3, RejectDirect2);
            }
            else
            {
                Owner.ExecuteNext();
            }
        }

        /// <summary>
        /// Values go to NotifyValue, success goes through FinishDirect1 to ExecuteNext, and
        /// failures go to CancelDirect13.
        /// </summary>
        internal void ChainStart8()
        {
            if (Factory != null)
            {
                Factory().Progress(ForwardValue5).Subscribe(FinishDirect1, CancelDirect13);
            }
            else
            {
                Owner.ExecuteNext();
            }
        }

        /// <summary>
        /// Another Reject-named callback whose exception goes to HandleFailure; the callback passed
        /// at registration, not the name, decides which owner method runs.
        /// </summary>
        internal void RejectDirect6(Exception exception)
        {
            Owner.HandleFailure(exception);
        }
    }
}
