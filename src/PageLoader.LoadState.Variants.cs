/*
 * Keeps the per-step callbacks of a loader whose steps share one progress array, Samples, and one
 * countdown, Remaining, on the object in Owner; the loader itself is reached through Owner.Owner.
 * Sample callbacks overwrite this step's slot and then push the mean of all slots to the loader,
 * but only while its status reads 0. Finish callbacks write a fixed value into the slot, lower
 * Remaining and start completion once the count allows it. Error callbacks pass the exception on
 * under the same status check. Each LoadState writes only the slot at its own SampleIndex, so
 * steps keep separate progress as long as each holds its own index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost {

	private sealed partial class CallbackBinder {
		private sealed partial class LoadState {
			/// <summary>
			/// The value is stored before the status check, so a late report still updates its slot
			/// even when nothing is forwarded. For example, with slots {0.2, 0.6, 1.0}, the mean
			/// passed to NotifyValueStep is 0.6.
			/// </summary>
			internal void AcceptSampleReportAverageVariant01(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetState() == 0)
				{
					// Enumerable.Average walks every slot on each report, so its cost grows with
					// the number of steps. It throws on an empty sequence, but the write above
					// already needs the slot to exist.
					this.Owner.Owner.NotifyValueStep(Enumerable.Average(this.Owner.Samples));
				}
			}

			/// <summary>
			/// This matches the variant above, except that the status comes from the State property
			/// instead of GetState.
			/// </summary>
			internal void AcceptSampleReportAverageVariant02(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.NotifyValueStep(Enumerable.Average(this.Owner.Samples));
				}
			}

			/// <summary>
			/// Errors are forwarded only while the status is 0. Once the status changes, later
			/// errors are dropped here with no other effect.
			/// </summary>
			internal void ReportErrorVariant01(Exception error)
			{
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.FailWithSecondary(error);
				}
			}

			/// <summary>
			/// Marks this step as finished: it marks the slot done (1), lowers the shared
			/// countdown by one and starts completion once none remain.
			/// </summary>
			internal void AdvanceSessionFinishVariant01()
			{
				this.Owner.Samples[this.SampleIndex] = 1f;
				// The decrement has to come before the test so that the last step to finish sees
				// zero and is the one that triggers completion.
				this.Owner.Remaining--;
				// The test uses <= 0 rather than == 0, so a call that takes Remaining below zero
				// still passes the count check, and only the status check holds it back. For
				// example, with Remaining at 3, three finish calls are needed, and the third
				// brings it to 0 and calls ExecuteCompletion.
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			/// <summary>
			/// This differs from ReportErrorVariant01 only in the owner method it calls, FailWith
			/// instead of FailWithSecondary.
			/// </summary>
			internal void ReportErrorVariant02(Exception error)
			{
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.FailWith(error);
				}
			}

			/// <summary>
			/// This reads the status through GetStatus and reports through NotifyValue; the slot
			/// write still comes first.
			/// </summary>
			internal void AcceptSampleReportAverageVariant03(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.NotifyValue(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void AdvanceSessionCompleteVariant01()
			{
				this.Owner.Samples[this.SampleIndex] = 1666f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteNext();
				}
			}

			/// <summary>
			/// This is the same store-then-average sequence, gated on GetState and reported through
			/// NotifyValue.
			/// </summary>
			internal void AcceptSampleReportAverageVariant04(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.NotifyValue(Enumerable.Average(this.Owner.Samples));
				}
			}

			/// <summary>
			/// This routes the error to HandleFailure, gated on GetState.
			/// </summary>
			internal void ReportErrorVariant03(Exception error)
			{
				if (this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.HandleFailure(error);
				}
			}

			internal void ReportErrorVariant04(Exception error)
			{
				if (this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.FailWithSecondary(error);
				}
			}

			/// <summary>
			/// The averaging variants differ only in which status member they read and whether they
			/// call NotifyValue or NotifyValueStep.
			/// </summary>
			internal void AcceptSampleReportAverageVariant05(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.NotifyValue(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void AcceptSampleReportAverageVariant06(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.NotifyValueStep(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void AdvanceSessionFinishVariant02()
			{
				this.Owner.Samples[this.SampleIndex] = 619f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.ExecuteNext();
				}
			}

			internal void AcceptSampleReportAverageVariant07(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.NotifyValueStep(Enumerable.Average(this.Owner.Samples));
				}
			}

			/// <summary>
			/// This calls ExecuteNext once Remaining reaches 0 after the decrement. For example,
			/// with Remaining at 2, this call lowers it to 1 and the check waits for the last one.
			/// </summary>
			internal void AdvanceSessionCompleteVariant02()
			{
				this.Owner.Samples[this.SampleIndex] = 1513f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.ExecuteNext();
				}
			}

			/// <summary>
			/// This writes its own constant into the slot but keeps the decrement-then-check order
			/// of the other finish variants, which ExecuteCompletion depends on.
			/// </summary>
			internal void AdvanceSessionFinishVariant03()
			{
				this.Owner.Samples[this.SampleIndex] = 1199f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			internal void AcceptSampleReportAverageVariant08(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.NotifyValue(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void AdvanceSessionFinishVariant04()
			{
				this.Owner.Samples[this.SampleIndex] = 573f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			/// <summary>
			/// This reads State and hands the error to HandleFailure.
			/// </summary>
			internal void ReportErrorVariant05(Exception error)
			{
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.HandleFailure(error);
				}
			}

			internal void AdvanceSessionCompleteVariant03()
			{
				this.Owner.Samples[this.SampleIndex] = 1270f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.ExecuteNext();
				}
			}

			internal void AcceptSampleReportAverageVariant09(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.NotifyValue(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void ReportErrorVariant06(Exception error)
			{
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.HandleFailure(error);
				}
			}

			internal void ReportErrorVariant07(Exception error)
			{
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.FailWith(error);
				}
			}

			/// <summary>
			/// This follows the same finish sequence, with its own slot constant, gated on
			/// GetState.
			/// </summary>
			internal void AdvanceSessionFinishVariant05()
			{
				this.Owner.Samples[this.SampleIndex] = 1294f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			/// <summary>
			/// This follows the same finish sequence, but the status is read through State.
			/// </summary>
			internal void AdvanceSessionFinishVariant06()
			{
				this.Owner.Samples[this.SampleIndex] = 1856f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			internal void AcceptSampleReportAverageVariant10(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.NotifyValue(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void AcceptSampleReportAverageVariant11(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.NotifyValueStep(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void AcceptSampleReportAverageVariant12(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.NotifyValueStep(Enumerable.Average(this.Owner.Samples));
				}
			}

			internal void ReportErrorVariant08(Exception error)
			{
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.FailWith(error);
				}
			}

			internal void AdvanceSessionCompleteVariant04()
			{
				this.Owner.Samples[this.SampleIndex] = 1178f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteNext();
				}
			}

			internal void ReportErrorVariant09(Exception error)
			{
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.FailWith(error);
				}
			}

			internal void ReportErrorVariant10(Exception error)
			{
				if (this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.FailWithSecondary(error);
				}
			}

			internal void AdvanceSessionCompleteVariant05()
			{
				this.Owner.Samples[this.SampleIndex] = 1259f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteNext();
				}
			}

			/// <summary>
			/// When Remaining starts at 1, this single call brings it to 0 and completion runs at
			/// once, provided the status is still 0.
			/// </summary>
			internal void AdvanceSessionFinishVariant07()
			{
				this.Owner.Samples[this.SampleIndex] = 1501f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			internal void AdvanceSessionFinishVariant08()
			{
				this.Owner.Samples[this.SampleIndex] = 1635f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			/// <summary>
			/// This calls ExecuteCompletion once Remaining reaches 0 after the decrement. For
			/// example, with Remaining at 2, this call lowers it to 1 and completion waits.
			/// </summary>
			internal void AdvanceSessionFinishVariant09()
			{
				this.Owner.Samples[this.SampleIndex] = 91f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.State == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			/// <summary>
			/// This stores the slot and then forwards the mean through NotifyValueStep, gated on
			/// GetStatus.
			/// </summary>
			internal void AcceptSampleReportAverageVariant13(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.NotifyValueStep(Enumerable.Average(this.Owner.Samples));
				}
			}

			/// <summary>
			/// This is the finish sequence gated on GetStatus: one decrement, then completion when
			/// the count reaches zero or below.
			/// </summary>
			internal void AdvanceSessionFinishVariant10()
			{
				this.Owner.Samples[this.SampleIndex] = 902f;
				this.Owner.Remaining--;
				if (this.Owner.Remaining <= 0 && this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.ExecuteCompletion();
				}
			}

			/// <summary>
			/// This forwards to FailWithSecondary only while GetStatus returns 0.
			/// </summary>
			internal void ReportErrorVariant11(Exception error)
			{
				if (this.Owner.Owner.GetStatus() == 0)
				{
					this.Owner.Owner.FailWithSecondary(error);
				}
			}

			/// <summary>
			/// This is the last averaging variant; as in the others, the slot write happens even
			/// when the status is no longer 0.
			/// </summary>
			internal void AcceptSampleReportAverageVariant14(float value)
			{
				this.Owner.Samples[this.SampleIndex] = value;
				if (this.Owner.Owner.GetState() == 0)
				{
					this.Owner.Owner.NotifyValue(Enumerable.Average(this.Owner.Samples));
				}
			}
		}
	}
}
