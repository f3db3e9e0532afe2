/*
 * Keeps pending waits in a linked list, each pairing a condition with a PageLoader promise and
 * with the clock time and frame count at which it was queued. The Enqueue, Wait and Schedule
 * methods append entries at the tail. The Tick, Step, Advance and Pump methods move the shared
 * clock forward and walk the list from the head, refreshing each entry's Row with its elapsed time
 * and frame count before calling its condition. An entry leaves the list once its condition
 * returns true or throws, after its promise has been told which. The Fail and Fault methods find
 * an entry by its promise's Id value and fail it with a PromiseException.
 * Every member reads and writes the same list and clock fields, and none of them takes a lock.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Queuing never evaluates a condition. Even a condition that is already true waits until the next
/// tick call, and it is measured from the time and frame held at the moment it was queued.
/// </summary>
public class TimerScheduler : ITimerScheduler
{
	/// <summary>
	/// Passes the caller's predicate through PredicateCapture.AcceptsItem to WaitUntil, so the
	/// entry completes on the first tick where the predicate returns true. Anything the predicate
	/// throws reaches the tick loop's catch and fails the promise.
	/// </summary>
	public IPromise2 WaitUntilTrue(Func<Row, bool> predicate)
	{
		// A fresh capture per call, so each entry keeps its own predicate and calls never share
		// one.
		PredicateCapture capture = new PredicateCapture();
		capture.predicate = predicate;
		return this.WaitUntil(capture.AcceptsItem);
	}

	/// <summary>
	/// Builds the general entry shape that every public enqueue method repeats: a new PageLoader as
	/// the promise, the current time in StartTime, the current frame in StartFrame and a default Row. A
	/// null predicate is accepted here. Its first Invoke then throws inside the tick loop's try,
	/// and that fails the promise on the next tick.
	/// </summary>
	public IPromise2 EnqueueCallback(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		// Start time for elapsed-time math. For example, an entry queued at currentTime 3.0 sees
		// elapsed 0.5 once ticks have brought currentTime to 3.5.
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		// Start frame. The tick loop subtracts it from currentFrame, so the frame count starts at
		// 0 for the entry.
		entry.StartFrame = this.currentFrame;
		// Appending at the tail keeps evaluation in queue order within a tick. An entry added
		// while a tick is walking the list is reached later in that same walk.
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Looks the promise up through FindWaiting. If an entry matches, it fails that entry's promise
	/// with a PromiseException, unlinks the entry and returns true. If nothing matches, the list is
	/// left unchanged and it returns false.
	/// </summary>
	public bool FailPendingEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindWaiting(promise);
		if (node == null)
		{
			return false;
		}
		// The message is built at call time by RsaTextCodec.Decode from the byte array. The
		// promise is failed while its entry is still linked, and unlinking follows.
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 74, 38, 167, 14, 84, 249, 251, 33, 207, 67, 54, 144, 252, 179, 9, 125, 125, 82, 47, 165, 19, 8, 157, 116, 64, 249, 232, 181, 240, 188, 229, 221, 4, 133, 84, 148, 65, 37, 216, 170, 225, 23, 229, 147, 193, 248, 5, 36, 207, 1, 123, 247, 134, 16, 46, 20, 27, 203, 251, 102, 11, 17, 142, 201, 228, 40, 125, 89, 33, 88, 251, 78, 185, 164, 43, 49, 9, 133, 64, 155, 214, 100, 203, 41, 98, 248, 7, 132, 88, 168, 184, 4, 243, 10, 171, 132, 66, 86, 130, 216, 47, 14, 196, 160, 112, 222, 14, 150, 253, 42, 8, 114, 57, 74, 60, 168, 226, 154, 45, 180, 189, 180, 105, 20, 18, 181, 213, 74 }, false)));
		// Removing by node needs no second search, and the node is known to be in this list
		// because FindWaiting just returned it.
		this.waiting.Remove(node);
		return true;
	}

	/// <summary>
	/// One tick. It adds deltaTime to the clock, bumps the frame counter, then visits every entry
	/// in queue order. Each entry's Row is refreshed and its condition is evaluated. An entry that
	/// throws is failed and unlinked, an entry that returns true is completed and unlinked, and any
	/// other entry stays for the next tick. Most other tick methods repeat this body and differ
	/// only in whether the frame moves.
	/// </summary>
	public void AdvanceClock(float deltaTime)
	{
		// Time accumulates in a float, so after very long runs small deltas add with less
		// precision. Elapsed values stay differences of two such sums.
		this.currentTime += deltaTime;
		this.currentFrame++;
		// The walk holds the next node itself rather than an enumerator, so unlinking entries
		// during the walk does not break it.
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			// Seconds since the entry was queued. For example, StartTime 3.0 and currentTime 3.5 give
			// 0.5.
			float elapsed = this.currentTime - entry.StartTime;
			// Time since this entry's previous tick, because the Row still holds last tick's
			// elapsed value here. For example, 0.75 now and 0.5 before give 0.25. This line must
			// run before the next one overwrites that value.
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			// Stores this tick's elapsed value, both for the condition call below and for the
			// delta computed on the next tick.
			entry.TimeData.ElapsedTime = elapsed;
			// Frames since queuing. For example, an entry queued at frame 10 reads 3 when
			// currentFrame is 13.
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				// Only the condition call is guarded. A null Predicate also throws here and is
				// handled by the catch like any other failure.
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				// The caught exception itself goes to the promise through Reject.
				// The entry is not evaluated again.
				entry.Promise.Reject(ex);
				// The helper unlinks the entry and returns its successor. The continue then skips
				// the result check, because result was never assigned.
				node = this.TakeNode(node);
				continue;
			}
			if (result)
			{
				// The completion call sits outside the try. If it throws, the exception leaves the
				// whole tick, the entry stays linked, and later entries are not visited this tick.
				entry.Promise.Resolve();
				// Next is read only after the completion call has returned, so changes it made to
				// the list further on are seen.
				node = this.ClearNode(node);
			}
			else
			{
				// A false result keeps the entry. Its Row keeps this tick's values for the next
				// delta.
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Goes through EnqueueAction with ClearsBound, which completes once elapsed reaches the
	/// threshold. With threshold 1.5 and ticks of 0.5, it completes on the third tick.
	/// </summary>
	public IPromise2 ScheduleDelayed(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueAction(capture.ClearsBound);
	}

	/// <summary>
	/// Reads Next before unlinking, because a node removed from a LinkedList no longer points at
	/// its successor. The node must belong to waiting, or Remove throws InvalidOperationException.
	/// The other node helpers below repeat this body.
	/// </summary>
	private LinkedListNode<FilterOptions> RemoveNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Goes through EnqueueJob with NotYetAtLimit, which is true while elapsed is still below the
	/// threshold. With threshold 2 and a first tick of 0.5, elapsed is 0.5, so the entry completes
	/// on that first tick.
	/// </summary>
	public IPromise2 ScheduleSpan(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueJob(capture.NotYetAtLimit);
	}

	/// <summary>
	/// Queues the same NotYetAtLimit condition through the same EnqueueJob as ScheduleSpan, so both
	/// methods complete under identical rules.
	/// </summary>
	public IPromise2 ScheduleWindow(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueJob(capture.NotYetAtLimit);
	}

	/// <summary>
	/// Same tick as AdvanceClock, including the frame bump. ReleaseNode and EvictNode do the
	/// unlinking here, and both have the same body.
	/// </summary>
	public void AdvanceClockBy(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.ReleaseNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.EvictNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Advances time but leaves currentFrame as it was. Elapsed time still grows, while each
	/// entry's frame count stays frozen. For example, an entry queued at frame 5 keeps reading 2 at
	/// frame 7 for as many of these calls as are made.
	/// </summary>
	public void AdvanceClockSilently(float deltaTime)
	{
		this.currentTime += deltaTime;
		// Adding zero leaves the frame counter untouched, which is what freezes the frame field
		// for every entry.
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.ClearNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.PopNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Frame-advancing tick. ClearNode handles the throw path and UnlinkNode the completion path.
	/// </summary>
	public void AdvanceTimers(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.ClearNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.UnlinkNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Goes through EnqueueTask with PredicateCapture.Negates, so the entry completes on the first
	/// tick where the caller's predicate returns false.
	/// </summary>
	public IPromise2 WaitWhile(Func<Row, bool> predicate)
	{
		PredicateCapture capture = new PredicateCapture();
		capture.predicate = predicate;
		return this.EnqueueTask(capture.Negates);
	}

	/// <summary>
	/// Frame-advancing tick that unlinks through DiscardNode on a throw and through TakeNode on
	/// completion.
	/// </summary>
	public void AdvanceEntries(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.DiscardNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.TakeNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Linear scan from the head that returns the first entry whose promise has an
	/// Id equal to the argument's. It matches by Equals, not by reference, and
	/// returns null when the list is empty or nothing matches. On a non-empty list, a null promise
	/// throws NullReferenceException. The other Find helpers repeat this body.
	/// </summary>
	private LinkedListNode<FilterOptions> FindTracked(IPromise2 promise)
	{
		for (LinkedListNode<FilterOptions> node = this.waiting.First; node != null; node = node.Next)
		{
			if (node.Value.Promise.Id.Equals(promise.Id))
			{
				return node;
			}
		}
		return null;
	}

	/// <summary>
	/// Enqueue with the shared entry shape. ScheduleLater and ScheduleFor route their threshold
	/// conditions through here.
	/// </summary>
	public IPromise2 EnqueueWork(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Frame-advancing tick that unlinks through UnlinkNode on a throw and through EvictNode on
	/// completion.
	/// </summary>
	public void StepClock(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.UnlinkNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.EvictNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Goes through EnqueueStep with MeetsBound, so the entry completes when elapsed is at least
	/// the threshold. With threshold 1.0 and ticks of 0.25, it completes on the fourth tick,
	/// because 1.0 &gt;= 1.0.
	/// </summary>
	public IPromise2 ScheduleEvery(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueStep(capture.MeetsBound);
	}

	/// <summary>
	/// Frame-advancing tick that unlinks through PopNode on a throw and through DetachNode on
	/// completion.
	/// </summary>
	public void StepTimers(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.PopNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.DetachNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Same unlink-and-return-successor step as RemoveNode. It is the helper used most often by the
	/// tick methods.
	/// </summary>
	private LinkedListNode<FilterOptions> UnlinkNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Enqueue used by ScheduleDelayed, ScheduleBurst and ScheduleRecurring.
	/// </summary>
	public IPromise2 EnqueueAction(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Enqueue with the shared entry shape and no wrapping. The caller's predicate is stored as
	/// given.
	/// </summary>
	public IPromise2 EnqueuePredicate(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Promise lookup used by FaultStrayEntry. It scans and matches exactly as FindTracked does.
	/// </summary>
	private LinkedListNode<FilterOptions> FindActive(IPromise2 promise)
	{
		for (LinkedListNode<FilterOptions> node = this.waiting.First; node != null; node = node.Next)
		{
			if (node.Value.Promise.Id.Equals(promise.Id))
			{
				return node;
			}
		}
		return null;
	}

	/// <summary>
	/// Enqueue used by ScheduleAt.
	/// </summary>
	public IPromise2 EnqueueSequence(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Frame-advancing tick that uses UnlinkNode on both the throw path and the completion path.
	/// </summary>
	public void StepEntries(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.UnlinkNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.UnlinkNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Promise lookup used by FaultAbsentEntry, with the same first-match scan.
	/// </summary>
	private LinkedListNode<FilterOptions> FindQueued(IPromise2 promise)
	{
		for (LinkedListNode<FilterOptions> node = this.waiting.First; node != null; node = node.Next)
		{
			if (node.Value.Promise.Id.Equals(promise.Id))
			{
				return node;
			}
		}
		return null;
	}

	/// <summary>
	/// Enqueue used by ScheduleEvery.
	/// </summary>
	public IPromise2 EnqueueStep(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Unlinks the node and returns its successor, the same as the other node helpers.
	/// </summary>
	private LinkedListNode<FilterOptions> DetachNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Time-only tick, so the frame stays put. It unlinks through UnlinkNode on a throw and through
	/// DiscardNode on completion.
	/// </summary>
	public void StepSilently(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.UnlinkNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.DiscardNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Unlinks the node and returns its successor. TickSilently uses it on completion.
	/// </summary>
	private LinkedListNode<FilterOptions> DropNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Enqueue with the shared entry shape. The predicate is stored unwrapped.
	/// </summary>
	public IPromise2 EnqueueCondition(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Goes through EnqueueWork with ReachesCeiling, which completes once elapsed is at least the
	/// threshold. With threshold 0.3 and a first tick of 0.5, it completes on that first tick.
	/// </summary>
	public IPromise2 ScheduleLater(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueWork(capture.ReachesCeiling);
	}

	/// <summary>
	/// Promise lookup used by FaultLostEntry.
	/// </summary>
	private LinkedListNode<FilterOptions> FindScheduled(IPromise2 promise)
	{
		for (LinkedListNode<FilterOptions> node = this.waiting.First; node != null; node = node.Next)
		{
			if (node.Value.Promise.Id.Equals(promise.Id))
			{
				return node;
			}
		}
		return null;
	}

	/// <summary>
	/// Promise lookup used by FailPendingEntry.
	/// </summary>
	private LinkedListNode<FilterOptions> FindWaiting(IPromise2 promise)
	{
		for (LinkedListNode<FilterOptions> node = this.waiting.First; node != null; node = node.Next)
		{
			if (node.Value.Promise.Id.Equals(promise.Id))
			{
				return node;
			}
		}
		return null;
	}

	/// <summary>
	/// Promise lookup shared by FaultMissingEntry and FaultOrphanEntry.
	/// </summary>
	private LinkedListNode<FilterOptions> FindPending(IPromise2 promise)
	{
		for (LinkedListNode<FilterOptions> node = this.waiting.First; node != null; node = node.Next)
		{
			if (node.Value.Promise.Id.Equals(promise.Id))
			{
				return node;
			}
		}
		return null;
	}

	/// <summary>
	/// Frame-advancing tick with the same helpers as AdvanceClock: TakeNode on a throw and
	/// ClearNode on completion.
	/// </summary>
	public void TickTimers(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.TakeNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.ClearNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Goes through EnqueueAction with TrailsLimit, which is true while elapsed is below the
	/// threshold. The entry therefore completes on the first tick that leaves elapsed under the
	/// threshold.
	/// </summary>
	public IPromise2 ScheduleBurst(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueAction(capture.TrailsLimit);
	}

	/// <summary>
	/// Goes through EnqueueTimed with PredicateCapture.RejectsTick, so the entry completes on the
	/// first tick where the caller's predicate returns false.
	/// </summary>
	public IPromise2 ScheduleTimed(Func<Row, bool> predicate)
	{
		PredicateCapture capture = new PredicateCapture();
		capture.predicate = predicate;
		return this.EnqueueTimed(capture.RejectsTick);
	}

	/// <summary>
	/// Enqueue used by ScheduleSpan and ScheduleWindow.
	/// </summary>
	public IPromise2 EnqueueJob(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Unlinks the node and returns its successor. Several ticks use it on both the throw path and
	/// the completion path.
	/// </summary>
	private LinkedListNode<FilterOptions> EvictNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Enqueue used by ScheduleTimed.
	/// </summary>
	public IPromise2 EnqueueTimed(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Time-only tick that unlinks through RemoveNode on a throw and through DropNode on
	/// completion.
	/// </summary>
	public void TickSilently(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.RemoveNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.DropNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Frame-advancing tick that unlinks through EvictNode on a throw and through DiscardNode on
	/// completion.
	/// </summary>
	public void TickEntries(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.EvictNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.DiscardNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Goes through EnqueueTask with CatchesBound, so the entry completes once elapsed is at least
	/// the threshold.
	/// </summary>
	public IPromise2 ScheduleSlice(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueTask(capture.CatchesBound);
	}

	/// <summary>
	/// Goes through EnqueueTask with AboveBound. Despite its name, that check is inclusive: with
	/// threshold 2, an elapsed value of exactly 2 completes the entry.
	/// </summary>
	public IPromise2 ScheduleInterval(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueTask(capture.AboveBound);
	}

	/// <summary>
	/// Unlinks the node and returns its successor.
	/// </summary>
	private LinkedListNode<FilterOptions> DiscardNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Frame-advancing tick that unlinks through EvictNode on a throw and through ReleaseNode on
	/// completion.
	/// </summary>
	public void TickClock(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.EvictNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.ReleaseNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Looks the promise up through FindPending. On a match, it fails the promise with a
	/// PromiseException built from its own byte array, then unlinks the entry and returns false.
	/// With no match it returns true and changes nothing.
	/// </summary>
	public bool FaultMissingEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindPending(promise);
		if (node == null)
		{
			return true;
		}
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 79, 216, 180, 80, 80, 7, 77, 179, 210, 195, 64, 222, 161, 198, 9, 27, 17, 121, 249, 84, 54, 162, 172, 140, 209, 145, 25, 216, 100, 214, 132, 201, 177, 38, 221, 94, 22, 170, 102, 244, 101, 125, 182, 226, 34, 232, 19, 163, 29, 133, 109, 253, 98, 177, 229, 240, 230, 20, 10, 209, 129, 188, 207, 216, 226, 191, 160, 108, 96, 25, 121, 40, 218, 147, 3, 70, 43, 234, 36, 230, 90, 247, 93, 33, 108, 166, 227, 253, 99, 29, 229, 48, 157, 152, 123, 171, 175, 69, 130, 163, 176, 177, 9, 251, 172, 131, 64, 185, 85, 163, 187, 33, 98, 45, 184, 223, 17, 174, 149, 236, 113, 193, 208, 112, 219, 105, 137, 82 }, false)));
		this.waiting.Remove(node);
		return false;
	}

	/// <summary>
	/// Unlinks the node and returns its successor.
	/// </summary>
	private LinkedListNode<FilterOptions> ReleaseNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Looks the promise up through FindQueued. A matched entry is failed and unlinked, and the
	/// method returns false. With no match it returns true.
	/// </summary>
	public bool FaultAbsentEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindQueued(promise);
		if (node == null)
		{
			return true;
		}
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 107, 203, 127, 155, 74, 116, 174, 87, 170, 52, 26, 158, 254, 218, 252, 187, 116, 169, 131, 59, 90, 69, 199, 91, 251, 184, 127, 184, 92, 189, 179, 62, 251, 103, 236, 105, 102, 220, 20, 169, 6, 57, 146, 130, 226, 42, 171, 7, 37, 196, 225, 167, 5, 189, 99, 151, 125, 123, 152, 225, 91, 146, 1, 176, 27, 68, 17, 60, 92, 193, 44, 40, 155, 250, 199, 196, 224, 243, 49, 0, 17, 77, 23, 103, 232, 246, 181, 88, 151, 230, 22, 229, 167, 190, 77, 196, 94, 48, 158, 139, 229, 137, 93, 73, 17, 87, 12, 27, 30, 57, 87, 181, 91, 253, 102, 248, 173, 158, 61, 166, 104, 223, 83, 29, 82, 166, 91, 143 }, false)));
		this.waiting.Remove(node);
		return false;
	}

	/// <summary>
	/// Unlinks the node and returns its successor. AdvanceClock, TickTimers and PumpClock use it.
	/// </summary>
	private LinkedListNode<FilterOptions> TakeNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Enqueue used by WaitWhile, ScheduleSlice, ScheduleInterval and EnqueueWhenTrue.
	/// </summary>
	public IPromise2 EnqueueTask(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Goes through EnqueueAction with PredicateCapture.RejectsRecord, so the entry completes on
	/// the first tick where the caller's predicate is false.
	/// </summary>
	public IPromise2 ScheduleRecurring(Func<Row, bool> predicate)
	{
		PredicateCapture capture = new PredicateCapture();
		capture.predicate = predicate;
		return this.EnqueueAction(capture.RejectsRecord);
	}

	/// <summary>
	/// Time-only tick that unlinks through PopNode on a throw and through UnlinkNode on completion.
	/// </summary>
	public void TickQuiet(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.PopNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.UnlinkNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Time-only tick that unlinks through DetachNode on a throw and through RemoveNode on
	/// completion.
	/// </summary>
	public void PumpTimers(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.DetachNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.RemoveNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Unlinks the node and returns its successor.
	/// </summary>
	private LinkedListNode<FilterOptions> PopNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Enqueue with the shared entry shape. The predicate is stored unwrapped.
	/// </summary>
	public IPromise2 EnqueueRepeat(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Looks the promise up through FindScheduled. A matched entry is failed with a
	/// PromiseException and unlinked, and the method returns false. With no match it returns true.
	/// </summary>
	public bool FaultLostEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindScheduled(promise);
		if (node == null)
		{
			return true;
		}
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 56, 223, 70, 69, 229, 175, 147, 170, 16, 74, 197, 30, 133, 125, 67, 172, 211, 164, 90, 118, 94, 188, 13, 109, 172, 8, 212, 14, 171, 250, 98, 118, 151, 1, 10, 67, 179, 17, 154, 29, 40, 117, 13, 104, 144, 83, 173, 15, 171, 25, 178, 16, 86, 76, 99, 209, 165, 153, 185, 5, 235, 28, 19, 136, 221, 10, 90, 36, 181, 25, 38, 182, 29, 77, 86, 12, 197, 114, 58, 54, 211, 112, 67, 232, 41, 37, 74, 90, 101, 65, 212, 35, 40, 142, 116, 74, 19, 26, 163, 163, 63, 125, 250, 84, 85, 219, 24, 227, 199, 41, 208, 82, 88, 161, 162, 244, 152, 37, 193, 223, 1, 101, 71, 241, 150, 237, 222, 93 }, false)));
		this.waiting.Remove(node);
		return false;
	}

	/// <summary>
	/// Looks the promise up through FindTracked. A matched entry is failed and unlinked, and the
	/// method returns false. With no match it returns true.
	/// </summary>
	public bool FaultUnknownEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindTracked(promise);
		if (node == null)
		{
			return true;
		}
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 78, 177, 213, 207, 68, 94, 159, 47, 167, 37, 230, 169, 189, 12, 126, 172, 109, 185, 101, 155, 178, 12, 156, 189, 19, 88, 152, 102, 9, 149, 97, 68, 28, 201, 96, 239, 237, 99, 180, 10, 94, 65, 85, 125, 180, 36, 67, 95, 188, 110, 81, 250, 220, 189, 165, 70, 172, 7, 9, 211, 148, 128, 184, 219, 224, 6, 249, 195, 106, 4, 71, 252, 210, 97, 59, 140, 86, 48, 242, 205, 56, 14, 101, 194, 91, 221, 237, 67, 246, 25, 96, 127, 224, 106, 181, 153, 182, 20, 191, 44, 176, 11, 170, 50, 50, 165, 223, 238, 12, 146, 222, 39, 72, 85, 10, 70, 60, 231, 150, 237, 67, 72, 38, 179, 210, 140, 198, 235 }, false)));
		this.waiting.Remove(node);
		return false;
	}

	/// <summary>
	/// Enqueue that WaitUntilTrue, ScheduleOnce and WaitFor build on. Its caller's predicate
	/// decides completion directly.
	/// </summary>
	public IPromise2 WaitUntil(Func<Row, bool> predicate)
	{
		PageLoader promise = new PageLoader();
		FilterOptions entry = new FilterOptions();
		entry.StartTime = this.currentTime;
		entry.Promise = promise;
		entry.TimeData = default(Row);
		entry.Predicate = predicate;
		entry.StartFrame = this.currentFrame;
		this.waiting.AddLast(entry);
		return promise;
	}

	/// <summary>
	/// Looks the promise up through FindActive. A matched entry is failed and unlinked, and the
	/// method returns true. With no match it returns false.
	/// </summary>
	public bool FaultStrayEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindActive(promise);
		if (node == null)
		{
			return false;
		}
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 64, 110, 0, 157, 170, 136, 181, 31, 13, 91, 44, 105, 136, 64, 188, 255, 46, 104, 52, 97, 44, 120, 230, 205, 113, 250, 109, 31, 35, 216, 249, 166, 63, 208, 22, 72, 97, 96, 46, 251, 39, 2, 41, 96, 74, 54, 47, 86, 92, 33, 19, 240, 109, 247, 12, 73, 177, 48, 208, 3, 70, 1, 173, 2, 237, 61, 132, 105, 184, 167, 217, 83, 77, 245, 196, 209, 244, 72, 46, 129, 207, 219, 162, 216, 1, 70, 67, 28, 122, 129, 161, 134, 247, 33, 48, 222, 207, 27, 125, 20, 237, 177, 251, 160, 78, 195, 214, 59, 212, 233, 112, 219, 130, 7, 97, 61, 242, 77, 75, 41, 194, 237, 73, 150, 46, 210, 166, 78 }, false)));
		this.waiting.Remove(node);
		return true;
	}

	/// <summary>
	/// Goes through WaitUntil with PredicateCapture.RejectsFrame, so the entry completes on the
	/// first tick where the caller's predicate returns false.
	/// </summary>
	public IPromise2 ScheduleOnce(Func<Row, bool> predicate)
	{
		PredicateCapture capture = new PredicateCapture();
		capture.predicate = predicate;
		return this.WaitUntil(capture.RejectsFrame);
	}

	/// <summary>
	/// Time-only tick that unlinks through DetachNode on a throw and through ReleaseNode on
	/// completion.
	/// </summary>
	public void PumpSilently(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.DetachNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.ReleaseNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Goes through EnqueueTask with AcceptsItem, so it completes under the same rule as
	/// WaitUntilTrue.
	/// </summary>
	public IPromise2 EnqueueWhenTrue(Func<Row, bool> predicate)
	{
		PredicateCapture capture = new PredicateCapture();
		capture.predicate = predicate;
		return this.EnqueueTask(capture.AcceptsItem);
	}

	/// <summary>
	/// Unlinks the node and returns its successor.
	/// </summary>
	private LinkedListNode<FilterOptions> ClearNode(LinkedListNode<FilterOptions> node)
	{
		LinkedListNode<FilterOptions> removed = node;
		node = node.Next;
		this.waiting.Remove(removed);
		return node;
	}

	/// <summary>
	/// Looks the promise up through FindPending, the same lookup FaultMissingEntry uses. A matched
	/// entry is failed and unlinked, and the method returns true. It also returns true when nothing
	/// matches.
	/// </summary>
	public bool FaultOrphanEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindPending(promise);
		if (node == null)
		{
			return true;
		}
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 126, 13, 145, 40, 83, 61, 210, 26, 192, 157, 115, 184, 241, 234, 41, 164, 190, 229, 73, 93, 54, 219, 232, 158, 35, 48, 242, 77, 170, 155, 235, 154, 120, 201, 41, 10, 33, 100, 165, 124, 20, 253, 140, 213, 188, 220, 82, 62, 4, 146, 121, 94, 35, 86, 170, 191, 107, 33, 46, 17, 230, 151, 69, 56, 104, 220, 202, 116, 45, 30, 141, 100, 152, 39, 242, 55, 27, 87, 232, 85, 205, 239, 58, 195, 47, 25, 177, 58, 235, 232, 116, 7, 100, 96, 29, 195, 111, 120, 124, 238, 6, 0, 177, 68, 188, 0, 204, 207, 196, 85, 29, 122, 90, 129, 184, 133, 128, 24, 120, 193, 200, 129, 96, 37, 196, 56, 92, 186 }, false)));
		this.waiting.Remove(node);
		return true;
	}

	/// <summary>
	/// Goes through EnqueueSequence with NotYetAtLimit, which completes on the first tick where
	/// elapsed is still below the threshold.
	/// </summary>
	public IPromise2 ScheduleAt(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueSequence(capture.NotYetAtLimit);
	}

	/// <summary>
	/// Looks the promise up through FindTracked. A matched entry is failed and unlinked, and the
	/// method returns true. With no match it returns false.
	/// </summary>
	public bool FaultRogueEntry(IPromise2 promise)
	{
		LinkedListNode<FilterOptions> node = this.FindTracked(promise);
		if (node == null)
		{
			return false;
		}
		node.Value.Promise.Reject(new PromiseException(RsaTextCodec.Decode(new byte[] { 22, 163, 40, 155, 208, 98, 240, 112, 50, 195, 32, 132, 86, 228, 27, 63, 247, 5, 72, 239, 0, 10, 77, 159, 95, 8, 27, 34, 223, 170, 51, 245, 248, 64, 215, 126, 252, 68, 245, 83, 211, 33, 174, 75, 126, 202, 97, 203, 1, 94, 4, 103, 104, 104, 250, 98, 166, 215, 178, 245, 12, 177, 94, 105, 111, 143, 126, 7, 100, 64, 29, 148, 124, 212, 233, 159, 202, 187, 33, 7, 252, 174, 80, 53, 166, 134, 222, 129, 212, 174, 171, 59, 174, 98, 156, 45, 44, 134, 105, 251, 21, 24, 0, 108, 77, 193, 18, 234, 9, 130, 203, 105, 163, 59, 7, 221, 250, 29, 136, 4, 12, 192, 167, 24, 38, 60, 76, 119 }, false)));
		this.waiting.Remove(node);
		return true;
	}

	/// <summary>
	/// Goes through EnqueueWork with UnderBound, which is true while elapsed stays below the
	/// threshold.
	/// </summary>
	public IPromise2 ScheduleFor(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.EnqueueWork(capture.UnderBound);
	}

	/// <summary>
	/// Time-only tick that uses TakeNode on both the throw path and the completion path.
	/// </summary>
	public void PumpClock(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.TakeNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.TakeNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Frame-advancing tick that uses RemoveNode on both the throw path and the completion path.
	/// </summary>
	public void PumpEntries(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame++;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.RemoveNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.RemoveNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Goes through WaitUntil with ReachedBound. With threshold 2.0 and ticks of 0.5, elapsed reads
	/// 0.5, 1.0, 1.5 and 2.0, so the entry completes on the fourth tick.
	/// </summary>
	public IPromise2 WaitFor(float threshold)
	{
		ThresholdCapture capture = new ThresholdCapture();
		capture.threshold = threshold;
		return this.WaitUntil(capture.ReachedBound);
	}

	/// <summary>
	/// Time-only tick that unlinks through EvictNode on a throw and through DetachNode on
	/// completion.
	/// </summary>
	public void PumpQuiet(float deltaTime)
	{
		this.currentTime += deltaTime;
		this.currentFrame += 0;
		LinkedListNode<FilterOptions> node = this.waiting.First;
		while (node != null)
		{
			FilterOptions entry = node.Value;
			float elapsed = this.currentTime - entry.StartTime;
			entry.TimeData.DeltaTime = elapsed - entry.TimeData.ElapsedTime;
			entry.TimeData.ElapsedTime = elapsed;
			entry.TimeData.ElapsedFrames = this.currentFrame - entry.StartFrame;
			bool result;
			try
			{
				result = entry.Predicate.Invoke(entry.TimeData);
			}
			catch (Exception ex)
			{
				entry.Promise.Reject(ex);
				node = this.EvictNode(node);
				continue;
			}
			if (result)
			{
				entry.Promise.Resolve();
				node = this.DetachNode(node);
			}
			else
			{
				node = node.Next;
			}
		}
	}

	/// <summary>
	/// Entries in queue order. Only the enqueue methods add to it, and only the tick, Fail and
	/// Fault methods remove from it.
	/// </summary>
	private readonly LinkedList<FilterOptions> waiting = new LinkedList<FilterOptions>();

	/// <summary>
	/// Total of every deltaTime passed to a tick. New entries copy it into StartTime.
	/// </summary>
	private float currentTime;

	/// <summary>
	/// Counts only the frame-advancing ticks. New entries copy it into StartFrame.
	/// </summary>
	private int currentFrame;

	/// <summary>
	/// Holds one threshold for a single entry. Its methods compare the entry's Row value
	/// ElapsedTime, which the tick loop has just set to elapsed time, against that
	/// threshold.
	/// </summary>
	private sealed class ThresholdCapture
	{
		/// <summary>
		/// True once elapsed reaches the threshold, inclusive. For example, 1.0 &gt;= 1.0 passes.
		/// </summary>
		internal bool ReachesCeiling(Row row)
		{
			return row.ElapsedTime >= this.threshold;
		}

		/// <summary>
		/// The negation of the inclusive check, so it holds only while elapsed is strictly below
		/// the threshold.
		/// </summary>
		internal bool TrailsLimit(Row row)
		{
			return !(row.ElapsedTime >= this.threshold);
		}

		/// <summary>
		/// Same strict below-threshold check as TrailsLimit.
		/// </summary>
		internal bool NotYetAtLimit(Row row)
		{
			return !(row.ElapsedTime >= this.threshold);
		}

		/// <summary>
		/// Inclusive reached-threshold check, used by WaitFor.
		/// </summary>
		internal bool ReachedBound(Row row)
		{
			return row.ElapsedTime >= this.threshold;
		}

		/// <summary>
		/// Inclusive reached-threshold check, used by ScheduleDelayed.
		/// </summary>
		internal bool ClearsBound(Row row)
		{
			return row.ElapsedTime >= this.threshold;
		}

		/// <summary>
		/// Inclusive reached-threshold check, used by ScheduleSlice.
		/// </summary>
		internal bool CatchesBound(Row row)
		{
			return row.ElapsedTime >= this.threshold;
		}

		/// <summary>
		/// Inclusive despite its name, so equality completes the entry.
		/// </summary>
		internal bool AboveBound(Row row)
		{
			return row.ElapsedTime >= this.threshold;
		}

		/// <summary>
		/// Inclusive reached-threshold check, used by ScheduleEvery.
		/// </summary>
		internal bool MeetsBound(Row row)
		{
			return row.ElapsedTime >= this.threshold;
		}

		/// <summary>
		/// Strict below-threshold check, used by ScheduleFor.
		/// </summary>
		internal bool UnderBound(Row row)
		{
			return !(row.ElapsedTime >= this.threshold);
		}

		/// <summary>
		/// Set once by the scheduling method that creates the capture, before its bound method is
		/// queued.
		/// </summary>
		internal float threshold;
	}

	/// <summary>
	/// Holds the caller's predicate and exposes it either as is or negated. An exception or a null
	/// predicate surfaces in the tick loop's catch and fails the entry.
	/// </summary>
	private sealed class PredicateCapture
	{
		/// <summary>
		/// Passes the predicate's result through unchanged, since a bool compared with true gives
		/// the same value.
		/// </summary>
		internal bool AcceptsItem(Row row)
		{
			return this.predicate.Invoke(row) == true;
		}

		/// <summary>
		/// Negated predicate, so the wait ends on the first tick where the caller's predicate is
		/// false.
		/// </summary>
		internal bool RejectsRecord(Row row)
		{
			return !this.predicate.Invoke(row);
		}

		/// <summary>
		/// Negated predicate, used by ScheduleTimed.
		/// </summary>
		internal bool RejectsTick(Row row)
		{
			return !this.predicate.Invoke(row);
		}

		/// <summary>
		/// Negated predicate, used by ScheduleOnce.
		/// </summary>
		internal bool RejectsFrame(Row row)
		{
			return !this.predicate.Invoke(row);
		}

		/// <summary>
		/// Negated predicate, used by WaitWhile.
		/// </summary>
		internal bool Negates(Row row)
		{
			return !this.predicate.Invoke(row);
		}

		/// <summary>
		/// Assigned right after construction by the public method that creates the capture.
		/// </summary>
		internal Func<Row, bool> predicate;
	}
}
