/*
 * Ties one page-load promise to its own set of callbacks for a given page index. Each
 * StartPageLoad method builds a fresh LoadCallbacks object, points its Owner back at the enclosing
 * LoadContext, stores the index, and then attaches a progress handler, an error handler and a
 * final handler to the promise before closing the chain with Done. The variants differ only in
 * which callback methods they pick. Per-load state lives in the callbacks object, so separate
 * loads never share it. Nothing here checks the promise for null or the index for range, so a null
 * promise fails at the Progress call.
 */
using System;
public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
 private sealed partial class LoadContext
 {
  internal void StartPageLoad01(IPromise2 promise, int index)
  {
   // A new callbacks object per call keeps one load's index and recorded values apart from every
   // other load, even a second load started for the same index.
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   // Owner is this LoadContext instance, the object the callbacks refer back to, not the
   // PageLoader itself.
   callbacks.Owner = this;
   // Both fields are set before the chain is built, so whichever handler runs first already finds
   // them. For index 4, every later progress, error or final call of this load sees Index 4.
   callbacks.Index = index;
   // Handlers attach in a fixed order: progress, then error, then final, then Done.
   // StartPageLoad26 differs from this load only in its error handler, FailWhenQueued.
   promise.Progress(new Action<float>(callbacks.RecordValueAndRefreshMax)).Catch(new Action<Exception>(callbacks.FailWhenReady)).Finally(new Action(callbacks.CancelWhenReadyAlt)).Done();
  }
  internal void StartPageLoad02(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Same progress and error handlers as StartPageLoad17. Only the final step differs:
   // FinishWhenScheduled here, CancelWhenIdle there.
   promise.Progress(new Action<float>(callbacks.RecordSize)).Catch(new Action<Exception>(callbacks.FailDuringWait)).Finally(new Action(callbacks.FinishWhenScheduled)).Done();
  }
  internal void StartPageLoad03(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Identical to StartPageLoad15 except for the final step, FinishWhenQueued instead of
   // FinishWhenDone.
   promise.Progress(new Action<float>(callbacks.RecordCount)).Catch(new Action<Exception>(callbacks.FailOnReady)).Finally(new Action(callbacks.FinishWhenQueued)).Done();
  }
  internal void StartPageLoad04(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // One of three variants that report progress through RecordTotal, alongside 05 and 08. Only
   // this one catches errors with FailWithCause2.
   promise.Progress(new Action<float>(callbacks.RecordTotal)).Catch(new Action<Exception>(callbacks.FailWithCause2)).Finally(new Action(callbacks.FinishIfReady)).Done();
  }
  internal void StartPageLoad05(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Shares RecordTotal with StartPageLoad04 and 08, but no other variant ends in CloseWhenReady.
   promise.Progress(new Action<float>(callbacks.RecordTotal)).Catch(new Action<Exception>(callbacks.FailIfReady)).Finally(new Action(callbacks.CloseWhenReady)).Done();
  }
  internal void StartPageLoad06(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // The only chain ending in CompleteWhenReady. Its progress handler, RecordValueAndNotifyMax, is
   // also used by 09, 16 and 21.
   promise.Progress(new Action<float>(callbacks.RecordValueAndNotifyMax)).Catch(new Action<Exception>(callbacks.FailWhenRunning)).Finally(new Action(callbacks.CompleteWhenReady)).Done();
  }
  internal void StartPageLoad07(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // The only user of RecordValueAndPushMax. FailWithCause also handles errors in StartPageLoad20.
   promise.Progress(new Action<float>(callbacks.RecordValueAndPushMax)).Catch(new Action<Exception>(callbacks.FailWithCause)).Finally(new Action(callbacks.FinishWhenRunning)).Done();
  }
  internal void StartPageLoad08(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Ends in FinishWhenDone like StartPageLoad15, and catches errors with FailAndStop like
   // StartPageLoad14.
   promise.Progress(new Action<float>(callbacks.RecordTotal)).Catch(new Action<Exception>(callbacks.FailAndStop)).Finally(new Action(callbacks.FinishWhenDone)).Done();
  }
  internal void StartPageLoad09(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Shares CancelWhenReadyOnce with StartPageLoad18, and FailDuringWait with 02 and 17.
   promise.Progress(new Action<float>(callbacks.RecordValueAndNotifyMax)).Catch(new Action<Exception>(callbacks.FailDuringWait)).Finally(new Action(callbacks.CancelWhenReadyOnce)).Done();
  }
  internal void StartPageLoad10(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // This load and StartPageLoad13 both route errors to FailIfIdle. Only this one ends with
   // FinishWhenIdle.
   promise.Progress(new Action<float>(callbacks.RecordLatency)).Catch(new Action<Exception>(callbacks.FailIfIdle)).Finally(new Action(callbacks.FinishWhenIdle)).Done();
  }
  internal void StartPageLoad11(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Uses RecordLatency, as 10 and 23 do. No other variant ends in CloseOnSignal.
   promise.Progress(new Action<float>(callbacks.RecordLatency)).Catch(new Action<Exception>(callbacks.FailSeriesIfIdle)).Finally(new Action(callbacks.CloseOnSignal)).Done();
  }
  internal void StartPageLoad12(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // The only RecordValueAndRaiseMax user. Its final step, FinishIfIdle, is shared with 14 and 22.
   promise.Progress(new Action<float>(callbacks.RecordValueAndRaiseMax)).Catch(new Action<Exception>(callbacks.FailOnSignal)).Finally(new Action(callbacks.FinishIfIdle)).Done();
  }
  internal void StartPageLoad13(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Same final step, FinishWhenPending, as StartPageLoad16, but with a different progress and
   // error pair.
   promise.Progress(new Action<float>(callbacks.RecordHeight)).Catch(new Action<Exception>(callbacks.FailIfIdle)).Finally(new Action(callbacks.FinishWhenPending)).Done();
  }
  internal void StartPageLoad14(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Reports height progress like 13 and 20, and handles errors through FailAndStop like 08.
   promise.Progress(new Action<float>(callbacks.RecordHeight)).Catch(new Action<Exception>(callbacks.FailAndStop)).Finally(new Action(callbacks.FinishIfIdle)).Done();
  }
  internal void StartPageLoad15(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Shares its error handler, FailOnReady, only with StartPageLoad03.
   promise.Progress(new Action<float>(callbacks.RecordCount)).Catch(new Action<Exception>(callbacks.FailOnReady)).Finally(new Action(callbacks.FinishWhenDone)).Done();
  }
  internal void StartPageLoad16(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Pairs FailOnSignal with FinishWhenPending. StartPageLoad12 uses the same error handler but
   // ends with FinishIfIdle.
   promise.Progress(new Action<float>(callbacks.RecordValueAndNotifyMax)).Catch(new Action<Exception>(callbacks.FailOnSignal)).Finally(new Action(callbacks.FinishWhenPending)).Done();
  }
  internal void StartPageLoad17(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // No other chain ends in CancelWhenIdle.
   promise.Progress(new Action<float>(callbacks.RecordSize)).Catch(new Action<Exception>(callbacks.FailDuringWait)).Finally(new Action(callbacks.CancelWhenIdle)).Done();
  }
  internal void StartPageLoad18(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Starts like StartPageLoad01 with RecordValueAndRefreshMax, but ends in CancelWhenReadyOnce,
   // as 09 does.
   promise.Progress(new Action<float>(callbacks.RecordValueAndRefreshMax)).Catch(new Action<Exception>(callbacks.FailIfDone)).Finally(new Action(callbacks.CancelWhenReadyOnce)).Done();
  }
  internal void StartPageLoad19(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // The sole user of RecordWidth and FailOnPending. Its final step matches StartPageLoad02.
   promise.Progress(new Action<float>(callbacks.RecordWidth)).Catch(new Action<Exception>(callbacks.FailOnPending)).Finally(new Action(callbacks.FinishWhenScheduled)).Done();
  }
  internal void StartPageLoad20(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Ends in FinishWhenWaiting, which no other variant uses.
   promise.Progress(new Action<float>(callbacks.RecordHeight)).Catch(new Action<Exception>(callbacks.FailWithCause)).Finally(new Action(callbacks.FinishWhenWaiting)).Done();
  }
  internal void StartPageLoad21(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Ends with CancelWhenReadyAlt like 01 and 26, so the three differ only in their progress or
   // error handling.
   promise.Progress(new Action<float>(callbacks.RecordValueAndNotifyMax)).Catch(new Action<Exception>(callbacks.FailWhenIdle)).Finally(new Action(callbacks.CancelWhenReadyAlt)).Done();
  }
  internal void StartPageLoad22(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Reports progress through RecordBytes, shared with StartPageLoad24. Its error and final
   // handlers match 11 and 12 respectively.
   promise.Progress(new Action<float>(callbacks.RecordBytes)).Catch(new Action<Exception>(callbacks.FailSeriesIfIdle)).Finally(new Action(callbacks.FinishIfIdle)).Done();
  }
  internal void StartPageLoad23(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Error handling matches StartPageLoad01. CompleteWhenIdle appears in no other variant.
   promise.Progress(new Action<float>(callbacks.RecordLatency)).Catch(new Action<Exception>(callbacks.FailWhenReady)).Finally(new Action(callbacks.CompleteWhenIdle)).Done();
  }
  internal void StartPageLoad24(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // FailIfDone is shared with StartPageLoad18. No other load ends with CloseWhenDone.
   promise.Progress(new Action<float>(callbacks.RecordBytes)).Catch(new Action<Exception>(callbacks.FailIfDone)).Finally(new Action(callbacks.CloseWhenDone)).Done();
  }
  internal void StartPageLoad25(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // The sole RecordValueAndSendMax user. FailWhenQueued also serves StartPageLoad26.
   promise.Progress(new Action<float>(callbacks.RecordValueAndSendMax)).Catch(new Action<Exception>(callbacks.FailWhenQueued)).Finally(new Action(callbacks.CloseWhenIdle)).Done();
  }
  internal void StartPageLoad26(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // Only the error handler separates this load from StartPageLoad01, so a change to
   // RecordValueAndRefreshMax or CancelWhenReadyAlt affects both.
   promise.Progress(new Action<float>(callbacks.RecordValueAndRefreshMax)).Catch(new Action<Exception>(callbacks.FailWhenQueued)).Finally(new Action(callbacks.CancelWhenReadyAlt)).Done();
  }
  internal void StartPageLoad27(IPromise2 promise, int index)
  {
   LoadContext.LoadCallbacks callbacks = new LoadContext.LoadCallbacks();
   callbacks.Owner = this;
   callbacks.Index = index;
   // RecordDuration, FailWhenDone and FinishWhenStarted appear only in this variant.
   promise.Progress(new Action<float>(callbacks.RecordDuration)).Catch(new Action<Exception>(callbacks.FailWhenDone)).Finally(new Action(callbacks.FinishWhenStarted)).Done();
  }
 }
}
