/*
 * Relays the callbacks of chained asynchronous steps to the operation that owns the chain.
 * CompletionSignaler and ContinuationState relay to a PageLoader, and
 * ResultContinuation<ConvertedT> relays to a Promise<ConvertedT>. A chain starts when a factory
 * delegate is called; the promise it returns gets its float, result and exception callbacks bound
 * to methods here, and each of those methods passes its value on to the owner. Fault-handling
 * methods first offer the exception to an optional handler. They fall back to the owner only when
 * no handler is set or the handler itself throws. Owner must be set before any method runs, since
 * no method here checks it for null.
 */
using UnityEngine;
using System;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost {
  private sealed partial class CompletionSignaler {
    /// <summary>
    /// This method and StopOwnerAfterStep both call ExecuteNext, so the owner advances the same way
    /// whichever callback slot either one is bound to.
    /// </summary>
    internal void StopOwner() {
      this.Owner.ExecuteNext();
    }

    /// <summary>
    /// Uses NotifyValueStep, while ReportProgressAfterStep below uses NotifyValue, so the two
    /// progress relays are not interchangeable.
    /// </summary>
    internal void ReportProgress(float progress) {
      this.Owner.NotifyValueStep(progress);
    }

    internal void StopOwnerAfterStep() {
      this.Owner.ExecuteNext();
    }

    internal void ReportProgressAfterStep(float progress) {
      this.Owner.NotifyValue(progress);
    }

    internal void CompleteOwner() {
      this.Owner.ExecuteCompletion();
    }

    /// <summary>
    /// Runs Continuation on the exception and completes the owner only if Continuation returns
    /// normally, so the fault counts as handled rather than being passed on.
    /// </summary>
    internal void RunFaultHandler(Exception exception) {
      try {
        this.Continuation(exception);
        this.Owner.ExecuteCompletion();
      }
      catch (Exception ex) {
        this.Owner.FailWith(ex);
      }
    }
  }

  /// <summary>
  /// Binds one step of a Promise&lt;ConvertedT&gt; chain to its owning promise. Results go to Owner
  /// through Resolve, faults through Reject, and float values
  /// through ReportProgress.
  /// </summary>
  private sealed class ResultContinuation<ConvertedT> {
    /// <summary>
    /// Invoked once by StartChain and once by each RestartChain method; if it is null, those calls
    /// throw NullReferenceException.
    /// </summary>
    internal Func<PromiseBase<ConvertedT>> ResultFactory;
    internal Promise<ConvertedT> Owner;
    /// <summary>
    /// Optional; when it is null, every HandleFault method sends the exception straight to Owner.
    /// </summary>
    internal Func<Exception, PromiseBase<ConvertedT>> FaultHandler;

    /// <summary>
    /// Calls ResultFactory, attaches ForwardProgressToOwner through Progress, then
    /// registers CompleteOwnerOnResult and ForwardFaultToOwner as the result and exception
    /// callbacks. Nothing here catches an exception thrown by ResultFactory, so it reaches the
    /// caller rather than Owner.
    /// </summary>
    internal void StartChain() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    /// <summary>
    /// Example: with FaultHandler null, an exception E goes to Owner unchanged. With a handler that
    /// returns promise P, Owner later receives P's result through CompleteOwnerWithResult, or P's
    /// fault through FailOwnerOnPause, instead of E.
    /// </summary>
    internal void HandleFaultAndContinue(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      // The try covers both the handler call and the callback registration, so a handler that
      // throws X fails Owner with X and E is discarded.
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    /// <summary>
    /// Same body as HandleFaultAndContinue, and every other HandleFaultOn method below repeats it,
    /// so a change to recovery behaviour has to be made in each copy.
    /// </summary>
    internal void HandleFaultWithChain(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    /// <summary>
    /// Like every ForwardProgressOn method, passes the value to ReportProgress unchanged,
    /// with no clamping or filtering here.
    /// </summary>
    internal void ForwardProgressToOwner(float progress) {
      this.Owner.ReportProgress(progress);
    }

    internal void ForwardProgressOnResume(float progress) {
      this.Owner.ReportProgress(progress);
    }

    /// <summary>
    /// Like every FailOwnerOn method and ForwardFaultToOwner, passes the exception unchanged to
    /// Reject.
    /// </summary>
    internal void FailOwner(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void HandleFaultOnCompletion(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void FailOwnerOnError(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void HandleFaultOnSuccess(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void HandleFaultOnNotify(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    /// <summary>
    /// Same body as StartChain. Each call asks ResultFactory for another promise and attaches a new
    /// set of callbacks, so calling it while an earlier promise is still pending leaves both
    /// promises able to report to Owner.
    /// </summary>
    internal void RestartChain() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    internal void RestartChainOnRetry() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    internal void HandleFaultOnCancel(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void FailOwnerOnCancel(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void ForwardProgressOnCancel(float progress) {
      this.Owner.ReportProgress(progress);
    }

    internal void FailOwnerOnDisposal(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void FailOwnerOnTimeout(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void FailOwnerOnAbort(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void RestartChainOnResume() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    internal void FailOwnerOnFault(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void RestartChainOnSignal() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    /// <summary>
    /// Exception callback wired by StartChain and by every RestartChain method.
    /// </summary>
    internal void ForwardFaultToOwner(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void FailOwnerOnRelease(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void FailOwnerOnShutdown(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void FailOwnerOnBreak(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void FailOwnerOnStop(Exception exception) {
      this.Owner.Reject(exception);
    }

    /// <summary>
    /// Result callback for the recovery promise returned by FaultHandler; CompleteOwnerOnResult
    /// does the same for the promise from ResultFactory.
    /// </summary>
    internal void CompleteOwnerWithResult(ConvertedT result) {
      this.Owner.Resolve(result);
    }

    internal void HandleFaultOnEnd(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void FailOwnerOnEnd(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void FailOwnerOnDrain(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void ForwardProgressOnDrain(float progress) {
      this.Owner.ReportProgress(progress);
    }

    internal void FailOwnerOnFinish(Exception exception) {
      this.Owner.Reject(exception);
    }

    /// <summary>
    /// Registered as the exception callback of every recovery promise, so a failed recovery fails
    /// Owner with the recovery's exception, not the one first handled.
    /// </summary>
    internal void FailOwnerOnPause(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void ForwardProgressOnPause(float progress) {
      this.Owner.ReportProgress(progress);
    }

    internal void FailOwnerOnQuit(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void HandleFaultOnQuit(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void HandleFaultOnRecover(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void RestartChainOnRecover() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    internal void CompleteOwnerOnResult(ConvertedT result) {
      this.Owner.Resolve(result);
    }

    internal void FailOwnerOnRetry(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void ForwardProgressOnRetry(float progress) {
      this.Owner.ReportProgress(progress);
    }

    internal void HandleFaultOnRetry(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void FailOwnerOnSkip(Exception exception) {
      this.Owner.Reject(exception);
    }

    internal void HandleFaultOnSkip(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void RestartChainOnSkip() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    internal void ForwardProgressOnSkip(float progress) {
      this.Owner.ReportProgress(progress);
    }

    internal void HandleFaultOnWait(Exception exception) {
      if ((object)this.FaultHandler == null) {
        this.Owner.Reject(exception);
        return;
      }
      try {
        this.FaultHandler(exception).Subscribe(new Action<ConvertedT>(this.CompleteOwnerWithResult), new Action<Exception>(this.FailOwnerOnPause));
      }
      catch (Exception ex) {
        this.Owner.Reject(ex);
      }
    }

    internal void RestartChainOnWait() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }

    internal void ForwardProgressOnWait(float progress) {
      this.Owner.ReportProgress(progress);
    }

    /// <summary>
    /// Same body as StartChain, like every other RestartChain method.
    /// </summary>
    internal void RestartChainOnYield() {
      this.ResultFactory().Progress(new Action<float>(this.ForwardProgressToOwner)).Subscribe(new Action<ConvertedT>(this.CompleteOwnerOnResult), new Action<Exception>(this.ForwardFaultToOwner));
    }
  }

  private sealed partial class ContinuationState {
    /// <summary>
    /// Produces the next operation; when it is null, both StartChain methods skip straight to
    /// ExecuteNext on Owner.
    /// </summary>
    internal Func<IPromise2> Factory;
    internal PageLoader Owner;
    /// <summary>
    /// Optional observer called before the owner hears of a fault; it cannot keep the owner from
    /// failing.
    /// </summary>
    internal Action<Exception> ErrorHandler;

    /// <summary>
    /// Routes to HandleFailure rather than to FailWithSecondary, which most fault relays in this
    /// class use; FaultWithHandlerOnReset takes the same route.
    /// </summary>
    internal void ForwardFaultToOwnerChain(Exception exception) {
      this.Owner.HandleFailure(exception);
    }

    /// <summary>
    /// The only progress relay in this class that calls NotifyValueStep; the others call
    /// NotifyValue.
    /// </summary>
    internal void ForwardProgressToOwner(float progress) {
      this.Owner.NotifyValueStep(progress);
    }

    internal void ForwardProgressToOwnerStep(float progress) {
      this.Owner.NotifyValue(progress);
    }

    internal void ForwardProgressToOwnerAlt(float progress) {
      this.Owner.NotifyValue(progress);
    }

    /// <summary>
    /// Example: with Factory null, no operation runs and the owner advances at once through
    /// ExecuteNext. Otherwise the returned operation gets ForwardValue15 as its float
    /// callback, FinishDirect9 as its no-argument callback and CancelDirect14 as
    /// its exception callback. An exception from Factory itself is not caught here.
    /// </summary>
    internal void StartChainWithHandlers() {
      if ((object)this.Factory != null) {
        this.Factory().Progress(new Action<float>(this.ForwardValue15)).Subscribe(new Action(this.FinishDirect9), new Action<Exception>(this.CancelDirect14));
      }
      else {
        this.Owner.ExecuteNext();
      }
    }

    internal void ForwardFaultToOwnerOnFail(Exception exception) {
      this.Owner.FailWithSecondary(exception);
    }

    /// <summary>
    /// CompleteOwnerOnStart, CompleteOwnerOnStep, CompleteOwnerOnFinish and CompleteOwnerOnReset
    /// all call ExecuteCompletion, whereas ResetOwner calls ExecuteNext.
    /// </summary>
    internal void CompleteOwnerOnStart() {
      this.Owner.ExecuteCompletion();
    }

    internal void ForwardProgressToOwnerOnStart(float progress) {
      this.Owner.NotifyValue(progress);
    }

    internal void CompleteOwnerOnStep() {
      this.Owner.ExecuteCompletion();
    }

    internal void ForwardFaultToOwnerOnStep(Exception exception) {
      this.Owner.FailWithSecondary(exception);
    }

    /// <summary>
    /// ErrorHandler sees the exception first and the owner still fails afterwards. If ErrorHandler
    /// throws, FailWithSecondary is never reached and that exception leaves this method.
    /// </summary>
    internal void FaultWithHandlerThenOwner(Exception exception) {
      if ((object)this.ErrorHandler != null) {
        this.ErrorHandler(exception);
      }
      this.Owner.FailWithSecondary(exception);
    }

    internal void CompleteOwnerOnFinish() {
      this.Owner.ExecuteCompletion();
    }

    internal void ForwardProgressOnFinish(float progress) {
      this.Owner.NotifyValue(progress);
    }

    internal void FaultWithHandlerOnFinish(Exception exception) {
      if ((object)this.ErrorHandler != null) {
        this.ErrorHandler(exception);
      }
      this.Owner.FailWithSecondary(exception);
    }

    internal void ResetOwner() {
      this.Owner.ExecuteNext();
    }

    internal void CompleteOwnerOnReset() {
      this.Owner.ExecuteCompletion();
    }

    /// <summary>
    /// Same order as FaultWithHandlerThenOwner, but ends in HandleFailure instead of
    /// FailWithSecondary.
    /// </summary>
    internal void FaultWithHandlerOnReset(Exception exception) {
      if ((object)this.ErrorHandler != null) {
        this.ErrorHandler(exception);
      }
      this.Owner.HandleFailure(exception);
    }

    internal void ForwardFaultToOwnerOnReset(Exception exception) {
      this.Owner.FailWithSecondary(exception);
    }

    /// <summary>
    /// The only relay in this class that calls FailWith.
    /// </summary>
    internal void ForwardFaultToOwnerOnRelease(Exception exception) {
      this.Owner.FailWith(exception);
    }

    /// <summary>
    /// Same null-Factory fallback as StartChainWithHandlers, but binds ForwardValue16,
    /// FinishDirect12 and CancelDirect10 as the float, no-argument and exception
    /// callbacks.
    /// </summary>
    internal void StartChainWithFloatHandler() {
      if ((object)this.Factory != null) {
        this.Factory().Progress(new Action<float>(this.ForwardValue16)).Subscribe(new Action(this.FinishDirect12), new Action<Exception>(this.CancelDirect10));
      }
      else {
        this.Owner.ExecuteNext();
      }
    }
  }
}
