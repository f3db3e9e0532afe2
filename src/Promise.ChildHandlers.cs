/*
 * Combines child asynchronous tasks into one owning promise and runs a cleanup action before a
 * result or error passes on. Each child reports through a ChildHandlers instance. A failure or
 * value goes to the owning promise only while it is still pending, so the first outcome wins. A
 * progress update is stored in the shared ChildProgress array, and the owner then gets the largest
 * stored value. ContinuationRunner holds an owner promise and an Action. Its methods run the
 * Action and then reject or resolve that owner, so the cleanup always happens before the error or
 * value is passed on.
 */
using System;
using System.Linq;

public partial class Promise<PromisedT> : PromiseBase<PromisedT>, IPromise<PromisedT>, IChainable, IBridgeHost
{
	private sealed partial class ChildSubscriber
	{
		private sealed partial class ChildHandlers
		{
			/// <summary>
			/// Forwards a child's failure to the combined promise. All the numbered Reject handlers
			/// in this class have the same body, so any of them can be wired to a child's error
			/// callback.
			/// </summary>
			internal void Reject1(Exception ex)
			{
				// Once the combined promise has resolved or rejected, later child errors are
				// dropped here instead of settling it a second time.
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			/// <summary>
			/// Records one child's progress and republishes the highest value seen across all
			/// children. Every numbered Report handler in this class behaves the same way.
			/// </summary>
			internal void Report1(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					// The slot is chosen by ChildIndex, so each child overwrites only its own
					// entry. The store must come before Max so the new value is counted.
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					// Example: with stored values [0.2, 0.7, 0.0] and child 2 reporting 0.5, the
					// array becomes [0.2, 0.7, 0.5] and 0.7 is reported. A child lowering its own
					// entry can lower the reported maximum only if that child held the maximum.
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			/// <summary>
			/// Passes the first child value to arrive on as the combined result, while the owner is
			/// still pending. Values from later children are ignored.
			/// </summary>
			internal void Resolve(PromisedT value)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Resolve(value);
				}
			}

			internal void Reject2(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			/// <summary>
			/// Same progress path as Report1. Reports arriving after settlement leave the
			/// ChildProgress array untouched.
			/// </summary>
			internal void Report2(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Report3(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Report4(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Report5(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Reject3(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Report6(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			/// <summary>
			/// Same first-failure-wins forwarding as Reject1.
			/// </summary>
			internal void Reject4(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Report7(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Reject5(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Report8(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Reject6(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Reject7(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Report9(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Reject8(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Reject9(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			/// <summary>
			/// Same as Report1: store this child's slot, then report the array maximum.
			/// </summary>
			internal void Report10(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Reject10(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Reject11(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Reject12(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Report11(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			/// <summary>
			/// Same as Reject1: forwards the error only while the combined promise is pending.
			/// </summary>
			internal void Reject13(Exception ex)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.Owner.Reject(ex);
				}
			}

			internal void Report12(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}

			internal void Report13(float progress)
			{
				if (this.Owner.Owner.CurState == PromiseState.Pending)
				{
					this.Owner.ChildProgress[this.ChildIndex] = progress;
					this.Owner.Owner.ReportProgress(this.Owner.ChildProgress.Max());
				}
			}
		}
	}

	private sealed partial class ContinuationRunner
	{
		/// <summary>
		/// The promise that receives the outcome after Action has run. It must be set before any
		/// Invoke or Resolve method is called.
		/// </summary>
		internal Promise<PromisedT> Owner;

		/// <summary>
		/// The cleanup callback that runs before an error or value is passed on. It must be
		/// non-null when an Invoke method runs.
		/// </summary>
		internal Action Action;

		/// <summary>
		/// Runs the cleanup and then rejects Owner with the incoming error. Every numbered
		/// InvokeGuarded method in this class shares this body.
		/// </summary>
		internal void InvokeGuarded1(Exception ex)
		{
			try
			{
				this.Action();
				// Rejecting after Action guarantees the cleanup has finished before anything
				// observing Owner sees the failure.
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				// If the cleanup itself throws, Owner is rejected with that callback error, and
				// the original error is not passed on.
				this.Owner.Reject(callbackError);
			}
		}

		/// <summary>
		/// Identical to InvokeGuarded1: cleanup first, then the original error, or the cleanup's
		/// own error if it throws.
		/// </summary>
		internal void InvokeGuarded2(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded3(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded4(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded5(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded6(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded7(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded8(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded9(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded10(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		/// <summary>
		/// Identical guarded cleanup-then-reject behaviour.
		/// </summary>
		internal void InvokeGuarded11(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded12(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded13(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded14(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded15(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded16(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded17(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		/// <summary>
		/// Identical guarded cleanup-then-reject behaviour.
		/// </summary>
		internal void InvokeGuarded18(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded19(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded20(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		internal void InvokeGuarded21(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		/// <summary>
		/// The success-path counterpart: runs the cleanup and then hands the value through
		/// unchanged. There is no try block, so an exception from Action propagates to the caller
		/// instead of rejecting Owner.
		/// </summary>
		internal PromisedT InvokeAndReturn(PromisedT value)
		{
			this.Action();
			return value;
		}

		/// <summary>
		/// Identical guarded cleanup-then-reject behaviour.
		/// </summary>
		internal void InvokeGuarded22(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		/// <summary>
		/// Resolves Owner directly with the value and does not run Action. Any cleanup for this
		/// path has to happen before this call, for example by InvokeAndReturn.
		/// </summary>
		internal void ResolveWith(PromisedT value)
		{
			this.Owner.Resolve(value);
		}

		internal void InvokeGuarded23(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}

		/// <summary>
		/// Last of the identical guarded handlers: Action runs, then Owner is rejected with either
		/// the incoming error or the cleanup's own error.
		/// </summary>
		internal void InvokeGuarded24(Exception ex)
		{
			try
			{
				this.Action();
				this.Owner.Reject(ex);
			}
			catch (Exception callbackError)
			{
				this.Owner.Reject(callbackError);
			}
		}
	}
}
