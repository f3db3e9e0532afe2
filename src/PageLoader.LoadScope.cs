/*
 * Combines several asynchronous loads into one promise and reports their overall progress. Each
 * LoadRequest method divides a fixed factor by the scope's CallCount, applies that scale to the
 * request's Generation offset plus any incoming progress, and sends the result to the owning
 * loader through NotifyValue or NotifyValueStep. The Produce variants report this starting point
 * first and then hand back the request's Producer promise. SequenceResolver and
 * TypedSequenceResolver ask their SourceFactory for a fresh collection on every call and combine
 * it with All, Race or Any. LoadContext hooks progress, error and completion handlers onto each
 * pending promise through a new LoadCallbacks object holding this context and the promise's index.
 */
using System;
using System.Collections.Generic;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    private sealed partial class LoadScope
    {
        private sealed partial class LoadRequest
        {
            /// <summary>
            /// Maps a partial progress value into this request's share of the total. Generation
            /// shifts it past the earlier slots, and 82 divided by CallCount is the width of each
            /// slot.
            /// </summary>
            internal void ReportScaled82(float progress)
            {
                // Worked example: with CallCount 4 the scale is 20.5, so progress 0.5 at
                // Generation 2 reports 20.5 * 2.5 = 51.25. If CallCount is zero, the float
                // division gives infinity rather than throwing.
                float scale = 82f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            /// <summary>
            /// Uses the same scaling as the Report methods but sends the value through
            /// NotifyValueStep instead of NotifyValue. Only the factor (1078) and the notify target
            /// differ between these helpers.
            /// </summary>
            internal void StepScaled1078(float progress)
            {
                float scale = 1078f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * (progress + Generation));
            }
            internal void ReportScaled1058(float progress)
            {
                float scale = 1058f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            internal void StepScaled1168(float progress)
            {
                float scale = 1168f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * (progress + Generation));
            }
            /// <summary>
            /// Reports where this request's slot begins, with no partial progress added, before any
            /// work from Producer starts. The result is 926 / CallCount * Generation.
            /// </summary>
            internal IPromise2 ProduceAfterStep926()
            {
                float scale = 926f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * Generation);
                // The notification runs before Producer is invoked, so the start value reaches the
                // owner even if Producer throws or returns a promise that has already settled.
                return Producer();
            }
            internal void ReportScaled1866(float progress)
            {
                float scale = 1866f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            /// <summary>
            /// With a factor of 1 the reported value is a fraction of one. For example, CallCount
            /// 4, Generation 3 and progress 0.5 give 0.25 * 3.5 = 0.875.
            /// </summary>
            internal void ReportScaled1(float progress)
            {
                float scale = 1f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            /// <summary>
            /// Reports the unit-scaled starting point of this slot, then returns the Producer
            /// promise. With CallCount 5 and Generation 2 this reports 0.4.
            /// </summary>
            internal IPromise2 ProduceAfterReport1()
            {
                float scale = 1f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * Generation);
                return Producer();
            }
            /// <summary>
            /// Same pattern with factor 1981. With CallCount 1 the reported start is 1981 *
            /// Generation.
            /// </summary>
            internal IPromise2 ProduceAfterReport1981()
            {
                float scale = 1981f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * Generation);
                return Producer();
            }
            internal void StepScaled1260(float progress)
            {
                float scale = 1260f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * (progress + Generation));
            }
            internal void StepScaled662(float progress)
            {
                float scale = 662f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * (progress + Generation));
            }
            internal void ReportScaled519(float progress)
            {
                float scale = 519f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            internal void StepScaled402(float progress)
            {
                float scale = 402f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * (progress + Generation));
            }
            internal void ReportScaled546(float progress)
            {
                float scale = 546f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            internal IPromise2 ProduceAfterReport1421()
            {
                float scale = 1421f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * Generation);
                return Producer();
            }
            internal IPromise2 ProduceAfterReport1437()
            {
                float scale = 1437f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * Generation);
                return Producer();
            }
            internal void ReportScaled1816(float progress)
            {
                float scale = 1816f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            internal IPromise2 ProduceAfterReport1083()
            {
                float scale = 1083f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * Generation);
                return Producer();
            }
            internal void StepScaled1743(float progress)
            {
                float scale = 1743f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * (progress + Generation));
            }
            internal void ReportScaled1779(float progress)
            {
                float scale = 1779f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            /// <summary>
            /// NotifyValueStep variant of the start-then-produce pattern, with factor 1863.
            /// </summary>
            internal IPromise2 ProduceAfterStep1863()
            {
                float scale = 1863f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * Generation);
                return Producer();
            }
            internal void ReportScaled147(float progress)
            {
                float scale = 147f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * (progress + Generation));
            }
            internal IPromise2 ProduceAfterStep1870()
            {
                float scale = 1870f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * Generation);
                return Producer();
            }
            internal IPromise2 ProduceAfterStep1139()
            {
                float scale = 1139f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * Generation);
                return Producer();
            }
            internal IPromise2 ProduceAfterStep307()
            {
                float scale = 307f / Scope.CallCount;
                Scope.Owner.NotifyValueStep(scale * Generation);
                return Producer();
            }
            /// <summary>
            /// The last helper works like the others: it reports 911 / CallCount * Generation
            /// through NotifyValue, then returns Producer.
            /// </summary>
            internal IPromise2 ProduceAfterReport911()
            {
                float scale = 911f / Scope.CallCount;
                Scope.Owner.NotifyValue(scale * Generation);
                return Producer();
            }
        }
    }

    /// <summary>
    /// Each Resolve method turns the same factory output into one combined promise. The methods
    /// differ only in the combinator they use: All, Race or Any.
    /// </summary>
    private sealed class SequenceResolver
    {
        /// <summary>
        /// Called on every Resolve call rather than once, so each combined promise gets its own
        /// freshly built set of source promises.
        /// </summary>
        internal Func<IEnumerable<IPromise2>> SourceFactory;

        /// <summary>
        /// Invokes the factory, then passes the resulting sequence to PageLoader.All. A null
        /// factory throws NullReferenceException here.
        /// </summary>
        internal IPromise2 ResolveWithAll1()
        {
            return PageLoader.All(SourceFactory());
        }
        internal IPromise2 ResolveWithAll2()
        {
            return PageLoader.All(SourceFactory());
        }
        internal IPromise2 ResolveWithRace1()
        {
            // Uses Race where the All methods wait for every source, so the combined promise is
            // driven by whichever source settles first.
            return PageLoader.Race(SourceFactory());
        }
        internal IPromise2 ResolveWithAny1()
        {
            // Uses Any instead of All or Race over the same factory output.
            return PageLoader.Any(SourceFactory());
        }
        internal IPromise2 ResolveWithAll3()
        {
            return PageLoader.All(SourceFactory());
        }
        internal IPromise2 ResolveWithAll4()
        {
            return PageLoader.All(SourceFactory());
        }
        internal IPromise2 ResolveWithRace2()
        {
            return PageLoader.Race(SourceFactory());
        }
        internal IPromise2 ResolveWithAll5()
        {
            return PageLoader.All(SourceFactory());
        }
        internal IPromise2 ResolveWithAny2()
        {
            return PageLoader.Any(SourceFactory());
        }
        internal IPromise2 ResolveWithRace3()
        {
            return PageLoader.Race(SourceFactory());
        }
        internal IPromise2 ResolveWithAny3()
        {
            return PageLoader.Any(SourceFactory());
        }
        internal IPromise2 ResolveWithRace4()
        {
            return PageLoader.Race(SourceFactory());
        }
        internal IPromise2 ResolveWithAll6()
        {
            return PageLoader.All(SourceFactory());
        }
        internal IPromise2 ResolveWithRace5()
        {
            return PageLoader.Race(SourceFactory());
        }
        internal IPromise2 ResolveWithAll7()
        {
            // Last of the fifteen resolvers, and identical in body to the other All-based ones.
            return PageLoader.All(SourceFactory());
        }
    }

    /// <summary>
    /// Typed counterpart of SequenceResolver for promises carrying a ConvertedT value.
    /// </summary>
    private sealed class TypedSequenceResolver<ConvertedT>
    {
        internal Func<IEnumerable<PromiseBase<ConvertedT>>> SourceFactory;

        internal PromiseBase<IEnumerable<ConvertedT>> ResolveTyped()
        {
            // Delegates to Promise<ConvertedT>.All rather than PageLoader.All, so the combined
            // result stays typed.
            return Promise<ConvertedT>.All(SourceFactory());
        }
    }

    private sealed partial class LoadContext
    {
        internal float[] Samples;
        /// <summary>
        /// Loader that this context belongs to. It becomes reachable from every callback because
        /// each LoadCallbacks receives this context as its Owner.
        /// </summary>
        internal PageLoader Owner;

        /// <summary>
        /// A new LoadCallbacks is built for each promise so that every handler set carries its own
        /// Index. Sharing one object across promises would leave them all with the last index
        /// assigned.
        /// </summary>
        internal void StartTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            // The chain attaches the progress handler, then the error handler, then the completion
            // handler. Done ends the chain, so the chain itself returns nothing to the caller.
            promise.Progress(new Action<float>(callbacks.RecordValueAndRefreshMax)).Catch(new Action<Exception>(callbacks.FailWithCause2)).Then(new Action(callbacks.CloseWhenReady)).Done();
        }

        /// <summary>
        /// Same wiring as StartTrack but with a different trio of progress, error and completion
        /// handlers. Only the chosen handlers vary across these Track methods.
        /// </summary>
        internal void StopTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordValueAndPushMax)).Catch(new Action<Exception>(callbacks.FailOnSignal)).Then(new Action(callbacks.FinishWhenWaiting)).Done();
        }

        /// <summary>
        /// Uses RecordCount for progress, so the float values go to that handler instead of the
        /// RecordValue variants.
        /// </summary>
        internal void PauseTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordCount)).Catch(new Action<Exception>(callbacks.FailWhenIdle)).Then(new Action(callbacks.CancelWhenIdle)).Done();
        }

        /// <summary>
        /// Shares its completion handler, CloseWhenReady, with StartTrack but pairs it with
        /// different progress and error handlers.
        /// </summary>
        internal void ResumeTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordValueAndSendMax)).Catch(new Action<Exception>(callbacks.FailWithReason)).Then(new Action(callbacks.CloseWhenReady)).Done();
        }

        /// <summary>
        /// Its error handler, FailOnDone, is also used by FadeTrack. Its completion handler is
        /// CompleteWhenReady.
        /// </summary>
        internal void SeekTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordCount)).Catch(new Action<Exception>(callbacks.FailOnDone)).Then(new Action(callbacks.CompleteWhenReady)).Done();
        }

        /// <summary>
        /// MuteTrack and UnmuteTrack share RecordSize for progress but attach different error and
        /// completion handlers.
        /// </summary>
        internal void MuteTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordSize)).Catch(new Action<Exception>(callbacks.FailWhenWaiting)).Then(new Action(callbacks.FinishWhenIdle)).Done();
        }

        internal void UnmuteTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordSize)).Catch(new Action<Exception>(callbacks.FailWhenCancelable)).Then(new Action(callbacks.CancelWhenIdle)).Done();
        }

        internal void FadeTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordValueAndPushMax)).Catch(new Action<Exception>(callbacks.FailOnDone)).Then(new Action(callbacks.CloseOnPending)).Done();
        }

        /// <summary>
        /// Pairs RecordCount with FailDuringWait and FinishWhenIdle. FinishWhenIdle is also used by
        /// MuteTrack.
        /// </summary>
        internal void CrossfadeTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordCount)).Catch(new Action<Exception>(callbacks.FailDuringWait)).Then(new Action(callbacks.FinishWhenIdle)).Done();
        }

        /// <summary>
        /// LoopTrack and RestartTrack share FailOnPending for errors but use different progress and
        /// completion handlers.
        /// </summary>
        internal void LoopTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordSize)).Catch(new Action<Exception>(callbacks.FailOnPending)).Then(new Action(callbacks.FinishWhenScheduled)).Done();
        }

        /// <summary>
        /// Last wiring method. It uses RecordTotal for progress and CancelWhenReady on completion,
        /// a pair used by no other method here.
        /// </summary>
        internal void RestartTrack(IPromise2 promise, int index)
        {
            LoadCallbacks callbacks = new LoadCallbacks();
            callbacks.Owner = this;
            callbacks.Index = index;
            promise.Progress(new Action<float>(callbacks.RecordTotal)).Catch(new Action<Exception>(callbacks.FailOnPending)).Then(new Action(callbacks.CancelWhenReady)).Done();
        }
    }
}
