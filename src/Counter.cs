/*
 * Times part of each frame with a Stopwatch and logs the results once a second. Update starts the
 * stopwatch once the start delay has passed, and LateUpdate stops it, adds the elapsed ticks to a
 * running total and frame count, then resets it. Awake creates the stopwatch before any Update
 * runs and starts a coroutine driven by ReportIterator, which waits one second between steps. On
 * each step it reads the owner's counters and logs the last and average frame times in
 * milliseconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class Counter : MonoBehaviour
{
	private void LateUpdate()
	{
		// Time.time counts seconds since startup, so with startDelay 1 the first second is neither
		// timed nor counted. Update applies the same check, so the two methods skip together.
		if (Time.time < this.startDelay)
		{
			return;
		}
		// Only the span between this component's Update and its LateUpdate in the same frame is
		// measured.
		this.stopwatch.Stop();
		this.frameCount += 1L;
		this.lastFrameTicks = this.stopwatch.ElapsedTicks;
		this.totalTicks += this.lastFrameTicks;
		// Reset zeroes the elapsed ticks so each frame is measured on its own rather than
		// accumulating.
		this.stopwatch.Reset();
	}

	private void Update()
	{
		if (Time.time < this.startDelay)
		{
			return;
		}
		this.stopwatch.Start();
	}

	[DebuggerHidden]
	private IEnumerator ReportFrameTimes()
	{
		// A new iterator starts with state 0, which MoveNext treats as its first step.
		Counter.ReportIterator reportIterator = new Counter.ReportIterator();
		reportIterator.owner = this;
		return reportIterator;
	}

	private void Awake()
	{
		this.stopwatch = new Stopwatch();
		base.StartCoroutine(this.ReportFrameTimes());
	}

	public float startDelay = 1f;

	private Stopwatch stopwatch;

	private long totalTicks;

	private long frameCount;

	private long lastFrameTicks;

	private sealed class ReportIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		[DebuggerHidden]
		public ReportIterator()
		{
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.disposed = true;
			this.state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}

		public bool MoveNext()
		{
			// Casting to uint turns -1 into a large value that falls to the default case and ends
			// the sequence.
			uint num = (uint)this.state;
			// Setting state to -1 first leaves the iterator finished if a step throws or it has
			// been disposed.
			this.state = -1;
			switch (num)
			{
			case 0U:
				// Step 0 creates the one-second wait once, and every later step reuses it.
				this.waitInstruction = new WaitForSeconds(1f);
				break;
			case 1U:
				// This guard avoids a division by zero when computing the average. Ticks are
				// integer-divided before the float conversion, so 50,000 ticks over 3 frames gives
				// 16,666 ticks. At a Frequency of 10,000,000, that logs about 1.67 ms.
				if (this.owner.frameCount > 0L)
				{
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						RsaTextCodec.Decode(new byte[]
						{
							126, 201, 121, 210, 119, 17, 174, 198, 35, 97,
							119, 105, 72, 210, 208, 186, 106, 154, 62, 27,
							22, 18, 129, 27, 26, 141, 41, 31, 176, 165,
							238, 190, 40, 226, 117, 84, 141, 16, 202, 172,
							228, 236, 39, 147, 197, 105, 61, 1, 110, 192,
							127, 74, 16, 198, 122, 56, 146, 67, 166, 92,
							114, 214, 18, 204, 103, 46, 91, 206, 27, 81,
							130, 201, 172, 94, 85, 162, 54, 69, 2, 100,
							121, 119, 23, 99, 22, 83, 17, 172, 19, 137,
							41, 28, 70, 218, 149, 180, 75, 8, 182, 179,
							118, 134, 57, 168, 233, 3, 233, 245, 63, 159,
							210, 221, 127, 237, 52, 165, 253, 73, 132, 19,
							168, 96, 5, 130, 24, 47, 185, 127
						}, false),
						(float)this.owner.lastFrameTicks / (float)System.Diagnostics.Stopwatch.Frequency * 1000f,
						RsaTextCodec.Decode(new byte[]
						{
							47, 171, 205, 21, 168, 11, 9, 40, 171, 147,
							50, 155, 57, 153, 106, 137, 182, 185, 246, 120,
							254, 217, 78, 150, 11, 138, 184, 47, 218, 129,
							252, 78, 99, 190, 237, 127, 225, 81, 245, 176,
							178, 240, 48, 192, 166, 252, 182, 42, 153, 217,
							46, 57, 217, 195, 93, 240, 219, 1, 126, 85,
							229, 9, 61, 228, 238, 105, 53, 106, 42, 181,
							46, 37, 75, 93, 119, 69, 140, 187, 58, 34,
							145, 138, 65, 52, 38, 126, 189, 133, 12, 154,
							207, 142, 198, 130, 116, 27, 196, 33, 190, 133,
							206, 129, 221, 240, 54, 126, 241, 17, 162, 179,
							22, 200, 163, 206, 107, 182, 7, 110, 97, 58,
							25, 17, 80, 141, 62, 121, 246, 178
						}, false),
						(float)(this.owner.totalTicks / this.owner.frameCount) / (float)System.Diagnostics.Stopwatch.Frequency * 1000f,
						RsaTextCodec.Decode(new byte[]
						{
							49, 127, 123, 145, 135, 205, 11, 218, 31, 62,
							20, 249, 253, 62, 253, 73, 170, 119, 1, 78,
							132, 107, 152, 193, 171, 218, 155, 117, 19, 45,
							212, 78, 90, 233, 148, 110, 65, 84, 129, 0,
							57, 225, 82, 5, 155, 132, 35, 235, 252, 143,
							110, 181, 207, 72, 223, 90, 82, 169, 242, 40,
							62, 234, 47, 208, 84, 198, 230, 86, 198, 47,
							86, 152, 122, 47, 136, 225, 165, 119, 102, 42,
							154, 53, 84, 141, 128, 111, 100, 174, 139, 199,
							134, 106, 203, 147, 146, 165, 252, 200, 218, 52,
							204, 196, 251, 55, 113, 18, 119, 26, 28, 142,
							62, 4, 129, 200, 7, 238, 105, 44, 186, 242,
							13, 169, 154, 181, 30, 252, 122, 126
						}, false)
					}));
				}
				break;
			default:
				return false;
			}
			this.current = this.waitInstruction;
			if (!this.disposed)
			{
				// The iterator is re-armed to step 1 only while not disposed, so after Dispose the
				// next MoveNext returns false.
				this.state = 1;
			}
			return true;
		}

		internal WaitForSeconds waitInstruction;

		internal Counter owner;

		internal object current;

		internal bool disposed;

		internal int state;
	}
}
