/*
 * Relays the results of asynchronous steps to the enclosing PageLoader through CompletionSignaler.
 * Each member does one of three jobs: forward a float, signal that a step ended, or handle an
 * error. Value members pass their argument unchanged to Owner.NotifyValue (ForwardValueOne) or
 * Owner.NotifyValueStep (ForwardValueTwo). Signal and error members move the chain on with
 * Owner.ExecuteNext when their name says Complete, and with Owner.ExecuteCompletion when it says
 * Finish. Error members run Continuation first and advance the owner only afterwards; any throw
 * goes to a failure sink chosen by the digit in the name: 1 to FailWithSecondary, 2 to FailWith, 3
 * to HandleFailure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
	private sealed partial class CompletionSignaler
	{
		/// <summary>
		/// Passes the value through with no clamping or range check, so 1.5f reaches
		/// Owner.NotifyValue as 1.5f and a negative or NaN value arrives as given.
		/// </summary>
		internal void ForwardValueOne_01(float value)
		{
			Owner.NotifyValue(value);
		}

		/// <summary>
		/// Same pass-through as the ForwardValueOne members, but it targets Owner.NotifyValueStep.
		/// Mixing up the two prefixes would send values to the other notification.
		/// </summary>
		internal void ForwardValueTwo_02(float value)
		{
			Owner.NotifyValueStep(value);
		}

		/// <summary>
		/// Variant 1 Finish handler: runs the caller's handler for the error, then ends the chain
		/// through ExecuteCompletion.
		/// </summary>
		internal void NotifyThenFinishOnError1_03(Exception error)
		{
			// The try covers both calls, so an exception thrown by ExecuteCompletion is caught
			// exactly like one thrown by Continuation.
			try
			{
				// The handler must run before the owner advances. If it throws, the completion
				// call below is skipped and control jumps straight to the catch.
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				// The incoming error is not passed on at this point; only callbackError reaches
				// FailWithSecondary. This is the sink for every member with 1 in its error name.
				Owner.FailWithSecondary(callbackError);
			}
		}

		/// <summary>
		/// Takes no argument and reports no value. It only ends the chain via ExecuteCompletion, so
		/// a value must be forwarded by a separate member before this is called.
		/// </summary>
		internal void FinishSignal_00()
		{
			Owner.ExecuteCompletion();
		}

		internal void ForwardValueOne_00(float value)
		{
			Owner.NotifyValue(value);
		}

		/// <summary>
		/// CompleteSignal members advance with ExecuteNext instead of ending with
		/// ExecuteCompletion, which is their only difference from FinishSignal members.
		/// </summary>
		internal void CompleteSignal_00()
		{
			Owner.ExecuteNext();
		}

		/// <summary>
		/// Variant 2 Complete handler: same order as the Finish handlers, but it advances with
		/// ExecuteNext and sends failures to FailWith.
		/// </summary>
		internal void NotifyThenCompleteOnError2_04(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				// Example: if Continuation throws InvalidOperationException, ExecuteNext is never
				// called. That InvalidOperationException, not the error that came in, is what
				// FailWith receives.
				Owner.FailWith(callbackError);
			}
		}

		internal void ForwardValueOne_05(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void CompleteSignal_06()
		{
			Owner.ExecuteNext();
		}

		internal void NotifyThenCompleteOnError2_07(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void CompleteSignal_08()
		{
			Owner.ExecuteNext();
		}

		internal void NotifyThenCompleteOnError2_09(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void NotifyThenCompleteOnError2_10(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		/// <summary>
		/// Variant 2 Finish handler: Continuation, then ExecuteCompletion, with any throw from
		/// either sent to FailWith.
		/// </summary>
		internal void NotifyThenFinishOnError2_11(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void ForwardValueOne_12(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void ForwardValueOne_13(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void NotifyThenCompleteOnError2_14(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		/// <summary>
		/// Routes to NotifyValueStep like every ForwardValueTwo member. The float is not converted
		/// or stored on the way.
		/// </summary>
		internal void ForwardValueTwo_15(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void FinishSignal_16()
		{
			Owner.ExecuteCompletion();
		}

		internal void ForwardValueOne_17(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void FinishSignal_18()
		{
			Owner.ExecuteCompletion();
		}

		internal void NotifyThenFinishOnError1_19(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWithSecondary(callbackError);
			}
		}

		internal void ForwardValueTwo_20(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void ForwardValueOne_21(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void CompleteSignal_22()
		{
			Owner.ExecuteNext();
		}

		internal void FinishSignal_23()
		{
			Owner.ExecuteCompletion();
		}

		internal void ForwardValueOne_24(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void ForwardValueTwo_25(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void ForwardValueOne_26(float value)
		{
			Owner.NotifyValue(value);
		}

		/// <summary>
		/// Variant 3 Complete handler: it behaves like the variant 2 ones except that failures go
		/// to HandleFailure.
		/// </summary>
		internal void NotifyThenCompleteOnError3_27(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				// Once HandleFailure returns, this method returns normally and ExecuteNext is not
				// retried, so the chain does not advance on this path.
				Owner.HandleFailure(callbackError);
			}
		}

		internal void ForwardValueOne_28(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void NotifyThenFinishOnError2_29(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void FinishSignal_30()
		{
			Owner.ExecuteCompletion();
		}

		internal void CompleteSignal_31()
		{
			Owner.ExecuteNext();
		}

		internal void ForwardValueTwo_32(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void NotifyThenCompleteOnError2_33(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void ForwardValueOne_34(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void CompleteSignal_35()
		{
			Owner.ExecuteNext();
		}

		internal void NotifyThenFinishOnError2_36(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		/// <summary>
		/// Finish counterpart of variant 3: it completes via ExecuteCompletion and sends failures
		/// to HandleFailure.
		/// </summary>
		internal void NotifyThenFinishOnError3_37(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void NotifyThenFinishOnError3_38(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void NotifyThenCompleteOnError2_39(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		/// <summary>
		/// Several FinishSignal members share this body. Each callback slot keeps its own name, so
		/// changing one of them changes only the slot that calls it.
		/// </summary>
		internal void FinishSignal_40()
		{
			Owner.ExecuteCompletion();
		}

		internal void NotifyThenCompleteOnError2_41(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void NotifyThenCompleteOnError3_42(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void CompleteSignal_43()
		{
			Owner.ExecuteNext();
		}

		internal void ForwardValueOne_44(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void ForwardValueOne_45(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void ForwardValueOne_46(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void ForwardValueTwo_47(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void CompleteSignal_48()
		{
			Owner.ExecuteNext();
		}

		internal void NotifyThenFinishOnError1_49(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWithSecondary(callbackError);
			}
		}

		internal void FinishSignal_50()
		{
			Owner.ExecuteCompletion();
		}

		/// <summary>
		/// The only Complete handler that uses the variant 1 sink. It advances with ExecuteNext but
		/// reports failures through FailWithSecondary, unlike the other Complete handlers, which
		/// use FailWith or HandleFailure.
		/// </summary>
		internal void NotifyThenCompleteOnError1_51(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				// callbackError may come from Continuation or from ExecuteNext. Both cases land in
				// FailWithSecondary and cannot be told apart here.
				Owner.FailWithSecondary(callbackError);
			}
		}

		internal void CompleteSignal_52()
		{
			Owner.ExecuteNext();
		}

		internal void ForwardValueTwo_53(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void FinishSignal_54()
		{
			Owner.ExecuteCompletion();
		}

		internal void CompleteSignal_55()
		{
			Owner.ExecuteNext();
		}

		internal void NotifyThenFinishOnError3_56(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void ForwardValueOne_57(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void NotifyThenFinishOnError2_58(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void ForwardValueTwo_59(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void FinishSignal_60()
		{
			Owner.ExecuteCompletion();
		}

		internal void FinishSignal_61()
		{
			Owner.ExecuteCompletion();
		}

		internal void NotifyThenCompleteOnError3_62(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void ForwardValueOne_63(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void ForwardValueTwo_64(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void ForwardValueOne_65(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void NotifyThenCompleteOnError3_66(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void ForwardValueOne_67(float value)
		{
			Owner.NotifyValue(value);
		}

		/// <summary>
		/// Variant 1 Finish handler with the same shape as the other variant 1 Finish members:
		/// handler, then ExecuteCompletion, with failure sent to FailWithSecondary.
		/// </summary>
		internal void NotifyThenFinishOnError1_68(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWithSecondary(callbackError);
			}
		}

		internal void NotifyThenCompleteOnError3_69(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void ForwardValueOne_70(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void CompleteSignal_71()
		{
			Owner.ExecuteNext();
		}

		internal void FinishSignal_72()
		{
			Owner.ExecuteCompletion();
		}

		internal void NotifyThenFinishOnError2_73(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void CompleteSignal_74()
		{
			Owner.ExecuteNext();
		}

		internal void CompleteSignal_75()
		{
			Owner.ExecuteNext();
		}

		internal void CompleteSignal_76()
		{
			Owner.ExecuteNext();
		}

		/// <summary>
		/// A value forwarded here does not advance the chain; only the Complete and Finish members
		/// and the error handlers call ExecuteNext or ExecuteCompletion.
		/// </summary>
		internal void ForwardValueTwo_77(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void FinishSignal_78()
		{
			Owner.ExecuteCompletion();
		}

		internal void ForwardValueTwo_79(float value)
		{
			Owner.NotifyValueStep(value);
		}

		/// <summary>
		/// Variant 3 Complete handler: Continuation then ExecuteNext, with any exception from
		/// either handed to HandleFailure.
		/// </summary>
		internal void NotifyThenCompleteOnError3_80(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void ForwardValueTwo_81(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void ForwardValueTwo_82(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void FinishSignal_83()
		{
			Owner.ExecuteCompletion();
		}

		internal void ForwardValueTwo_84(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void ForwardValueOne_85(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void NotifyThenCompleteOnError3_86(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.HandleFailure(callbackError);
			}
		}

		internal void FinishSignal_87()
		{
			Owner.ExecuteCompletion();
		}

		internal void ForwardValueOne_88(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void FinishSignal_89()
		{
			Owner.ExecuteCompletion();
		}

		/// <summary>
		/// Ends the chain with ExecuteCompletion. Calling it again would call ExecuteCompletion
		/// again, because no flag here guards against repeat signals.
		/// </summary>
		internal void FinishSignal_90()
		{
			Owner.ExecuteCompletion();
		}

		internal void ForwardValueOne_91(float value)
		{
			Owner.NotifyValue(value);
		}

		internal void CompleteSignal_92()
		{
			Owner.ExecuteNext();
		}

		internal void CompleteSignal_93()
		{
			Owner.ExecuteNext();
		}

		internal void NotifyThenFinishOnError1_94(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				Owner.FailWithSecondary(callbackError);
			}
		}

		internal void ForwardValueTwo_95(float value)
		{
			Owner.NotifyValueStep(value);
		}

		internal void NotifyThenCompleteOnError2_96(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteNext();
			}
			catch (Exception callbackError)
			{
				Owner.FailWith(callbackError);
			}
		}

		internal void FinishSignal_97()
		{
			Owner.ExecuteCompletion();
		}

		/// <summary>
		/// Variant 3 Finish handler, matching the other variant 3 Finish members in order and
		/// failure sink.
		/// </summary>
		internal void NotifyThenFinishOnError3_98(Exception error)
		{
			try
			{
				Continuation.Invoke(error);
				Owner.ExecuteCompletion();
			}
			catch (Exception callbackError)
			{
				// The catch covers only the try block. An exception thrown by HandleFailure itself
				// is not caught and escapes to whoever invoked this handler.
				Owner.HandleFailure(callbackError);
			}
		}
	}
}
