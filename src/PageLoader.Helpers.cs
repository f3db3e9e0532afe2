/*
 * The fields of PageLoader's nested helpers that no other file declares, LoadScope's Step (the
 * only way to build its private LoadRequest), and the callbacks the helpers' wiring names but no
 * file held, each written after its family's pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    private sealed partial class CompletionSignaler
    {
        /// <summary>
        /// Catch sets Owner to the promise it returns, which the handlers it registers from this
        /// object settle and send progress to; Continuation holds Catch's onRejected.
        /// </summary>
        internal PageLoader Owner;
        internal Action<Exception> Continuation;
    }

    private sealed partial class ActionContinuation
    {
        /// <summary>
        /// Finally sets Owner to the promise it builds and Callback to its onComplete.
        /// </summary>
        internal PageLoader Owner;
        internal Action Callback;
    }

    private sealed partial class SequenceSourceResolver
    {
        internal Func<IEnumerable<IPromise2>> SourceFactory;
    }

    private sealed partial class LoadScope
    {
        /// <summary>
        /// Sequence sets CallCount to the number of factories, and each report is divided by it so
        /// that the steps share one unit range. With no factories, Sequence never calls Step, so
        /// that path never divides by zero.
        /// </summary>
        internal PageLoader Owner;
        internal int CallCount;

        /// <summary>Chains one factory after previous: report the step's start, then run it.</summary>
        internal IPromise2 Step(IPromise2 previous, Func<IPromise2> producer, int generation)
        {
            // A new request for each step keeps that step's own Generation; Sequence passes its
            // loop index, 0 to n-1.
            LoadRequest request = new LoadRequest { Scope = this, Generation = generation, Producer = producer };
            // Then runs ProduceAfterReport1 only after previous resolves. That method reports
            // Generation/CallCount before Producer runs, and progress on the promise Then returns
            // is mapped into this step's slot. With CallCount 4 and Generation 1, the start
            // reports 0.25 and progress 0.5 reports 0.375.
            return previous.Then(request.ProduceAfterReport1).Progress(request.ReportScaled1);
        }

        private sealed partial class LoadRequest
        {
            /// <summary>
            /// Scope supplies the Owner to notify and the CallCount that sets each slot's width.
            /// </summary>
            internal LoadScope Scope;
            internal int Generation;
            internal Func<IPromise2> Producer;
        }
    }

    private sealed partial class ContinuationState
    {
        /// <summary>
        /// ForwardValue9 does the work and the numbered variants only call it; progress goes to
        /// Owner, the promise that Then returned.
        /// </summary>
        internal void ForwardValue9(float value) { Owner.NotifyValue(value); }
        internal void ForwardValue10(float value) => ForwardValue9(value);
        internal void ForwardValue11(float value) => ForwardValue9(value);
        internal void ForwardValue12(float value) => ForwardValue9(value);
        internal void ForwardValue13(float value) => ForwardValue9(value);
        internal void ForwardValue14(float value) => ForwardValue9(value);
        internal void ForwardValue15(float value) => ForwardValue9(value);
        internal void ForwardValue16(float value) => ForwardValue9(value);
        /// <summary>
        /// This settles Owner with no pending check, unlike the LoadState and LoadCallbacks
        /// handlers, so settling a second time throws PromiseException from RequirePending.
        /// CancelDirect7 behaves the same way for rejection.
        /// </summary>
        internal void FinishDirect9() { Owner.ExecuteNext(); }
        internal void FinishDirect10() => FinishDirect9();
        internal void FinishDirect11() => FinishDirect9();
        internal void FinishDirect12() => FinishDirect9();
        internal void CancelDirect7(Exception exception) { Owner.FailWith(exception); }
        internal void CancelDirect8(Exception exception) => CancelDirect7(exception);
        internal void CancelDirect9(Exception exception) => CancelDirect7(exception);
        internal void CancelDirect10(Exception exception) => CancelDirect7(exception);
        internal void CancelDirect11(Exception exception) => CancelDirect7(exception);
        internal void CancelDirect12(Exception exception) => CancelDirect7(exception);
        internal void CancelDirect13(Exception exception) => CancelDirect7(exception);
        internal void CancelDirect14(Exception exception) => CancelDirect7(exception);
    }

    private sealed partial class CallbackBinder
    {
        private sealed partial class LoadState
        {
            /// <summary>
            /// In All, Remaining starts at the promise count and Samples has one slot for each
            /// promise; State 0 is the state a new PageLoader starts in. Each completion pins its
            /// slot to 1 and counts down, and the last one resolves the combined promise unless it
            /// has already settled. With three promises, the third completion brings Remaining to 0
            /// and resolves.
            /// </summary>
            internal void CompleteWithPartial() { Owner.Samples[SampleIndex] = 1f; Owner.Remaining--; if (Owner.Remaining <= 0 && Owner.Owner.State == 0) { Owner.Owner.ExecuteNext(); } }
            internal void CompleteWith1364() => CompleteWithPartial();
            internal void CompleteWith33() => CompleteWithPartial();
            internal void CompleteWith698() => CompleteWithPartial();
            internal void CompleteWithOne() => CompleteWithPartial();
            internal void CompleteWith505() => CompleteWithPartial();
            /// <summary>
            /// Only the first error reaches the combined promise; later errors find its State no
            /// longer 0 and are dropped.
            /// </summary>
            internal void ForwardErrorIfClosed(Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.FailWith(error); } }
            internal void ForwardErrorIfOpen(Exception error) => ForwardErrorIfClosed(error);
            internal void ForwardErrorOnce(Exception error) => ForwardErrorIfClosed(error);
            internal void ForwardErrorRelayed(Exception error) => ForwardErrorIfClosed(error);
            /// <summary>
            /// The sample is stored even after settling, but only a pending result is notified.
            /// Samples 1, 0.5, 0 and 0 report 0.375. All returns early on an empty list, so Average
            /// never sees an empty array.
            /// </summary>
            internal void StoreAndAverage(float value) { Owner.Samples[SampleIndex] = value; if (Owner.Owner.State == 0) { Owner.Owner.NotifyValue(Owner.Samples.Average()); } }
            internal void StoreAndAverageRelay(float value) => StoreAndAverage(value);
        }
    }

    private sealed partial class LoadContext
    {
        private sealed partial class LoadCallbacks
        {
            /// <summary>
            /// Race reports the largest sample seen, so samples 0.2 and 0.7 report 0.7. There is no
            /// state check here; after settling, ReportProgress finds its handlers already cleared.
            /// </summary>
            internal void RecordValueAndNotifyMax(float value) { Owner.Samples[Index] = value; Owner.Owner.NotifyValue(Owner.Samples.Max()); }
            internal void RecordValueAndPushMax(float value) => RecordValueAndNotifyMax(value);
            internal void RecordValueAndRaiseMax(float value) => RecordValueAndNotifyMax(value);
            internal void RecordValueAndRefreshMax(float value) => RecordValueAndNotifyMax(value);
            internal void RecordValueAndSendMax(float value) => RecordValueAndNotifyMax(value);
            /// <summary>
            /// Despite its name, this resolves Race's promise, and only while its State is still 0,
            /// so the first promise to finish wins.
            /// </summary>
            internal void CancelWhenIdle() { if (Owner.Owner.State == 0) { Owner.Owner.ExecuteNext(); } }
            internal void CancelWhenReady() => CancelWhenIdle();
            internal void CancelWhenReadyAlt() => CancelWhenIdle();
            internal void CancelWhenReadyOnce() => CancelWhenIdle();
            internal void CompleteWhenIdle() => CancelWhenIdle();
            internal void CompleteWhenReady() => CancelWhenIdle();
            /// <summary>
            /// Rejects Race's promise only if nothing has settled it yet.
            /// </summary>
            internal void FailAndStop(Exception error) { if (Owner.Owner.State == 0) { Owner.Owner.FailWith(error); } }
            internal void FailSeriesIfIdle(Exception error) => FailAndStop(error);
            internal void FailWhenCancelable(Exception error) => FailAndStop(error);
            internal void FailWhenIdle(Exception error) => FailAndStop(error);
            internal void FailWhenReady(Exception error) => FailAndStop(error);
        }
    }
}
