/*
 * Nested helper classes of the generic Promise route failures and progress values onward through
 * small methods that each take one argument, either a continuation-argument object or a plain
 * value. FaultRelay and ProgressRelay pass two members of their argument, plus a third value, to a
 * generic InvokeHandler call. FaultRelay makes that call on Owner with
 * Exception as the type argument, and ProgressRelay makes it on its owning promise with float.
 * CallbackRunner holds a PageLoader and an error callback. Its handlers run the callback, then
 * notify the loader, and send any exception raised along the way to a loader method instead of
 * letting it escape.
 */
using System;

public partial class Promise<PromisedT> : PromiseBase<PromisedT>, IPromise<PromisedT>, IChainable, IBridgeHost {
    private sealed partial class FaultRelay {
        /// <summary>
        /// Passes args.Callback and args.Owner through unchanged,
        /// with Error as the third argument. Nothing on the relay is changed, so
        /// calling it twice with the same args passes the same three values twice.
        /// </summary>
        internal void RelayError1(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        /// <summary>
        /// The body matches RelayError1 exactly, and the numbered variants differ only in name. An
        /// edit meant for all of them has to be repeated in each of the ten.
        /// </summary>
        internal void RelayError2(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        internal void RelayError3(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        internal void RelayError4(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        /// <summary>
        /// Same call as the other RelayError methods, with Exception fixed as the type argument.
        /// </summary>
        internal void RelayError5(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        internal void RelayError6(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        internal void RelayError7(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        internal void RelayError8(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        internal void RelayError9(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
        /// <summary>
        /// Last of the ten identical variants.
        /// </summary>
        internal void RelayError10(ContinuationArgs args) {
            Owner.InvokeHandler<System.Exception>(args.Callback, args.Owner, Error);
        }
    }
    /// <summary>
    /// Each RelayProgress method reads Progress when it runs, not when the relay was set up.
    /// Changing Progress between two calls therefore changes the value the next call passes on.
    /// </summary>
    private sealed class ProgressRelay {
        /// <summary>
        /// Sent as the third argument on every relay call. If it is never assigned it stays at the
        /// float default of 0.
        /// </summary>
        internal float Progress;
        /// <summary>
        /// Must be assigned before any RelayProgress method runs. Nothing here checks it, so a null
        /// Owner makes every relay call throw NullReferenceException.
        /// </summary>
        internal Promise<PromisedT> Owner;
        /// <summary>
        /// The call goes to the Owner instance, so the promise that receives the value is whichever
        /// one Owner names at call time. Example: with Progress at 0.5f, this passes
        /// args.Callback, args.Owner and 0.5f.
        /// </summary>
        internal void RelayProgress1(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress2(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress3(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress4(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        /// <summary>
        /// Same body as RelayProgress1, and the same applies to all sixteen variants.
        /// </summary>
        internal void RelayProgress5(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress6(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress7(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress8(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress9(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress10(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress11(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress12(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress13(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress14(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress15(ValueContinuationArgs args) {
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
        internal void RelayProgress16(ValueContinuationArgs args) {
            // Last of the sixteen identical relays. An edit meant for all of them must be repeated
            // in each.
            Owner.InvokeHandler<float>(args.Callback, args.Owner, Progress);
        }
    }
    private sealed partial class CallbackRunner {
        /// <summary>
        /// Every handler and forwarder reports to this loader. It is also used inside the catch
        /// blocks, so a null Owner there throws out of the handler instead of being reported.
        /// </summary>
        internal PageLoader Owner;
        /// <summary>
        /// Invoked first in every HandleError method. If it is null, Invoke throws
        /// NullReferenceException inside the try, and that exception reaches the loader's failure
        /// method just as one thrown by the callback would.
        /// </summary>
        internal System.Action<System.Exception> ErrorHandler;
        /// <summary>
        /// The callback runs first, then ResolveHandled, and the follow-up runs only if
        /// the callback returns normally. Example: if the callback throws
        /// InvalidOperationException, ResolveHandled is skipped and
        /// RejectHandlerError receives that exception.
        /// </summary>
        internal void HandleError1(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                // This call is inside the try as well. An exception it raises is caught and handed
                // to RejectHandlerError, so the loader can be told of a failure even after
                // the callback succeeded.
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                // Only the caught exception is passed here, not the error that HandleError1 was
                // given.
                Owner.RejectHandlerError(ex);
            }
        }
        /// <summary>
        /// Passes the value unchanged with no range check, so any float, including negatives or
        /// NaN, reaches ReportProgress as given.
        /// </summary>
        internal void ForwardProgress1(float progress) {
            Owner.ReportProgress(progress);
        }
        internal void ForwardProgress2(float progress) {
            Owner.ReportProgress(progress);
        }
        /// <summary>
        /// Keeps HandleError1's order but pairs the other follow-up, Resolve, with
        /// Reject as the failure target.
        /// </summary>
        internal void HandleError2(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        /// <summary>
        /// Same target as ForwardProgress1 and ForwardProgress2.
        /// </summary>
        internal void ForwardProgress3(float progress) {
            Owner.ReportProgress(progress);
        }
        /// <summary>
        /// Same follow-up as HandleError1 but sends failures to FailHandlerError. The
        /// handlers differ only in which follow-up and which failure method they pair, so choose by
        /// that pair, not by number.
        /// </summary>
        internal void HandleError3(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        internal void HandleError4(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        /// <summary>
        /// Sends to ReportForwardedProgress, the second of the two progress targets the forwarders
        /// split between.
        /// </summary>
        internal void ForwardProgress4(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        /// <summary>
        /// Same pairing as HandleError2 and HandleError4.
        /// </summary>
        internal void HandleError5(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        /// <summary>
        /// Pairs ResolveHandled with Reject, a combination not used by
        /// the first five handlers.
        /// </summary>
        internal void HandleError6(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        internal void ForwardProgress5(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        /// <summary>
        /// Same pairing as HandleError3.
        /// </summary>
        internal void HandleError7(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        internal void HandleError8(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        internal void ForwardProgress6(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        internal void ForwardProgress7(float progress) {
            Owner.ReportProgress(progress);
        }
        /// <summary>
        /// Pairs Resolve with RejectHandlerError as the failure target.
        /// </summary>
        internal void HandleError9(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.RejectHandlerError(ex);
            }
        }
        internal void ForwardProgress8(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        internal void ForwardProgress9(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        /// <summary>
        /// Pairs Resolve with FailHandlerError. All six follow-up and
        /// failure combinations appear among the handlers.
        /// </summary>
        internal void HandleError10(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        /// <summary>
        /// ForwardProgress10 through 12 all go to ReportProgress.
        /// </summary>
        internal void ForwardProgress10(float progress) {
            Owner.ReportProgress(progress);
        }
        internal void ForwardProgress11(float progress) {
            Owner.ReportProgress(progress);
        }
        internal void ForwardProgress12(float progress) {
            Owner.ReportProgress(progress);
        }
        internal void HandleError11(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        /// <summary>
        /// ForwardProgress13 and 14 both go to ReportForwardedProgress.
        /// </summary>
        internal void ForwardProgress13(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        internal void ForwardProgress14(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        internal void ForwardProgress15(float progress) {
            Owner.ReportProgress(progress);
        }
        internal void HandleError12(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        internal void HandleError13(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        internal void HandleError14(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.RejectHandlerError(ex);
            }
        }
        internal void ForwardProgress16(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        /// <summary>
        /// If the callback succeeds but ResolveHandled throws, Reject
        /// still receives that exception, since both calls share the try.
        /// </summary>
        internal void HandleError15(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        internal void HandleError16(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        internal void HandleError17(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        internal void ForwardProgress17(float progress) {
            Owner.ReportProgress(progress);
        }
        internal void ForwardProgress18(float progress) {
            Owner.ReportProgress(progress);
        }
        /// <summary>
        /// Same pairing as HandleError1.
        /// </summary>
        internal void HandleError18(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.RejectHandlerError(ex);
            }
        }
        internal void HandleError19(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        /// <summary>
        /// Goes to ReportForwardedProgress, unlike ForwardProgress17 and 18.
        /// </summary>
        internal void ForwardProgress19(float progress) {
            Owner.ReportForwardedProgress(progress);
        }
        internal void HandleError20(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        internal void HandleError21(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.RejectHandlerError(ex);
            }
        }
        internal void HandleError22(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.FailHandlerError(ex);
            }
        }
        internal void HandleError23(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.Resolve();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
        /// <summary>
        /// Same pairing as HandleError6. If the callback throws, the loader gets only
        /// Reject, and no follow-up call is made.
        /// </summary>
        internal void HandleError24(System.Exception error) {
            try {
                ErrorHandler.Invoke(error);
                Owner.ResolveHandled();
            }
            catch(System.Exception ex) {
                Owner.Reject(ex);
            }
        }
    }
}
