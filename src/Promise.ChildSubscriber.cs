/*
 * Links a subscriber to one child promise: a per-child handler object stores the subscriber and
 * the child's index, and its progress, value and error methods are handed to the child through a
 * chain of calls ending in a parameterless one.
 */
using System;

public partial class Promise<PromisedT> : PromiseBase<PromisedT>, IPromise<PromisedT>, IChainable, IBridgeHost
{
    private sealed partial class ChildSubscriber
    {
        /// <summary>
        /// Hooks the progress, resolve and reject notifications of a child promise up to this subscriber.
        /// </summary>
        /// <param name="child">The child promise to observe.</param>
        /// <param name="childIndex">The position of the child among its siblings.</param>
        internal void SubscribeChild(PromiseBase<PromisedT> child, int childIndex)
        {
            // One handler per call keeps each child's index separate, since callbacks from
            // different children would otherwise share the same fields.
            ChildHandlers handlers = new ChildHandlers();
            handlers.Owner = this;
            handlers.ChildIndex = childIndex;
            child.Progress(new Action<float>(handlers.Report1))
                .Subscribe(new Action<PromisedT>(handlers.Resolve))
                .Catch(new Action<Exception>(handlers.Reject12))
                .Done();
        }

        private sealed partial class ChildHandlers
        {
            internal int ChildIndex;
            internal ChildSubscriber Owner;

            public ChildHandlers()
            {
            }
        }
    }
}
