/*
 * Wires each incoming promise to its own LoadState, which writes that load's progress into one
 * slot of the binder's shared Samples. While the outer owner's state or status reads 0, it reports
 * the mean of all slots onward. On success, a handler overwrites the slot with a fixed value and
 * may decrement the binder's shared Remaining counter. It then calls ExecuteNext or
 * ExecuteCompletion once Remaining is at or below its threshold. On failure, a handler passes the
 * exception to one of the owner's failure methods under the same 0 check.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
    private sealed partial class CallbackBinder
    {
        /// <summary>
        /// A fresh LoadState per call lets each promise's callbacks capture their own slot index,
        /// so two loads never overwrite each other's sample. The progress, success and error
        /// handlers are attached in that order, and the chain is closed with Done().
        /// </summary>
        internal void WireFirstStream(IPromise2 promise, int sampleIndex)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = sampleIndex;
            promise.Progress(new Action<float>(state.AcceptSampleReportAverageVariant08)).Then(new Action(state.CompleteWithOne)).Catch(new Action<Exception>(state.ForwardErrorIfOpen)).Done();
        }

        /// <summary>
        /// Same wiring as WireFirstStream with a different trio of handlers; sampleIndex must again
        /// be distinct among loads sharing this binder and within the bounds of Samples.
        /// </summary>
        internal void WireSecondStream(IPromise2 promise, int sampleIndex)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = sampleIndex;
            promise.Progress(new Action<float>(state.StoreSmoothedArmedQueued)).Then(new Action(state.AdvanceSessionFinishVariant05)).Catch(new Action<Exception>(state.HandleErrorStandby)).Done();
        }

        /// <summary>
        /// Its success handler, EmitFinal1219, decrements Remaining before testing it.
        /// </summary>
        internal void WireThirdStream(IPromise2 promise, int sampleIndex)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = sampleIndex;
            promise.Progress(new Action<float>(state.StoreSampleArmed)).Then(new Action(state.EmitFinal1219)).Catch(new Action<Exception>(state.HandleAlertArmed)).Done();
        }

        /// <summary>
        /// Progress goes through RecordFifthSample; the success handler EmitFinal493 leaves
        /// Remaining unchanged.
        /// </summary>
        internal void WireFourthStream(IPromise2 promise, int sampleIndex)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = sampleIndex;
            promise.Progress(new Action<float>(state.RecordFifthSample)).Then(new Action(state.EmitFinal493)).Catch(new Action<Exception>(state.ForwardErrorRelayed)).Done();
        }

        /// <summary>
        /// Same per-load wiring; only the three handler choices differ from the other Wire methods.
        /// </summary>
        internal void WireFifthStream(IPromise2 promise, int sampleIndex)
        {
            LoadState state = new LoadState();
            state.Owner = this;
            state.SampleIndex = sampleIndex;
            promise.Progress(new Action<float>(state.AcceptSampleReportAverageVariant02)).Then(new Action(state.CompleteWith33)).Catch(new Action<Exception>(state.ReportErrorVariant01)).Done();
        }

        private sealed partial class LoadState
        {
            /// <summary>
            /// Slot in Owner.Samples that this load writes; it is set once when wired and never
            /// changed by these handlers.
            /// </summary>
            internal int SampleIndex;
            /// <summary>
            /// Binder whose Samples and Remaining are shared by every LoadState it wires; its own
            /// Owner supplies the state gate and the notify, execute and fail methods.
            /// </summary>
            internal CallbackBinder Owner;

            /// <summary>
            /// Stores the latest progress, then averages every slot as it currently stands. With
            /// slots holding 0.2, 0.5 and 0, the reported value is 0.7 / 3 ≈ 0.233.
            /// </summary>
            internal void RecordFirstSample(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.NotifyValue(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Same store-then-average step as RecordFirstSample, but gated on GetStatus() instead
            /// of GetState().
            /// </summary>
            internal void RecordSecondSample(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.NotifyValue(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Errors arriving once State has left 0 are dropped rather than forwarded.
            /// </summary>
            internal void FailFirst(Exception error)
            {
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.FailWith(error);
                }
            }

            /// <summary>
            /// Reports the average through NotifyValueStep instead of NotifyValue.
            /// </summary>
            internal void RecordThirdSample(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.NotifyValueStep(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Store, then NotifyValueStep, gated on GetStatus().
            /// </summary>
            internal void RecordFourthSample(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.NotifyValueStep(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Store, then NotifyValue, gated on the State property.
            /// </summary>
            internal void RecordFifthSample(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.NotifyValue(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Forwards to HandleFailure only while GetStatus() is 0.
            /// </summary>
            internal void FailSecond(Exception error)
            {
                if (Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.HandleFailure(error);
                }
            }

            /// <summary>
            /// Store, then NotifyValue, gated on GetState().
            /// </summary>
            internal void RecordSixthSample(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.NotifyValue(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Writes a fixed value into the slot without touching Remaining, so ExecuteNext runs
            /// only if Remaining is already 0 or below. Because the slot now holds this value,
            /// later averages include it.
            /// </summary>
            internal void EmitFinalZeroCount()
            {
                Owner.Samples[SampleIndex] = 419f;
                if (Owner.Remaining <= 0 && Owner.Owner.State == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }

            /// <summary>
            /// Same State gate as FailFirst; forwards to FailWith.
            /// </summary>
            internal void FailAfterFinal(Exception error)
            {
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.FailWith(error);
                }
            }

            /// <summary>
            /// Decrements first, then compares with 1. Starting from 3, the first call leaves 2 and
            /// does nothing; the second leaves 1 and calls ExecuteCompletion. Any later call while
            /// the gate still reads 0 calls it again.
            /// </summary>
            internal void EmitSecondFinal()
            {
                Owner.Samples[SampleIndex] = 1010f;
                Owner.Remaining--;
                if (Owner.Remaining <= 1 && Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.ExecuteCompletion();
                }
            }

            /// <summary>
            /// Forwards to FailWith only while State is 0.
            /// </summary>
            internal void FailThird(Exception error)
            {
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.FailWith(error);
                }
            }

            /// <summary>
            /// Store, then NotifyValueStep, gated on GetState().
            /// </summary>
            internal void RecordSeventh(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.NotifyValueStep(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Does not decrement, so it fires whenever Remaining is already 1 or less and
            /// GetState() is 0.
            /// </summary>
            internal void EmitFinal493()
            {
                Owner.Samples[SampleIndex] = 493f;
                if (Owner.Remaining <= 1 && Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }

            /// <summary>
            /// Routes the error to FailWithSecondary instead of FailWith.
            /// </summary>
            internal void FailFourth(Exception error)
            {
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.FailWithSecondary(error);
                }
            }

            /// <summary>
            /// Store, then NotifyValue, gated on State.
            /// </summary>
            internal void RecordEighth(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.NotifyValue(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Decrement-then-compare with threshold 1, like EmitSecondFinal, but it calls
            /// ExecuteNext and is gated on GetStatus().
            /// </summary>
            internal void EmitFinal1938()
            {
                Owner.Samples[SampleIndex] = 1938f;
                Owner.Remaining--;
                if (Owner.Remaining <= 1 && Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }

            /// <summary>
            /// Identical flow to EmitFinal1938 apart from the fixed value written.
            /// </summary>
            internal void EmitFinal635()
            {
                Owner.Samples[SampleIndex] = 635f;
                Owner.Remaining--;
                if (Owner.Remaining <= 1 && Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }

            /// <summary>
            /// No decrement; needs Remaining already at 0 or below.
            /// </summary>
            internal void EmitFinal225()
            {
                Owner.Samples[SampleIndex] = 225f;
                if (Owner.Remaining <= 0 && Owner.Owner.State == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }

            /// <summary>
            /// FailWithSecondary under the GetState() gate.
            /// </summary>
            internal void FailFifth(Exception error)
            {
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.FailWithSecondary(error);
                }
            }

            /// <summary>
            /// No decrement; threshold 1, gated on GetState().
            /// </summary>
            internal void EmitFinal1588()
            {
                Owner.Samples[SampleIndex] = 1588f;
                if (Owner.Remaining <= 1 && Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }

            /// <summary>
            /// Store, then NotifyValue, gated on State.
            /// </summary>
            internal void RecordNinth(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.NotifyValue(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Store, then NotifyValueStep, gated on GetStatus().
            /// </summary>
            internal void RecordTenth(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.NotifyValueStep(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// HandleFailure under the GetState() gate.
            /// </summary>
            internal void FailSixth(Exception error)
            {
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.HandleFailure(error);
                }
            }

            /// <summary>
            /// Store, then NotifyValue, gated on GetState().
            /// </summary>
            internal void RecordEleventh(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.NotifyValue(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// HandleFailure under the GetStatus() gate.
            /// </summary>
            internal void FailSeventh(Exception error)
            {
                if (Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.HandleFailure(error);
                }
            }

            /// <summary>
            /// Store, then NotifyValueStep, gated on GetState().
            /// </summary>
            internal void RecordTwelfth(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.NotifyValueStep(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Decrements, then needs 0 or below. From 2, the first call leaves 1 and waits; the
            /// second leaves 0 and calls ExecuteNext.
            /// </summary>
            internal void EmitFinal1717()
            {
                Owner.Samples[SampleIndex] = 1717f;
                Owner.Remaining--;
                if (Owner.Remaining <= 0 && Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }

            /// <summary>
            /// FailWithSecondary under the GetStatus() gate.
            /// </summary>
            internal void FailEighth(Exception error)
            {
                if (Owner.Owner.GetStatus() == 0)
                {
                    Owner.Owner.FailWithSecondary(error);
                }
            }

            /// <summary>
            /// Store, then NotifyValueStep, gated on State.
            /// </summary>
            internal void RecordThirteenth(float value)
            {
                Owner.Samples[SampleIndex] = value;
                if (Owner.Owner.State == 0)
                {
                    Owner.Owner.NotifyValueStep(Owner.Samples.Average());
                }
            }

            /// <summary>
            /// Same decrement and threshold 0 as EmitFinal1717, but it ends with ExecuteCompletion
            /// instead of ExecuteNext.
            /// </summary>
            internal void EmitFinal1948()
            {
                Owner.Samples[SampleIndex] = 1948f;
                Owner.Remaining--;
                if (Owner.Remaining <= 0 && Owner.Owner.GetState() == 0)
                {
                    Owner.Owner.ExecuteCompletion();
                }
            }

            /// <summary>
            /// Wired by WireThirdStream. It decrements, then calls ExecuteNext at 1 or less. From
            /// 2, the first call already leaves 1 and proceeds.
            /// </summary>
            internal void EmitFinal1219()
            {
                Owner.Samples[SampleIndex] = 1219f;
                Owner.Remaining--;
                if (Owner.Remaining <= 1 && Owner.Owner.State == 0)
                {
                    Owner.Owner.ExecuteNext();
                }
            }
        }
    }
}
