/*
 * Forwards loader signals to the owning PageLoader. Every Primary relay method, with or without an
 * exception, ends in Owner.ExecuteCompletion, and every Secondary one ends in Owner.ExecuteNext.
 * The fault handlers drop the exception they receive, so a failure moves the loader exactly as a
 * success on the same branch would. RouteBinding keeps a callback together with the host it
 * belongs to.
 */
using System;

public partial class PageLoader : IPromise2, AnimationBehaviour, IChainable, IBridgeHost
{
	private sealed partial class ConvertedRelay<ConvertedT>
	{
		internal void RunPrimary01()
		{
			Owner.ExecuteCompletion();
		}

		internal void RunSecondary01()
		{
			Owner.ExecuteNext();
		}

		/// <summary>
		/// The exception is neither inspected nor rethrown, so a primary fault still completes the
		/// loader.
		/// </summary>
		internal void HandlePrimaryFault01(Exception exception)
		{
			Owner.ExecuteCompletion();
		}

		/// <summary>
		/// A secondary fault likewise only advances to the next step.
		/// </summary>
		internal void HandleSecondaryFault01(Exception exception)
		{
			Owner.ExecuteNext();
		}

		internal void RunPrimary02()
		{
			Owner.ExecuteCompletion();
		}

		internal void HandleSecondaryFault02(Exception exception)
		{
			Owner.ExecuteNext();
		}

		internal void HandleSecondaryFault03(Exception exception)
		{
			Owner.ExecuteNext();
		}

		internal void RunSecondary02()
		{
			Owner.ExecuteNext();
		}

		internal void RunSecondary03()
		{
			Owner.ExecuteNext();
		}

		internal void RunPrimary03()
		{
			Owner.ExecuteCompletion();
		}

		internal void RunPrimary04()
		{
			Owner.ExecuteCompletion();
		}

		internal void RunSecondary04()
		{
			Owner.ExecuteNext();
		}

		internal void RunSecondary05()
		{
			Owner.ExecuteNext();
		}

		internal void HandlePrimaryFault02(Exception exception)
		{
			Owner.ExecuteCompletion();
		}

		internal void RunSecondary06()
		{
			Owner.ExecuteNext();
		}

		internal void RunSecondary07()
		{
			Owner.ExecuteNext();
		}

		internal void RunPrimary05()
		{
			Owner.ExecuteCompletion();
		}

		internal void HandleSecondaryFault04(Exception exception)
		{
			Owner.ExecuteNext();
		}

		internal void RunPrimary06()
		{
			Owner.ExecuteCompletion();
		}

		internal void HandlePrimaryFault03(Exception exception)
		{
			Owner.ExecuteCompletion();
		}

		internal void HandlePrimaryFault04(Exception exception)
		{
			Owner.ExecuteCompletion();
		}

		internal void RunSecondary08()
		{
			Owner.ExecuteNext();
		}

		internal void HandlePrimaryFault05(Exception exception)
		{
			Owner.ExecuteCompletion();
		}

		internal void RunSecondary09()
		{
			Owner.ExecuteNext();
		}

		internal void RunSecondary10()
		{
			Owner.ExecuteNext();
		}

		internal void RunPrimary07()
		{
			Owner.ExecuteCompletion();
		}

		internal void HandleSecondaryFault05(Exception exception)
		{
			Owner.ExecuteNext();
		}

		internal void RunPrimary08()
		{
			Owner.ExecuteCompletion();
		}

		internal void HandlePrimaryFault06(Exception exception)
		{
			Owner.ExecuteCompletion();
		}
	}

	/// <summary>
	/// Handler and Owner are set independently; nothing here checks that they match or are
	/// non-null.
	/// </summary>
	public struct RouteBinding
	{
		public Action Handler;

		public IBridgeHost Owner;
	}
}
