/*
 * Runs up to four optional probes (a launched rigidbody, a character controller, a forward raycast
 * and a wireframe check) that are started, paused and torn down together. The public toggles store
 * a flag and, once detection has started, call UpdateDetectorObjects and then start or stop just
 * that one check. ResumeDetector starts every enabled check, PauseDetector cancels them all, and
 * StopDetectionInternal pauses and then drops the callback. Per-probe sample counters rise on each
 * suspicious result and reset on a normal one; DetectionLevelExceeded decides when a probe stops
 * being relaunched or rescheduled. OnDestroy releases the probe root and the rendering resources
 * and unhooks the scene-load handler.
 */
namespace CodeStage.AntiCheat.Detectors
{
	using System;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.SceneManagement;

	/// <summary>
	/// Detects common implementation of a slightly more advanced hacking technique than speed hacks, Wall Hacks.
	/// </summary>
	public partial class WallHackDetector : ActDetectorBase
	{
		/// <summary>
		/// Backed by cachedDetector and may be null when no detector exists, which is why
		/// StopActiveDetection checks it first.
		/// </summary>
		public static WallHackDetector Instance
		{
			get { return cachedDetector; }
			private set { cachedDetector = value; }
		}

		public bool RigidbodyCheckEnabled
		{
			get { return checkRigidbody; }
			set
			{
				// No-op assignments and changes outside play mode, or while the component or its
				// GameObject is inactive, are dropped, so the flag keeps its old value.
				if (checkRigidbody == value || !Application.isPlaying || !enabled || !gameObject.activeSelf) return;

				checkRigidbody = value;

				// Before start only the flag is stored; ResumeDetector reads it later to decide
				// which checks to run.
				if (!isStarted) return;

				// The other checks are left untouched: only the one matching this flag is started
				// or stopped after the refresh.
				UpdateDetectorObjects();
				if (checkRigidbody)
				{
					RunRigidbodyCheck();
				}
				else
				{
					ResetRigidbodyVelocity();
				}
			}
		}

		public bool RaycastCheckEnabled
		{
			get { return checkRaycast; }
			set
			{
				// Same guards and start/stop pattern as RigidbodyCheckEnabled, applied to the
				// raycast schedule.
				if (checkRaycast == value || !Application.isPlaying || !enabled || !gameObject.activeSelf) return;

				checkRaycast = value;

				if (!isStarted) return;

				UpdateDetectorObjects();
				if (checkRaycast)
				{
					ScheduleRaycastCheck();
				}
				else
				{
					CancelRaycastInvoke();
				}
			}
		}

		public bool WireframeCheckEnabled
		{
			get { return checkWireframe; }
			set
			{
				// Same guards as the other toggles; enabling goes through ScheduleWireframeCheck2,
				// the same entry ResumeDetector uses.
				if (checkWireframe == value || !Application.isPlaying || !enabled || !gameObject.activeSelf) return;

				checkWireframe = value;

				if (!isStarted) return;

				UpdateDetectorObjects();
				if (checkWireframe)
				{
					ScheduleWireframeCheck2();
				}
				else
				{
					StopWireframeCheck();
				}
			}
		}

		/// <param name="callback">UnityAction callback method</param>
		public static void AddDetectionListener(UnityAction callback)
		{
			// Both short overloads fill the missing arguments from LazyInstance's
			// DetectionPosition and DetectionLevel and then hand off to the three-argument
			// overload.
			AddDetectionListener(callback, LazyInstance.DetectionPosition);
		}

		/// <param name="callback">UnityAction callback method</param>
		/// <param name="detectorPosition">New position for the Detector's gameobject.</param>
		public static void AddDetectionListener(UnityAction callback, Vector3 detectorPosition)
		{
			AddDetectionListener(callback, detectorPosition, LazyInstance.DetectionLevel);
		}

		public static void StopActiveDetection()
		{
			if (Instance != null)
			{
				Instance.StopDetectionInternal();
			}
		}

		protected override void StartDetectionAutomatically()
		{
			// Automatic start passes no callback, so afterwards ResumeDetector runs checks only if
			// the detection event has a listener.
			BeginDetection(null, DetectionPosition, DetectionLevel);
		}

		protected override void ResumeDetector()
		{
			// With neither a callback nor an event listener there is nothing to report to, so the
			// detector stays idle and isDetecting stays false.
			if (detectionCallback == null && !detectionEventHasListener) return;

			// Set before any check starts because FixedUpdate returns early unless isDetecting is
			// true.
			isDetecting = true;

			if (checkRigidbody)
			{
				RunRigidbodyCheck();
			}

			if (checkController)
			{
				RunControllerCheck();
			}

			if (checkWireframe)
			{
				ScheduleWireframeCheck2();
			}

			if (checkRaycast)
			{
				ScheduleRaycastCheck();
			}
		}

		protected override void StopDetectionInternal()
		{
			if (!isStarted) return;

			// Runs while isDetecting is still true so the probes and scheduled checks are torn down;
			// only then are the callback and running flag cleared.
			PauseDetector();
			detectionCallback = null;
			isDetecting = false;
		}

		protected override void PauseDetector()
		{
			// Returns early when not running, so StopDetectionInternal must call this before clearing
			// isDetecting or no probe or scheduled check would be cancelled.
			if (!isDetecting) return;

			isDetecting = false;
			ResetRigidbodyVelocity();
			CancelControllerCheck();
			StopWireframeCheck();
			CancelRaycastInvoke();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			StopAllCoroutines();

			// The probe root is destroyed with the detector, along with every probe object
			// parented under it.
			if (playerRoot != null)
			{
				Destroy(playerRoot);
			}

			// renderTarget must be non-null whenever wallHackMaterial is, since it is released
			// here without a check of its own.
			if (wallHackMaterial != null)
			{
				wallHackMaterial.mainTexture = null;
				wallHackMaterial.shader = null;
				wallHackMaterial = null;

				wallHackShader = null;
				wireframeTexture = null;
				colorTexture = null;

				renderTarget.DiscardContents();
				renderTarget.Release();
				renderTarget = null;
			}

			// EnsureSingleton reads InstanceCount, so it must drop here; unsubscribing keeps
			// sceneLoaded from calling into a destroyed detector.
			InstanceCount--;
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			EnsureSingleton();
		}

		private void EnsureSingleton()
		{
			// With fewer than two instances, a detector without keepAlive disposes itself on every
			// scene load. With two or more, it disposes only if it is not Instance. A keepAlive
			// detector never disposes here.
			if (InstanceCount < 2)
			{
				if (!keepAlive)
				{
					DisposeInternal();
				}
			}
			else if (!keepAlive && Instance != this)
			{
				DisposeInternal();
			}
		}

		private IEnumerator CreateCheckEnumerator()
		{
			// The enumerator is a ProbeRoutineState that holds a back reference to this detector.
			var routine = new ProbeRoutineState();
			routine.detector = this;
			return routine;
		}

		private void FixedUpdate()
		{
			if (!isDetecting || !checkRigidbody || ProbeRigidbody == null) return;

			// Probes launch from local z -1, so a z above 1 means the probe travelled more than 2
			// units forward.
			if (ProbeRigidbody.transform.localPosition.z > 1f)
			{
				// Each pass-through adds one sample; the probe is relaunched only while
				// DetectionLevelExceeded says the threshold is not yet reached.
				RigidbodySample++;
				if (!DetectionLevelExceeded())
				{
					ResetRigidbodyVelocity();
					RunRigidbodyCheck();
				}
			}
		}

		private void RunRigidbodyCheck()
		{
			// If the flag is off, the probe is stopped, destroyed and the detector objects
			// refreshed instead of a launch.
			if (!checkRigidbody)
			{
				ResetRigidbodyVelocity();
				DestroyRigidbodyObject();
				UpdateDetectorObjects();
				return;
			}

			if (!ProbeRigidbody)
			{
				CreateWallProbe();
			}

			// A launch with the probe still at or below z 1 means the last one did not get
			// through, so the streak restarts at 0. A relaunch from FixedUpdate happens with z
			// above 1 and keeps its count; for example, the count stays at 2 and reaches 3 on the
			// next pass.
			if (ProbeRigidbody.transform.localPosition.z <= 1f && RigidbodySample > 0)
			{
				RigidbodySample = 0;
			}
			// Rotation, spin and position are reset before the velocity is applied, so every
			// launch starts identically at x 0.75, to the right of the controller probe.
			ProbeRigidbody.rotation = Quaternion.identity;
			ProbeRigidbody.angularVelocity = Vector3.zero;
			ProbeRigidbody.transform.localPosition = new Vector3(0.75f, 0f, -1f);
			ProbeRigidbody.velocity = rigidbodyVelocity;

			Invoke(RsaTextCodec.Decode(new byte[] {47, 85, 63, 201, 5, 171, 139, 96, 236, 73, 218, 143, 181, 228, 231, 102, 15, 128, 32, 159, 37, 29, 192, 140, 118, 192, 175, 246, 104, 103, 126, 200, 10, 186, 249, 102, 88, 224, 116, 35, 183, 190, 8, 18, 41, 170, 174, 10, 68, 194, 127, 106, 147, 37, 234, 161, 142, 125, 152, 144, 118, 88, 68, 231, 113, 224, 193, 221, 184, 170, 116, 100, 166, 197, 174, 116, 197, 248, 144, 55, 179, 102, 199, 167, 18, 10, 229, 248, 21, 80, 211, 33, 162, 81, 99, 112, 143, 163, 214, 191, 41, 231, 8, 183, 12, 140, 113, 219, 234, 23, 235, 107, 110, 48, 46, 176, 5, 146, 182, 219, 74, 65, 25, 145, 4, 57, 209, 16}, false), 4f);
		}

		private void DestroyRigidbodyObject()
		{
			if (!ProbeRigidbody) return;

			Destroy(ProbeRigidbody.gameObject);
			ProbeRigidbody = null;
		}

		private void RunControllerCheck()
		{
			if (!checkController)
			{
				CancelControllerCheck();
				DestroyControllerObject();
				UpdateDetectorObjects();
				return;
			}

			if (!probeController)
			{
				CreateControllerObject();
			}

			// Same streak reset rule as the rigidbody probe, measured for the controller probe
			// launched at x -0.75.
			if (probeController.transform.localPosition.z <= 1f && ControllerSample > 0)
			{
				ControllerSample = 0;
			}

			probeController.transform.localPosition = new Vector3(-0.75f, 0f, -1f);
			// checkInterval is 0.01 while this check is armed and is set back to 0 by
			// CancelControllerCheck.
			checkInterval = 0.01f;

			// The name passed here must match the one in CancelControllerCheck exactly, or
			// CancelInvoke would not find the pending call.
			Invoke(RsaTextCodec.Decode(new byte[] {122, 111, 93, 149, 89, 108, 196, 16, 19, 135, 78, 184, 208, 122, 19, 191, 61, 106, 21, 206, 254, 175, 209, 70, 52, 102, 211, 148, 205, 117, 101, 68, 69, 124, 152, 100, 31, 90, 214, 152, 241, 103, 226, 105, 59, 26, 176, 105, 74, 86, 26, 183, 47, 114, 184, 16, 102, 25, 162, 9, 206, 75, 166, 28, 103, 49, 217, 50, 55, 208, 30, 191, 90, 218, 15, 66, 164, 152, 209, 236, 5, 101, 162, 97, 136, 10, 138, 161, 129, 220, 33, 137, 75, 114, 127, 69, 48, 144, 74, 240, 219, 177, 254, 18, 203, 134, 31, 255, 126, 193, 110, 108, 47, 158, 8, 233, 55, 135, 193, 154, 39, 78, 127, 173, 150, 20, 42, 136}, false), 4f);
		}

		private void CancelControllerCheck()
		{
			// checkInterval is touched only when a probe exists, but CancelInvoke always runs;
			// Unity ignores it when nothing is pending, so calling this twice is harmless.
			if (probeController)
			{
				checkInterval = 0f;
			}

			CancelInvoke(RsaTextCodec.Decode(new byte[] {122, 111, 93, 149, 89, 108, 196, 16, 19, 135, 78, 184, 208, 122, 19, 191, 61, 106, 21, 206, 254, 175, 209, 70, 52, 102, 211, 148, 205, 117, 101, 68, 69, 124, 152, 100, 31, 90, 214, 152, 241, 103, 226, 105, 59, 26, 176, 105, 74, 86, 26, 183, 47, 114, 184, 16, 102, 25, 162, 9, 206, 75, 166, 28, 103, 49, 217, 50, 55, 208, 30, 191, 90, 218, 15, 66, 164, 152, 209, 236, 5, 101, 162, 97, 136, 10, 138, 161, 129, 220, 33, 137, 75, 114, 127, 69, 48, 144, 74, 240, 219, 177, 254, 18, 203, 134, 31, 255, 126, 193, 110, 108, 47, 158, 8, 233, 55, 135, 193, 154, 39, 78, 127, 173, 150, 20, 42, 136}, false));
		}

		private void CreateControllerObject()
		{
			var newGo = new GameObject(RsaTextCodec.Decode(new byte[] {42, 146, 50, 10, 77, 124, 126, 243, 155, 92, 168, 219, 129, 245, 13, 155, 29, 155, 103, 162, 219, 123, 116, 153, 159, 250, 113, 233, 45, 178, 104, 248, 93, 103, 122, 227, 231, 87, 170, 214, 120, 199, 146, 16, 250, 9, 199, 189, 98, 122, 170, 232, 154, 124, 98, 135, 112, 129, 18, 32, 244, 225, 213, 176, 217, 126, 11, 150, 36, 67, 33, 23, 175, 141, 184, 23, 79, 99, 210, 47, 59, 169, 50, 241, 163, 110, 14, 226, 239, 75, 98, 251, 146, 5, 237, 52, 221, 168, 147, 254, 147, 179, 217, 204, 122, 217, 150, 37, 24, 166, 39, 80, 56, 116, 164, 132, 113, 15, 166, 229, 168, 103, 225, 200, 105, 217, 22, 49}, false));
			// The capsule is 2 units tall and sits on detectorLayer at the controller launch
			// point.
			var collider = newGo.AddComponent<CapsuleCollider>();
			collider.height = 2;

			newGo.layer = detectorLayer;
			// playerRoot must already exist, because the probe is parented under it.
			newGo.transform.parent = playerRoot.transform;
			newGo.transform.localPosition = new Vector3(-0.75f, 0f, -1f);
			probeController = newGo.AddComponent<CharacterController>();
		}

		private void DestroyControllerObject()
		{
			if (!probeController) return;

			Destroy(probeController.gameObject);
			probeController = null;
		}

		private void StopWireframeCheck()
		{
			CancelInvoke(RsaTextCodec.Decode(new byte[] {98, 201, 240, 4, 208, 51, 222, 105, 113, 185, 183, 202, 137, 150, 136, 176, 188, 87, 181, 208, 242, 181, 105, 200, 216, 92, 161, 202, 92, 4, 82, 114, 88, 63, 245, 237, 184, 23, 45, 108, 255, 5, 86, 165, 215, 27, 19, 143, 206, 217, 177, 104, 29, 138, 213, 165, 46, 235, 104, 193, 232, 166, 242, 50, 164, 109, 181, 84, 29, 190, 130, 80, 30, 51, 25, 151, 150, 81, 125, 239, 24, 242, 74, 112, 31, 18, 243, 230, 66, 201, 123, 165, 23, 202, 216, 253, 212, 30, 170, 131, 61, 59, 71, 116, 88, 46, 0, 251, 109, 22, 118, 37, 88, 253, 37, 253, 191, 82, 220, 248, 50, 218, 147, 69, 247, 44, 41, 211}, false));
		}

		private void RunRaycastCheck()
		{
			// The ray starts at playerRoot, points 1.5 units along its forward axis and tests only
			// detectorLayerMask; results go into hitsCache, and any count above zero is a hit.
			bool hit = Physics.RaycastNonAlloc(
				playerRoot.transform.position, 
				playerRoot.transform.TransformDirection(Vector3.forward), 
				hitsCache,
				1.5f, 
				detectorLayerMask) > 0;
			if (hit)
			{
				// A hit breaks any run of misses, so the count starts over.
				if (RaycastSample > 0)
				{
					RaycastSample = 0;
				}
			}
			else
			{
				// A miss adds one sample; once DetectionLevelExceeded reports the limit, the check is not
				// rescheduled.
				RaycastSample++;
				if (DetectionLevelExceeded())
				{
					return;
				}
			}

			// Rescheduled after invokeDelay following a hit, or a miss that stays under the level.
			Invoke(RsaTextCodec.Decode(new byte[] {85, 93, 152, 221, 232, 93, 196, 18, 141, 16, 189, 100, 130, 253, 131, 57, 28, 247, 39, 107, 85, 237, 161, 127, 243, 208, 177, 198, 157, 6, 132, 120, 74, 228, 222, 179, 57, 248, 0, 250, 200, 230, 212, 243, 251, 35, 84, 149, 193, 60, 191, 116, 57, 62, 78, 155, 41, 206, 50, 163, 138, 143, 216, 245, 49, 2, 107, 128, 89, 112, 101, 37, 108, 229, 32, 173, 110, 73, 113, 108, 31, 118, 232, 38, 206, 112, 198, 144, 4, 214, 140, 213, 5, 134, 86, 20, 172, 48, 113, 154, 17, 208, 146, 174, 19, 195, 109, 81, 3, 224, 146, 226, 76, 158, 227, 85, 21, 94, 192, 58, 134, 110, 192, 114, 145, 7, 148, 102}, false), invokeDelay);
		}

		private static bool AreColorsSimilar(Color32 first, Color32 second, int tolerance)
		{
			// Compares only RGB and ignores alpha; each difference must be strictly below
			// tolerance. With tolerance 5, red 100 vs 104 passes but 100 vs 105 fails, and a
			// tolerance of 0 or less never matches. Byte operands widen to int, so the subtraction
			// cannot wrap.
			return Math.Abs(first.r - second.r) < tolerance &&
			       Math.Abs(first.g - second.g) < tolerance &&
			       Math.Abs(first.b - second.b) < tolerance;
		}
	}
}
