/*
 * Builds combined promises and wires per-operation callbacks for PageLoader.
 * SequenceSourceResolver takes the sequence produced by SourceFactory and turns it into
 * one promise through PageLoader.All or PageLoader.Race. ConvertedSource does the same for typed
 * promises through Promise<ConvertedT>.All. CallbackBinder handles one promise and its index per
 * call. It attaches a progress handler, a completion handler and a failure handler, all bound to a
 * fresh LoadState that carries the index and a reference back to the binder. Through that
 * reference, every LoadState the binder creates can reach the binder's Samples, Remaining and
 * Owner fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost {
    private sealed partial class SequenceSourceResolver {
        /// <summary>
        /// Invokes SourceFactory anew on every call, so each resolve combines a freshly
        /// produced sequence rather than a cached one. PageLoader.All decides how the members are
        /// merged into the returned promise.
        /// </summary>
        internal IPromise2 ResolveAll01() {
            return PageLoader.All(SourceFactory.Invoke());
        }
        /// <summary>
        /// Uses the same source as ResolveAll01 but combines it with PageLoader.Race instead of
        /// All.
        /// </summary>
        internal IPromise2 ResolveRace01() {
            return PageLoader.Race(SourceFactory.Invoke());
        }
        /// <summary>
        /// Has exactly the same body as ResolveRace01, so both return a race over a newly invoked
        /// sequence.
        /// </summary>
        internal IPromise2 ResolveRace02() {
            return PageLoader.Race(SourceFactory.Invoke());
        }
        /// <summary>
        /// ResolveAll02, ResolveAll03 and ResolveAll04 repeat ResolveAll01's body exactly. Each
        /// call still triggers its own Invoke, so any work done while producing the sequence
        /// happens once per call.
        /// </summary>
        internal IPromise2 ResolveAll02() {
            return PageLoader.All(SourceFactory.Invoke());
        }
        internal IPromise2 ResolveAll03() {
            return PageLoader.All(SourceFactory.Invoke());
        }
        internal IPromise2 ResolveAll04() {
            return PageLoader.All(SourceFactory.Invoke());
        }
    }
    /// <summary>
    /// Holds a factory of typed promises and merges whatever the factory yields into one promise of
    /// an enumerable of their values.
    /// </summary>
    private sealed class ConvertedSource<ConvertedT> {
        /// <summary>
        /// Must be assigned before GetConvertedValues runs. If the field is null, calling Invoke on
        /// it throws a NullReferenceException.
        /// </summary>
        internal System.Func<System.Collections.Generic.IEnumerable<PromiseBase<ConvertedT>>> SourceFactory;
        /// <summary>
        /// Calls the factory every time, so two calls can combine different sets of promises if the
        /// factory's output changes between them.
        /// </summary>
        internal PromiseBase<System.Collections.Generic.IEnumerable<ConvertedT>> GetConvertedValues() {
            return Promise<ConvertedT>.All(SourceFactory.Invoke());
        }
    }
    private sealed partial class CallbackBinder {
        /// <summary>
        /// Every LoadState this binder creates stores the binder as its Owner, so its handlers can
        /// reach this array.
        /// </summary>
        internal float[] Samples;
        /// <summary>
        /// This is the PageLoader the binder belongs to. A LoadState reaches it only through the
        /// binder, because LoadState.Owner is set to the binder itself and not to this PageLoader.
        /// </summary>
        internal PageLoader Owner;
        internal int Remaining;
        /// <summary>
        /// Allocates a separate LoadState for each call so the index is captured per promise. With
        /// one shared state, a later subscription would overwrite the SampleIndex that earlier
        /// handlers read. The index is stored as given, with no range check here.
        /// </summary>
        internal void SubscribeChannel01(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Progress is chained first, then completion, then failure, and Done ends the chain.
            // All three handlers are methods of the same state object, so they see the same
            // SampleIndex and Owner.
            promise.Progress(new System.Action<float>(state.StoreSampleReady)).Then(new System.Action(state.AdvanceSessionCompleteVariant01)).Catch(new System.Action<System.Exception>(state.FailSecond)).Done();
        }
        internal void SubscribeChannel02(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Every handler here differs from channel 01. The failure handler,
            // ReportErrorVariant05, is also used by channel 11.
            promise.Progress(new System.Action<float>(state.RecordEighth)).Then(new System.Action(state.CompleteWithPartial)).Catch(new System.Action<System.Exception>(state.ReportErrorVariant05)).Done();
        }
        internal void SubscribeChannel03(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.AcceptSampleReportAverageVariant03)).Then(new System.Action(state.EmitFinalZeroCount)).Catch(new System.Action<System.Exception>(state.FailThird)).Done();
        }
        internal void SubscribeChannel04(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Uses the same completion handler as channel 01, AdvanceSessionCompleteVariant01, but
            // pairs it with its own progress and failure handlers.
            promise.Progress(new System.Action<float>(state.StoreSampleArmedPending)).Then(new System.Action(state.AdvanceSessionCompleteVariant01)).Catch(new System.Action<System.Exception>(state.FailEighth)).Done();
        }
        internal void SubscribeChannel05(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Channel 07 also completes with EmitFinal225, so channels 05 and 07 finish the same
            // way and differ only in progress and failure handling.
            promise.Progress(new System.Action<float>(state.StoreSmoothedOnlineQueued)).Then(new System.Action(state.EmitFinal225)).Catch(new System.Action<System.Exception>(state.HandleFailureOnline)).Done();
        }
        internal void SubscribeChannel06(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.StoreSampleOnlineLatched)).Then(new System.Action(state.CompleteWith1364)).Catch(new System.Action<System.Exception>(state.HandleErrorArmed)).Done();
        }
        internal void SubscribeChannel07(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Shares EmitFinal225 with channel 05. The progress handler here is StoreSmoothedReady
            // rather than StoreSmoothedOnlineQueued.
            promise.Progress(new System.Action<float>(state.StoreSmoothedReady)).Then(new System.Action(state.EmitFinal225)).Catch(new System.Action<System.Exception>(state.ReportErrorVariant10)).Done();
        }
        internal void SubscribeChannel08(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // This is the only channel whose failure goes to ForwardErrorIfClosed. Any difference
            // in error reporting between channels comes from the choice of handler, because the
            // subscription steps are identical.
            promise.Progress(new System.Action<float>(state.AcceptSampleReportAverageVariant06)).Then(new System.Action(state.AdvanceSessionFinishVariant09)).Catch(new System.Action<System.Exception>(state.ForwardErrorIfClosed)).Done();
        }
        internal void SubscribeChannel09(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.StoreSampleArmedBuffered)).Then(new System.Action(state.CompleteWith33)).Catch(new System.Action<System.Exception>(state.HandleErrorStandby)).Done();
        }
        internal void SubscribeChannel10(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.AcceptSampleReportAverageVariant04)).Then(new System.Action(state.EmitFinal1717)).Catch(new System.Action<System.Exception>(state.HandleCautionArmed)).Done();
        }
        internal void SubscribeChannel11(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Reuses channel 02's failure handler, ReportErrorVariant05, but has a different
            // progress handler and completion step.
            promise.Progress(new System.Action<float>(state.StoreAndAverageRelay)).Then(new System.Action(state.PrepareCycleArmedLate)).Catch(new System.Action<System.Exception>(state.ReportErrorVariant05)).Done();
        }
        internal void SubscribeChannel12(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.RecordSeventh)).Then(new System.Action(state.EmitFinal493)).Catch(new System.Action<System.Exception>(state.HandleCautionOnline)).Done();
        }
        internal void SubscribeChannel13(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Its failure handler, ForwardErrorOnce, is shared with channel 15, so a failure on
            // either promise goes through the same method on its own LoadState.
            promise.Progress(new System.Action<float>(state.StoreSmoothedOnline)).Then(new System.Action(state.CompleteWith698)).Catch(new System.Action<System.Exception>(state.ForwardErrorOnce)).Done();
        }
        internal void SubscribeChannel14(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.StoreSampleArmedLatched)).Then(new System.Action(state.AdvanceSessionFinishVariant05)).Catch(new System.Action<System.Exception>(state.ReportErrorVariant08)).Done();
        }
        internal void SubscribeChannel15(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // StoreSampleArmed also handles progress for channel 20, and ForwardErrorOnce also
            // handles failures for channel 13. Only the completion handler, CompleteCycleStandby,
            // is unique to this channel.
            promise.Progress(new System.Action<float>(state.StoreSampleArmed)).Then(new System.Action(state.CompleteCycleStandby)).Catch(new System.Action<System.Exception>(state.ForwardErrorOnce)).Done();
        }
        internal void SubscribeChannel16(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.StoreSmoothedArmed)).Then(new System.Action(state.CompleteCycleStandbyLate)).Catch(new System.Action<System.Exception>(state.FailSeventh)).Done();
        }
        internal void SubscribeChannel17(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // StoreSmoothedArmedLoop also receives progress for channel 24. Because each channel
            // has its own LoadState, the two promises' samples are kept apart by their
            // SampleIndex.
            promise.Progress(new System.Action<float>(state.StoreSmoothedArmedLoop)).Then(new System.Action(state.AdvanceSessionFinishVariant08)).Catch(new System.Action<System.Exception>(state.HandleErrorReady)).Done();
        }
        internal void SubscribeChannel18(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.StoreSmoothedStandby)).Then(new System.Action(state.AdvanceSessionCompleteVariant02)).Catch(new System.Action<System.Exception>(state.FailFifth)).Done();
        }
        internal void SubscribeChannel19(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // RecordThirdSample is shared with channel 23, so these two channels handle progress
            // the same way and differ in how they complete and fail.
            promise.Progress(new System.Action<float>(state.RecordThirdSample)).Then(new System.Action(state.CompleteWithOne)).Catch(new System.Action<System.Exception>(state.HandleAlertArmed)).Done();
        }
        internal void SubscribeChannel20(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Shares its progress handler with channel 15, but completes through EmitFinal1588 and
            // reports failures through ReportErrorVariant11.
            promise.Progress(new System.Action<float>(state.StoreSampleArmed)).Then(new System.Action(state.EmitFinal1588)).Catch(new System.Action<System.Exception>(state.ReportErrorVariant11)).Done();
        }
        internal void SubscribeChannel21(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            promise.Progress(new System.Action<float>(state.AcceptSampleReportAverageVariant09)).Then(new System.Action(state.AdvanceSessionFinishVariant06)).Catch(new System.Action<System.Exception>(state.FailFourth)).Done();
        }
        internal void SubscribeChannel22(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // The failure handler, FailSecond, is the same one channel 01 uses. The progress and
            // completion handlers are unique to this channel.
            promise.Progress(new System.Action<float>(state.RecordTwelfth)).Then(new System.Action(state.EmitFinal1219)).Catch(new System.Action<System.Exception>(state.FailSecond)).Done();
        }
        internal void SubscribeChannel23(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // Reports progress through RecordThirdSample like channel 19, then completes through
            // CompleteCycleArmed and fails through HandleWarningArmed.
            promise.Progress(new System.Action<float>(state.RecordThirdSample)).Then(new System.Action(state.CompleteCycleArmed)).Catch(new System.Action<System.Exception>(state.HandleWarningArmed)).Done();
        }
        internal void SubscribeChannel24(IPromise2 promise, int index) {
            PageLoader.CallbackBinder.LoadState state = new PageLoader.CallbackBinder.LoadState();
            state.Owner = this;
            state.SampleIndex = index;
            // The last channel. It shares StoreSmoothedArmedLoop with channel 17 and otherwise
            // uses CompleteCycleOnline and HandleCautionReady, which no other channel here uses.
            promise.Progress(new System.Action<float>(state.StoreSmoothedArmedLoop)).Then(new System.Action(state.CompleteCycleOnline)).Catch(new System.Action<System.Exception>(state.HandleCautionReady)).Done();
        }
    }
}
