/*
 * Starts the wall hack detector and tracks its shared instance. BeginDetection checks the running
 * state and the receivers, stores the callback, position and level, zeroes the four sample
 * counters and starts a coroutine. LazyInstance creates a host GameObject and component the first
 * time the static interface needs one. Awake counts instances and subscribes to scene loads.
 * DetectionIterator holds an owner, a current value and a numeric state; its step methods first
 * hand back the owner's waitFrame, then on a later step refresh the detector objects and run each
 * enabled check.
 */
namespace CodeStage.AntiCheat.Detectors
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.SceneManagement;

	public partial class WallHackDetector : ActDetectorBase
	{
		/// <summary>
		/// Queues the wireframe check by method name after CheckInterval seconds, using the same
		/// encoded name that StopWireframeCheck cancels. When the flag is off, it cancels that
		/// invoke and refreshes the detector objects instead.
		/// </summary>
		private void ScheduleWireframeCheck2()
		{
			if (!checkWireframe)
			{
				StopWireframeCheck();
				UpdateDetectorObjects();
				return;
			}

			// Once WireframeDetected is set, nothing is queued here, so no further wireframe check
			// is scheduled from this path.
			if (!WireframeDetected)
				base.Invoke(RsaTextCodec.Decode(new byte[] { 98, 201, 240, 4, 208, 51, 222, 105, 113, 185, 183, 202, 137, 150, 136, 176, 188, 87, 181, 208, 242, 181, 105, 200, 216, 92, 161, 202, 92, 4, 82, 114, 88, 63, 245, 237, 184, 23, 45, 108, 255, 5, 86, 165, 215, 27, 19, 143, 206, 217, 177, 104, 29, 138, 213, 165, 46, 235, 104, 193, 232, 166, 242, 50, 164, 109, 181, 84, 29, 190, 130, 80, 30, 51, 25, 151, 150, 81, 125, 239, 24, 242, 74, 112, 31, 18, 243, 230, 66, 201, 123, 165, 23, 202, 216, 253, 212, 30, 170, 131, 61, 59, 71, 116, 88, 46, 0, 251, 109, 22, 118, 37, 88, 253, 37, 253, 191, 82, 220, 248, 50, 218, 147, 69, 247, 44, 41, 211 }, false), CheckInterval);
		}

		/// <summary>
		/// Stores Wall Hack detection event handler with no parameters.
		/// Matches UnityAction delegate.
		/// </summary>
		public static void StartDetection(UnityAction callBack, Vector3 checkpointPosition) { AddDetectionListener(callBack, checkpointPosition, LazyInstance.DetectionLevel); }

		#region base overrides
		/// <summary>
		/// Runs the same sequence as ResumeDetector (rigidbody, controller, wireframe, raycast),
		/// but only when a callback or an event listener exists; with neither, isDetecting is left
		/// as it was and nothing is scheduled. Here the wireframe step goes through
		/// ScheduleWireframeInvoke.
		/// </summary>
		private void RunChecks()
		{
			if (detectionCallback != null || detectionEventHasListener)
			{
				isDetecting = true;

				if (checkRigidbody)
					RunRigidbodyCheck();
				if (checkController)
					RunControllerCheck();
				if (checkWireframe)
					ScheduleWireframeInvoke();
				if (checkRaycast)
					ScheduleRaycastCheck();
			}
		}

		/// <summary>
		/// Disposes through the base class first, then clears the static Instance only if it still
		/// points at this component, so disposing a duplicate leaves the active detector reachable.
		/// </summary>
		private void DisposeDetector()
		{
			base.DisposeInternal();

			if (Instance == this)
			{
				Instance = null;
			}
		}
		#endregion

		/// <summary>
		/// The guards run in order: an already running detector or a disabled component logs a
		/// warning and returns with nothing changed. Having no receiver at all disables the
		/// component. Only after these are the settings stored and the probe coroutine started.
		/// </summary>
		private void BeginDetection(UnityAction detectionActions, Vector3 checkpointPosition, byte maxDistanceDelta)
		{
			if (isDetecting)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 128, 95, 190, 251, 61, 178, 51, 58, 123, 209, 190, 46, 21, 21, 141, 225, 231, 162, 180, 213, 169, 77, 51, 166, 247, 73, 61, 63, 7, 92, 107, 217, 91, 144, 114, 10, 29, 187, 51, 209, 142, 104, 206, 232, 189, 28, 204, 189, 164, 182, 151, 204, 75, 227, 29, 97, 149, 90, 184, 243, 161, 102, 227, 86, 238, 178, 39, 58, 27, 231, 230, 44, 193, 162, 146, 238, 215, 81, 212, 160, 69, 144, 6, 39, 160, 63, 198, 254, 225, 220, 190, 73, 185, 191, 100, 242, 51, 66, 28, 109, 209, 139, 212, 91, 157, 40, 112, 43, 107, 248, 181, 103, 22, 46, 97, 171, 142, 87, 166, 189, 244, 48, 116, 12, 248, 26, 87, 159 }, false), this);
				return;
			}
			if (!enabled)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 8, 161, 160, 79, 225, 24, 169, 5, 63, 47, 78, 179, 39, 151, 151, 172, 236, 231, 213, 185, 62, 238, 227, 254, 61, 205, 30, 160, 27, 173, 66, 231, 135, 66, 188, 199, 117, 15, 198, 150, 102, 150, 241, 160, 185, 158, 199, 176, 177, 64, 249, 109, 105, 153, 49, 102, 234, 100, 156, 139, 127, 211, 170, 106, 178, 214, 96, 84, 17, 124, 196, 71, 189, 66, 107, 193, 117, 160, 29, 248, 30, 30, 194, 163, 141, 226, 76, 79, 148, 205, 207, 26, 10, 75, 61, 103, 84, 120, 55, 201, 158, 194, 192, 228, 181, 239, 97, 8, 67, 152, 51, 157, 182, 201, 15, 240, 3, 66, 148, 140, 18, 215, 33, 184, 228, 166, 140, 19 }, false), this);
				return;
			}
			// Passing a callback while an event listener exists only logs a warning; execution
			// continues and both stay registered.
			if (detectionActions != null && detectionEventHasListener)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 107, 72, 204, 196, 217, 178, 197, 66, 137, 243, 221, 24, 212, 23, 6, 219, 157, 245, 0, 154, 171, 153, 23, 19, 205, 214, 172, 244, 218, 117, 247, 55, 8, 195, 229, 42, 139, 179, 29, 230, 127, 246, 164, 252, 214, 16, 10, 133, 255, 143, 251, 77, 56, 96, 80, 241, 30, 175, 181, 170, 74, 170, 194, 84, 159, 88, 48, 233, 187, 126, 53, 20, 164, 153, 235, 53, 34, 88, 104, 200, 13, 158, 226, 184, 13, 18, 12, 203, 109, 75, 121, 245, 157, 48, 155, 200, 213, 44, 108, 189, 156, 210, 78, 135, 12, 93, 219, 116, 166, 28, 100, 211, 165, 150, 252, 29, 182, 80, 116, 58, 187, 215, 61, 242, 243, 23, 75, 112, 102, 45, 78, 193, 139, 252, 191, 3, 238, 205, 89, 129, 126, 126, 250, 169, 90, 19, 5, 26, 101, 33, 86, 240, 251, 241, 237, 57, 47, 153, 222, 227, 172, 139, 197, 136, 52, 143, 254, 229, 42, 90, 50, 128, 103, 64, 172, 197, 13, 180, 158, 83, 244, 206, 203, 199, 125, 148, 70, 213, 118, 254, 188, 121, 104, 13, 49, 126, 161, 86, 123, 63, 184, 230, 176, 84, 54, 107, 23, 123, 232, 23, 52, 7, 104, 252, 112, 115, 177, 197, 215, 114, 59, 49, 236, 83, 172, 52, 0, 72, 148, 239, 122, 133, 114, 176, 97, 43, 142, 227, 110, 113, 3, 26, 187, 216, 104, 44, 28, 159, 128, 5, 118, 123, 158, 97, 91, 108 }, false), this);
			}

			// With no callback and no event listener, the component sets enabled to false, and the
			// enabled guard above then rejects later starts until it is enabled again.
			if (detectionActions == null && !detectionEventHasListener)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 54, 245, 23, 38, 228, 51, 210, 211, 39, 227, 113, 138, 123, 43, 146, 211, 115, 196, 23, 89, 222, 188, 244, 33, 230, 40, 8, 51, 8, 93, 199, 81, 102, 117, 238, 112, 255, 122, 74, 91, 125, 48, 44, 174, 15, 49, 189, 94, 64, 185, 212, 225, 89, 96, 192, 22, 252, 139, 33, 175, 241, 69, 255, 196, 159, 79, 144, 126, 121, 96, 110, 170, 69, 58, 128, 176, 44, 12, 222, 180, 67, 171, 132, 173, 39, 150, 220, 171, 7, 71, 128, 129, 46, 57, 37, 50, 243, 138, 209, 87, 185, 18, 183, 50, 166, 3, 170, 170, 50, 11, 169, 184, 16, 33, 138, 98, 134, 91, 242, 56, 206, 68, 204, 33, 104, 22, 10, 70, 128, 125, 188, 228, 87, 120, 205, 162, 9, 147, 22, 190, 233, 111, 108, 55, 53, 179, 210, 166, 194, 133, 116, 81, 41, 179, 144, 152, 8, 179, 246, 16, 95, 251, 43, 239, 38, 154, 194, 76, 220, 169, 119, 222, 138, 196, 142, 24, 207, 179, 93, 220, 16, 10, 242, 180, 10, 154, 208, 221, 117, 220, 118, 196, 236, 221, 88, 179, 198, 71, 52, 4, 151, 214, 82, 36, 88, 82, 106, 92, 203, 162, 211, 234, 11, 187, 89, 196, 20, 211, 183, 219, 109, 54, 72, 202, 187, 19, 158, 90, 0, 141, 193, 146, 206, 167, 174, 56, 184, 250, 233, 250, 203, 151, 183, 192, 189, 106, 130, 76, 124, 111, 255, 118, 250, 59, 43, 194 }, false), this);
				enabled = false;
				return;
			}

			detectionCallback = detectionActions;
			DetectionPosition = checkpointPosition;

			DetectionLevel = maxDistanceDelta;

			// Zeroed so pass-throughs or misses counted in an earlier run do not count toward the
			// new DetectionLevel.
			RigidbodySample = 0;
			ControllerSample = 0;
			WireframeSample = 0;
			RaycastSample = 0;

			// isStarted is set only after the coroutine starts; until then the check property
			// setters store only their flag and skip all probe work.
			StartCoroutine(RunProbeLoop());

			isStarted = true;
			isDetecting = true;
		}

		/// <summary>
		/// Stops the probe's motion and cancels one invoke by name; unlike DestroyProbe, the probe
		/// object is kept.
		/// </summary>
		private void StopScheduledChecks()
		{
			if (ProbeRigidbody)
				ProbeRigidbody.velocity = Vector3.zero;

			CancelInvoke(RsaTextCodec.Decode(new byte[] { 56, 169, 178, 63, 218, 4, 40, 240, 232, 240, 163, 206, 128, 156, 75, 170, 86, 249, 217, 153, 199, 27, 132, 201, 188, 175, 173, 140, 162, 170, 56, 47, 100, 98, 200, 133, 177, 128, 20, 161, 146, 66, 39, 191, 236, 12, 49, 213, 183, 103, 235, 219, 223, 117, 148, 146, 5, 225, 165, 245, 160, 118, 63, 73, 178, 90, 120, 62, 150, 182, 97, 187, 120, 192, 122, 178, 110, 86, 235, 159, 153, 142, 78, 51, 0, 210, 81, 127, 174, 250, 171, 134, 226, 195, 114, 48, 89, 222, 99, 215, 144, 93, 197, 125, 96, 101, 20, 241, 84, 38, 243, 181, 65, 82, 115, 19, 38, 168, 107, 154, 61, 194, 18, 113, 196, 160, 10, 246 }, false));
		}

		/// <summary>
		/// InstanceCount rises on every Awake, duplicates included, and falls again in OnDestroy.
		/// Instance is replaced only when Init, given the current Instance and an encoded name,
		/// returns true.
		/// </summary>
		void Awake()
		{
			InstanceCount++;
			if (Init(Instance, RsaTextCodec.Decode(new byte[] { 11, 229, 130, 170, 220, 34, 126, 195, 151, 218, 10, 119, 237, 119, 0, 239, 73, 246, 90, 154, 44, 164, 223, 239, 89, 245, 48, 99, 169, 95, 249, 68, 35, 38, 202, 128, 127, 66, 142, 21, 234, 46, 135, 69, 64, 210, 77, 32, 153, 137, 198, 28, 72, 234, 73, 91, 59, 107, 159, 102, 216, 177, 211, 219, 134, 1, 1, 216, 110, 82, 137, 201, 137, 132, 132, 70, 32, 234, 79, 25, 157, 113, 169, 241, 80, 253, 29, 29, 6, 212, 157, 183, 195, 215, 85, 86, 134, 54, 187, 86, 199, 16, 248, 140, 13, 121, 57, 250, 162, 183, 248, 166, 74, 233, 243, 109, 146, 68, 251, 148, 33, 183, 9, 195, 199, 60, 23, 215 }, false)))
				Instance = this;

			// Every instance subscribes, so after each scene load EnsureSingleton decides whether
			// this one is disposed.
			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		/// <summary>
		/// Restarts with no callback, reusing the stored position and level. BeginDetection then
		/// proceeds only if an event listener exists and detection is not already running; with no
		/// listener, it disables the component.
		/// </summary>
		private void RestartDetection()
		{
			BeginDetection(null, DetectionPosition, DetectionLevel);
		}

		#region static interface
		/// <summary>
		/// Returns the existing Instance or builds one. The shared container GameObject is created
		/// once and reused, and a new WallHackDetector component is added to it.
		/// AddDetectionListener and StartDetection read DetectionPosition and DetectionLevel
		/// through this property, so those calls create the detector on demand.
		/// </summary>
		private static WallHackDetector LazyInstance
		{
			get
			{
				if (Instance != null)
					return Instance;

				if (detectorsContainer == null)
					detectorsContainer = new GameObject(RsaTextCodec.Decode(new byte[] { 77, 103, 180, 184, 35, 103, 225, 71, 88, 21, 223, 198, 12, 211, 220, 169, 163, 132, 46, 22, 142, 91, 120, 146, 29, 17, 183, 89, 145, 223, 134, 180, 43, 154, 115, 130, 216, 206, 194, 111, 93, 82, 136, 194, 118, 31, 34, 70, 219, 98, 197, 50, 165, 204, 210, 80, 86, 137, 197, 196, 209, 245, 124, 185, 36, 114, 233, 255, 92, 53, 20, 180, 62, 199, 12, 222, 208, 12, 246, 105, 53, 116, 57, 11, 241, 148, 97, 28, 107, 63, 80, 100, 86, 140, 30, 200, 164, 205, 39, 119, 220, 72, 251, 67, 231, 57, 227, 79, 143, 17, 85, 168, 159, 43, 147, 179, 142, 224, 118, 7, 27, 76, 81, 247, 80, 232, 127, 111 }, false));

				// Awake runs during AddComponent and may already set Instance; this assignment
				// sets it either way.
				Instance = detectorsContainer.AddComponent<WallHackDetector>();

				return Instance;
			}
		}
		#endregion

		/// <summary>
		/// Destroys the probe's GameObject and clears the reference, so the next rigidbody check
		/// finds no probe and creates a fresh one.
		/// </summary>
		void DestroyProbe()
		{
			if (!ProbeRigidbody)
				return;

			Object.Destroy(ProbeRigidbody.gameObject);
			ProbeRigidbody = null;
		}

		private sealed partial class DetectionIterator : IEnumerator, System.IDisposable, IEnumerator<object>
		{
			/// <summary>
			/// Supplies waitFrame, the check flags and the check methods that each step calls.
			/// </summary>
			internal WallHackDetector Owner;
			internal object Current;
			/// <summary>
			/// Set by the Suspend methods and cleared by the Resume methods. While it is true, the
			/// first step leaves State at -1 instead of advancing.
			/// </summary>
			internal bool Disposed;
			/// <summary>
			/// 0 is the first step and 1 runs the checks. -1 matches no case, so a step method
			/// called in that state changes nothing and only returns its fixed result.
			/// </summary>
			internal int State;

			/// <summary>
			/// This method and every method named with Unsupported throw NotSupportedException.
			/// </summary>
			public void Reset2()
			{
				throw new System.NotSupportedException();
			}

			/// <summary>
			/// Like every ReadCurrent method, this returns the Current field and leaves State
			/// untouched.
			/// </summary>
			private object ReadCurrentSlot()
			{
				return Current;
			}

			private object ReadCurrentBuffer()
			{
				return Current;
			}

			private object ReadCurrentRef()
			{
				return Current;
			}

			/// <summary>
			/// The first call (State 0) stores Owner.waitFrame as Current and advances to 1 unless
			/// Disposed. The next call refreshes the detector objects, runs each enabled check and
			/// sets State to -1. It returns true in every state.
			/// </summary>
			public bool MoveNext2()
			{
				int step = State;
				State = -1;
				switch (step)
				{
				case 0:
					Current = Owner.waitFrame;
					if (!Disposed)
					{
						State = 1;
					}
					return true;
				case 1:
					Owner.UpdateDetectorObjects();
					if (Owner.checkRigidbody)
					{
						Owner.RunRigidbodyCheck();
					}
					if (Owner.checkController)
					{
						Owner.RunControllerCheck();
					}
					if (Owner.checkWireframe)
					{
						Owner.ScheduleWireframeCheck();
					}
					if (Owner.checkRaycast)
					{
						Owner.ScheduleRaycastCheck();
					}
					State = -1;
					break;
				}
				return true;
			}

			private object ReadCurrentCache()
			{
				return Current;
			}

			public void Dispose2()
			{
				throw new System.NotSupportedException();
			}

			/// <summary>
			/// Same steps as MoveNext2, except that the wireframe step goes through
			/// ScheduleWireframeInvoke.
			/// </summary>
			public bool MoveNextAltController()
			{
				int step = State;
				State = -1;
				switch (step)
				{
				case 0:
					Current = Owner.waitFrame;
					if (!Disposed)
					{
						State = 1;
					}
					return true;
				case 1:
					Owner.UpdateDetectorObjects();
					if (Owner.checkRigidbody)
					{
						Owner.RunRigidbodyCheck();
					}
					if (Owner.checkController)
					{
						Owner.RunControllerCheck();
					}
					if (Owner.checkWireframe)
					{
						Owner.ScheduleWireframeInvoke();
					}
					if (Owner.checkRaycast)
					{
						Owner.ScheduleRaycastCheck();
					}
					State = -1;
					break;
				}
				return true;
			}

			public void SeekUnsupported()
			{
				throw new System.NotSupportedException();
			}

			/// <summary>
			/// Marks the iterator disposed and sets State to -1, so no step method runs the checks
			/// until State is set to 0 or 1 again.
			/// </summary>
			public void SuspendLoop()
			{
				Disposed = true;
				State = -1;
			}

			public void CloneUnsupported()
			{
				throw new System.NotSupportedException();
			}

			public void SkipUnsupported()
			{
				throw new System.NotSupportedException();
			}

			private object ReadCurrentValue()
			{
				return Current;
			}

			/// <summary>
			/// Clears Disposed but also sets State to -1, so resuming does not by itself restart
			/// the steps.
			/// </summary>
			public void ResumeLoop()
			{
				Disposed = false;
				State = -1;
			}

			public void ResumeLoopAlt()
			{
				Disposed = false;
				State = -1;
			}

			public void SuspendLoopAlt()
			{
				Disposed = true;
				State = -1;
			}

			public void PeekUnsupported()
			{
				throw new System.NotSupportedException();
			}

			public void RestartUnsupported()
			{
				throw new System.NotSupportedException();
			}

			private object ReadCurrentField()
			{
				return Current;
			}

			/// <summary>
			/// Returns false in every state. From State 0 it stores waitFrame and keeps State at 0
			/// unless Disposed, so calls starting at 0 never reach the check step; only a State of
			/// 1 runs the checks.
			/// </summary>
			public bool MoveNextAndFinish()
			{
				int step = State;
				State = -1;
				switch (step)
				{
				case 0:
					Current = Owner.waitFrame;
					if (!Disposed)
					{
						State = 0;
					}
					return false;
				case 1:
					Owner.UpdateDetectorObjects();
					if (Owner.checkRigidbody)
					{
						Owner.RunRigidbodyCheck();
					}
					if (Owner.checkController)
					{
						Owner.RunControllerCheck();
					}
					if (Owner.checkWireframe)
					{
						Owner.ScheduleWireframeCheck();
					}
					if (Owner.checkRaycast)
					{
						Owner.ScheduleRaycastCheck();
					}
					State = -1;
					break;
				}
				return false;
			}

			public void PauseUnsupported()
			{
				throw new System.NotSupportedException();
			}

			public void SuspendLoopThird()
			{
				Disposed = true;
				State = -1;
			}

			private object ReadCurrentStore()
			{
				return Current;
			}

			public void SuspendLoopFourth()
			{
				Disposed = true;
				State = -1;
			}

			public void SuspendLoopFifth()
			{
				Disposed = true;
				State = -1;
			}

			private object ReadCurrentItem()
			{
				return Current;
			}

			/// <summary>
			/// From State 0 it returns true and stays at 0 unless Disposed, so each call yields
			/// waitFrame again until a Suspend method sets Disposed. State 1 runs the checks once,
			/// using ScheduleWireframeInvoke.
			/// </summary>
			public bool MoveNextLooping()
			{
				int step = State;
				State = -1;
				switch (step)
				{
				case 0:
					Current = Owner.waitFrame;
					if (!Disposed)
					{
						State = 0;
					}
					return true;
				case 1:
					Owner.UpdateDetectorObjects();
					if (Owner.checkRigidbody)
					{
						Owner.RunRigidbodyCheck();
					}
					if (Owner.checkController)
					{
						Owner.RunControllerCheck();
					}
					if (Owner.checkWireframe)
					{
						Owner.ScheduleWireframeInvoke();
					}
					if (Owner.checkRaycast)
					{
						Owner.ScheduleRaycastCheck();
					}
					State = -1;
					break;
				}
				return true;
			}

			private object ReadCurrentEntry()
			{
				return Current;
			}

			private object ReadCurrentPayload()
			{
				return Current;
			}

			public void ResumeLoopThird()
			{
				Disposed = false;
				State = -1;
			}

			private object ReadCurrentResult()
			{
				return Current;
			}

			public void ResumeLoopFifth()
			{
				Disposed = false;
				State = -1;
			}

			private object ReadCurrentOutput()
			{
				return Current;
			}

			private object ReadCurrentBacking()
			{
				return Current;
			}

			private object ReadCurrentPending()
			{
				return Current;
			}

			private object ReadCurrentLatest()
			{
				return Current;
			}

			public void FlushUnsupported()
			{
				throw new System.NotSupportedException();
			}

			public void LockUnsupported()
			{
				throw new System.NotSupportedException();
			}

			private object ReadCurrentHeld()
			{
				return Current;
			}

			public void ResumeLoopSixth()
			{
				Disposed = false;
				State = -1;
			}

			private object ReadCurrentKept()
			{
				return Current;
			}

			private object ReadCurrentSaved()
			{
				return Current;
			}

			private object ReadCurrentRetained()
			{
				return Current;
			}

			private object ReadCurrentTracked()
			{
				return Current;
			}

			private object ReadCurrentAtHand()
			{
				return Current;
			}

			public void ResumeUnsupported()
			{
				throw new System.NotSupportedException();
			}

			public void ResumeLoopFourth()
			{
				Disposed = false;
				State = -1;
			}

			public void CommitUnsupported()
			{
				throw new System.NotSupportedException();
			}

			/// <summary>
			/// Step 0 yields waitFrame and returns true. Step 1 refreshes the objects, runs the
			/// enabled checks with ScheduleWireframeCheck2 and returns false, as does any other
			/// state, so a caller stops after one wait and one round of checks.
			/// </summary>
			public bool MoveNextWireframe()
			{
				int step = State;
				State = -1;
				switch (step)
				{
				case 0:
					Current = Owner.waitFrame;
					if (!Disposed)
					{
						State = 1;
					}
					return true;
				case 1:
					Owner.UpdateDetectorObjects();
					if (Owner.checkRigidbody)
					{
						Owner.RunRigidbodyCheck();
					}
					if (Owner.checkController)
					{
						Owner.RunControllerCheck();
					}
					if (Owner.checkWireframe)
					{
						Owner.ScheduleWireframeCheck2();
					}
					if (Owner.checkRaycast)
					{
						Owner.ScheduleRaycastCheck();
					}
					State = -1;
					break;
				}
				return false;
			}
		}
	}
}
