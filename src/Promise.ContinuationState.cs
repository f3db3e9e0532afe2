/*
 * Settles one promise in a chain, held as Owner, from either a success value or a failure. On
 * success, InvokeContinuation runs Continuation, passes that promise's progress on to Owner and
 * resolves or rejects Owner with its outcome. On failure, the handler-style methods check for a
 * Converter. With no Converter they reject Owner with the original exception. With one, they let
 * the promise it returns resolve Owner through SetConvertedResult. The one-line methods each pass
 * a single rejection or progress value straight to Owner, so each can be given as a separate
 * callback delegate. Owner, Continuation and Converter are the only state these methods use.
 */
using System;
using UnityEngine;
public partial class Promise<PromisedT> : PromiseBase<PromisedT>, IPromise<PromisedT>, IChainable, IBridgeHost {
	private sealed partial class ContinuationState<ConvertedT> {
		/// <summary>
		/// Error path with optional recovery. With no Converter, Owner fails with the same
		/// exception. Otherwise, Converter's promise resolves Owner through SetConvertedResult, and
		/// its failure goes to HandleRejection.
		/// </summary>
		internal void InvokeGuarded(Exception ex)
		{
			// Converter is optional, so a null one means no recovery and the failure is passed on
			// unchanged.
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				// Done registers both outcomes on the promise Converter returns. Owner is settled
				// only when that promise settles, not in this call.
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				// This rejects with the exception thrown by Converter or Done, not the original
				// ex. The catch also keeps a throwing handler from unwinding into whoever reported
				// the failure.
				this.Owner.Reject(rejection);
			}
		}
		/// <summary>
		/// Skips Converter entirely, so this failure is never offered for recovery even when a
		/// handler exists.
		/// </summary>
		internal void RejectNow(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void PassFailureOn(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void SignalRejection(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Works the same as InvokeGuarded, including the null Converter check and the catch that
		/// rejects Owner with the thrown exception.
		/// </summary>
		internal void GuardFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void RejectOwner(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Passes the value on with no scaling or clamping. For example, 0.5 reported here reaches
		/// Owner as 0.5.
		/// </summary>
		internal void PushProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void DeliverFault(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void ForwardProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void PassRejection(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Works the same as InvokeGuarded. A Converter that throws before returning a promise
		/// leaves ex unused and fails Owner with the thrown exception.
		/// </summary>
		internal void RouteFailureThroughHandler(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void FailOwner(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void AbortChain(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void RaiseFault(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Works the same as InvokeGuarded. When Converter recovers, Owner's result is the value of
		/// the promise Converter returns.
		/// </summary>
		internal void InvokeFailureHandler(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		/// <summary>
		/// Success path. Continuation maps the value to a new promise whose progress and outcome
		/// drive Owner. There is no try/catch here, so an exception thrown by Continuation itself
		/// reaches the caller instead of rejecting Owner.
		/// </summary>
		internal void InvokeContinuation(PromisedT value)
		{
			// Progress is attached before Done, so updates reported while the inner promise is
			// pending reach Owner through ForwardAdvance. A value then resolves Owner via
			// SetConvertedValue, and a failure rejects it via RelayError.
			this.Continuation(value).Progress(new Action<float>(this.ForwardAdvance)).Done(new Action<ConvertedT>(this.SetConvertedValue), new Action<Exception>(this.RelayError));
		}
		internal void ChainFailureHandler(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		/// <summary>
		/// Progress callback registered by InvokeContinuation; the inner promise's values reach
		/// Owner unchanged.
		/// </summary>
		internal void ForwardAdvance(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void ReportFault(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Works the same as InvokeGuarded: with no Converter it rejects, and otherwise it waits on
		/// the promise the Converter returns.
		/// </summary>
		internal void ApplyErrorHandler(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void PublishProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void NotifyFault(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void NotifyProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void EmitRejection(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void BubbleFailure(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void CompleteWithError(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Works the same as InvokeGuarded. Recovery only succeeds if Converter's promise resolves;
		/// if that promise fails, the failure goes to HandleRejection.
		/// </summary>
		internal void TryRecoverFailure(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void HandleFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void EmitProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Works the same as InvokeGuarded, so whether Owner recovers depends only on Converter
		/// being set and its promise resolving.
		/// </summary>
		internal void ContinueAfterFailure(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		/// <summary>
		/// Forwards progress to Owner unchanged, like the other progress methods.
		/// </summary>
		internal void RelayProgress2(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Works the same as InvokeGuarded: null Converter check, then a guarded Converter call.
		/// </summary>
		internal void SettleFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void SendProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void UpdateProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void TrackProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void CarryFault(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void DispatchFault(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void FailContinuation(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void RelayRejection(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void SendRejection(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void EscalateFailure(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Works the same as InvokeGuarded. It calls Converter once per call, and nothing here
		/// repeats the attempt.
		/// </summary>
		internal void RetryFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void ReturnFailure(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void ObserveFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void MapFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void ForwardFault(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void PassError(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void ShowProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Rejects Owner with ex unchanged and skips Converter.
		/// </summary>
		internal void PropagateError2(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void ProgressStep(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Works the same as InvokeGuarded. The exception Converter receives is the original ex,
		/// not wrapped.
		/// </summary>
		internal void WrapFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void AdvanceOwner(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void SurfaceProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void AnnounceProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void PushRejection(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void HandOffProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Works the same as InvokeGuarded, with the same null check and exception handling.
		/// </summary>
		internal void InterceptFailure(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void ReactToFailure(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void ConveyProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void ForwardRejection(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Works the same as InvokeGuarded. A resolved Converter promise turns the failure into a
		/// normal result for Owner.
		/// </summary>
		internal void ChainErrorResult(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		/// <summary>
		/// Works the same as InvokeGuarded: with no Converter it rejects, and otherwise it follows
		/// the Converter's promise.
		/// </summary>
		internal void FollowFailureChain(Exception ex)
		{
			if (this.Converter == null)
			{
				this.Owner.Reject(ex);
				return;
			}
			try
			{
				this.Converter(ex).Done(new Action<ConvertedT>(this.SetConvertedResult), new Action<Exception>(this.HandleRejection));
			}
			catch (Exception rejection)
			{
				this.Owner.Reject(rejection);
			}
		}
		internal void SurfaceFailure(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void RouteProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Failure callback from InvokeContinuation. It never consults Converter, so a failed
		/// continuation promise always rejects Owner with its own exception.
		/// </summary>
		internal void RelayError(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		internal void FeedProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Success callback for the promise Converter returns. For example, a Converter whose
		/// promise resolves to 0 makes 0 the result of Owner.
		/// </summary>
		internal void SetConvertedResult(ConvertedT value)
		{
			this.Owner.Resolve(value);
		}
		internal void StepProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		internal void ScaleProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Success callback from InvokeContinuation, resolving Owner with the value produced by the
		/// continuation's promise.
		/// </summary>
		internal void SetConvertedValue(ConvertedT value)
		{
			this.Owner.Resolve(value);
		}
		internal void DropToOwner(Exception ex)
		{
			this.Owner.Reject(ex);
		}
		/// <summary>
		/// Passes the progress value to Owner without change.
		/// </summary>
		internal void MarkProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
		/// <summary>
		/// Passes the progress value to Owner without change, like the other progress forwarders.
		/// </summary>
		internal void CarryProgress(float progress)
		{
			this.Owner.ReportProgress(progress);
		}
	}
}
