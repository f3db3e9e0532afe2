/*
 * Fans several promises into one combined load. Each Start method attaches a fresh LoadCallbacks
 * to one promise, tagged with that promise's slot index. Progress handlers write the reported
 * value into the shared Samples at that slot and pass the largest value across all slots to the
 * outer owner. Completion and failure handlers act only when one of the owner's state readers
 * returns zero; they then move the owner on with ExecuteNext or ExecuteCompletion, or fail it
 * through FailWith, FailWithSecondary or HandleFailure. The Start variants differ only in which
 * state reader their handlers test and which owner method those handlers call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    private sealed partial class LoadContext
    {
        /// <summary>
        /// Wires one promise to this context. Progress goes through RecordDuration, a failure
        /// through FailWithCause2 (guarded by PeekState), and completion through FinishWhenReady
        /// (guarded by the State field).
        /// </summary>
        internal void StartLoad(IPromise2 promise, int index)
        {
            // A new callbacks object per call keeps each promise's Index separate, so two promises
            // write into the same Samples slot only if they are given the same index.
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            // The chain attaches the progress handler, then the failure handler, then the
            // completion handler, and calls Done on the result.
            promise.Progress(new Action<float>(callbacks.RecordDuration)).Catch(new Action<Exception>(callbacks.FailWithCause2)).Then(new Action(callbacks.FinishWhenReady)).Done();
        }

        /// <summary>
        /// Same wiring as StartLoad, except that a failure goes to FailWithSecondary when State is
        /// zero and completion ends the load through ExecuteCompletion when PeekState is zero.
        /// </summary>
        internal void StartRetry(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordCount)).Catch(new Action<Exception>(callbacks.FailWhenRunning)).Then(new Action(callbacks.CloseWhenReady)).Done();
        }

        /// <summary>
        /// Pairs the promise with RecordValueAndNotifyMax for progress, FailWithCause2 for failure
        /// and CancelWhenReadyOnce for completion.
        /// </summary>
        internal void StartPreload(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordValueAndNotifyMax)).Catch(new Action<Exception>(callbacks.FailWithCause2)).Then(new Action(callbacks.CancelWhenReadyOnce)).Done();
        }

        /// <summary>
        /// Progress is stored via RecordHeight. Both the failure and the completion handler test
        /// ReadState, handing errors to HandleFailure and finishing with ExecuteNext.
        /// </summary>
        internal void StartFetch(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordHeight)).Catch(new Action<Exception>(callbacks.FailOnReady)).Then(new Action(callbacks.FinishWhenQueued)).Done();
        }

        /// <summary>
        /// Shares RecordHeight and FinishWhenReady with the other variants but routes errors
        /// through FailWhenReady.
        /// </summary>
        internal void StartRefresh(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordHeight)).Catch(new Action<Exception>(callbacks.FailWhenReady)).Then(new Action(callbacks.FinishWhenReady)).Done();
        }

        /// <summary>
        /// Completion here goes to CloseIfDone, so a settled promise calls ExecuteCompletion rather
        /// than ExecuteNext.
        /// </summary>
        internal void StartPrefetch(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordCount)).Catch(new Action<Exception>(callbacks.FailWhenReady)).Then(new Action(callbacks.CloseIfDone)).Done();
        }

        private sealed partial class LoadCallbacks
        {
            /// <summary>
            /// Slot in Owner.Samples that this promise's progress overwrites; it is set before the
            /// promise is chained.
            /// </summary>
            internal int Index;
            /// <summary>
            /// Context whose Samples this object writes, and whose own Owner receives the state
            /// checks, notifications and resulting calls.
            /// </summary>
            internal LoadContext Owner;

            /// <summary>
            /// Stores the value at Index, then reports the maximum over every slot, so the overall
            /// figure follows the furthest-along task. Example: with Samples {0.2, 0.7, 0.5}, a
            /// report of 0.9 at Index 0 gives {0.9, 0.7, 0.5} and NotifyValue(0.9); a later 0.3 at
            /// Index 0 still reports 0.7.
            /// </summary>
            internal void RecordLatency(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValue(System.Linq.Enumerable.Max(Owner.Samples)); }
            /// <summary>
            /// Each completion and failure handler below does nothing unless its state reader
            /// returns zero. Handlers that read the State field, call ReadState() or call
            /// PeekState() are otherwise identical in shape.
            /// </summary>
            internal void FinishIfIdle() { if (Owner.Owner.State == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FailIfIdle(System.Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.FailWithSecondary(error); } }
            internal void FinishIfReady() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FinishWhenDrained() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteNext(); } }
            internal void CloseIfDone() { if (Owner.Owner.PeekState() == 0) { Owner.Owner.ExecuteCompletion(); } }
            internal void FailIfReady(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.FailWithSecondary(error); } }
            /// <summary>
            /// Failure handlers pass the exception they receive on unchanged, whether it goes to
            /// HandleFailure, FailWith or FailWithSecondary.
            /// </summary>
            internal void FailIfDone(System.Exception error) { if (Owner.Owner.PeekState() == 0) { Owner.Owner.HandleFailure(error); } }
            internal void RecordSize(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValue(System.Linq.Enumerable.Max(Owner.Samples)); }
            internal void RecordDuration(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValue(System.Linq.Enumerable.Max(Owner.Samples)); }
            internal void FailOnPending(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.HandleFailure(error); } }
            internal void CloseOnPending() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteCompletion(); } }
            internal void FailOnDone(System.Exception error) { if (Owner.Owner.PeekState() == 0) { Owner.Owner.HandleFailure(error); } }
            internal void FinishOnPending() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteNext(); } }
            /// <summary>
            /// Handlers that call NotifyValueStep instead of NotifyValue use the same
            /// store-then-max steps; only the owner method receiving the maximum differs.
            /// </summary>
            internal void RecordBytes(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValueStep(System.Linq.Enumerable.Max(Owner.Samples)); }
            internal void CloseOnSignal() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteCompletion(); } }
            internal void FailWithCause(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.FailWith(error); } }
            internal void CloseWhenIdle() { if (Owner.Owner.State == 0) { Owner.Owner.ExecuteCompletion(); } }
            internal void CloseWhenDone() { if (Owner.Owner.PeekState() == 0) { Owner.Owner.ExecuteCompletion(); } }
            internal void FailWhenDone(System.Exception error) { if (Owner.Owner.PeekState() == 0) { Owner.Owner.FailWith(error); } }
            internal void FailOnSignal(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.HandleFailure(error); } }
            /// <summary>
            /// Progress handler for StartRetry and StartPrefetch.
            /// </summary>
            internal void RecordCount(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValue(System.Linq.Enumerable.Max(Owner.Samples)); }
            internal void FailWithError(System.Exception error) { if (Owner.Owner.PeekState() == 0) { Owner.Owner.FailWithSecondary(error); } }
            internal void FinishWhenIdle() { if (Owner.Owner.State == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FinishWhenDone() { if (Owner.Owner.PeekState() == 0) { Owner.Owner.ExecuteNext(); } }
            internal void RecordWidth(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValueStep(System.Linq.Enumerable.Max(Owner.Samples)); }
            /// <summary>
            /// Progress handler for StartFetch and StartRefresh. Because it reports the maximum of
            /// all slots, a task whose value drops does not lower the reported figure while another
            /// slot holds more.
            /// </summary>
            internal void RecordHeight(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValue(System.Linq.Enumerable.Max(Owner.Samples)); }
            internal void FailWithReason(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.HandleFailure(error); } }
            /// <summary>
            /// Completion handler for StartLoad and StartRefresh; it is guarded by the State field
            /// rather than a method call.
            /// </summary>
            internal void FinishWhenReady() { if (Owner.Owner.State == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FailWhenPending(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.FailWith(error); } }
            internal void FinishWhenPending() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteNext(); } }
            /// <summary>
            /// Failure handler for StartLoad and StartPreload. The error reaches FailWith only when
            /// PeekState is zero; otherwise it is dropped.
            /// </summary>
            internal void FailWithCause2(System.Exception error) { if (Owner.Owner.PeekState() == 0) { Owner.Owner.FailWith(error); } }
            /// <summary>
            /// Failure handler for StartFetch, guarded by ReadState.
            /// </summary>
            internal void FailOnReady(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.HandleFailure(error); } }
            internal void RecordTotal(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValueStep(System.Linq.Enumerable.Max(Owner.Samples)); }
            /// <summary>
            /// Completion handler for StartRetry; it ends the load through ExecuteCompletion when
            /// PeekState is zero.
            /// </summary>
            internal void CloseWhenReady() { if (Owner.Owner.PeekState() == 0) { Owner.Owner.ExecuteCompletion(); } }
            /// <summary>
            /// Failure handler for StartRetry; when State is not zero the exception is ignored.
            /// </summary>
            internal void FailWhenRunning(System.Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.FailWithSecondary(error); } }
            internal void FailWhenStarted(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.FailWith(error); } }
            internal void FailWhenActive(System.Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.FailWithSecondary(error); } }
            internal void RecordCapacity(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValueStep(System.Linq.Enumerable.Max(Owner.Samples)); }
            /// <summary>
            /// Completion handler for StartFetch, checking ReadState before calling ExecuteNext.
            /// </summary>
            internal void FinishWhenQueued() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FinishWhenWaiting() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FailWhenWaiting(System.Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.HandleFailure(error); } }
            internal void FinishWhenScheduled() { if (Owner.Owner.ReadState() == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FailWhenScheduled(System.Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.FailWith(error); } }
            internal void FailDuringWait(System.Exception error) { if (Owner.Owner.ReadState() == 0) { Owner.Owner.FailWith(error); } }
            internal void FinishWhenStarted() { if (Owner.Owner.State == 0) { Owner.Owner.ExecuteNext(); } }
            internal void FinishWhenRunning() { if (Owner.Owner.State == 0) { Owner.Owner.ExecuteNext(); } }
            /// <summary>
            /// Behaves the same as FailWhenScheduled: the State field must be zero before the error
            /// reaches FailWith.
            /// </summary>
            internal void FailWhenQueued(System.Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.FailWith(error); } }
        }
    }
}
