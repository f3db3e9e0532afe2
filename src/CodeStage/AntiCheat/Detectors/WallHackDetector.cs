/*
 * Detects wall hack cheats in Unity by running up to four checks, each switched by a serialized
 * flag: a rigidbody probe and a character controller probe for walking through walls, a wireframe
 * check for seeing through them, and a raycast for shooting through them. Probes are GameObjects
 * created under playerRoot on the detector layer. Checks are queued with MonoBehaviour.Invoke,
 * using method names that RsaTextCodec.Decode produces at runtime, with CheckInterval or
 * invokeDelay seconds as the delay. Toggling a check at runtime refreshes the detector objects and
 * then starts or cancels that check. A single static Instance is cleared only by the component it
 * refers to.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Events;

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>
	/// Attempts to detect wall hack cheats (walking, seeing and shooting through the walls).
	/// </summary>
	[AddComponentMenu("Code Stage/Anti-Cheat Toolkit/WallHack Detector")]
	[HelpURL("http://codestage.example/uas_files/actk/api/class_code_stage_1_1_anti_cheat_1_1_detectors_1_1_wall_hack_detector.html")]
	public partial class WallHackDetector : ActDetectorBase
	{
		#region internal constants
		internal const string DetectorName = "WallHack Detector";

		// messages
		internal const string LogPrefix = "[ACTk] WallHack Detector: ";

		// logs
		private const string ServiceLabel = "[WH Detector Service]";
		#endregion
		#region private variables
		// constants
		private const string WallHackShaderPath = "Hidden/ACTk/WallHackTexture";
		private const int ProbeCount = 4;
		private const int ShieldCount = 4;

		private static int InstanceCount;
		private static WallHackDetector cachedDetector;

		/// <summary>
		/// StartDetection passes this to BeginDetection together with DetectionLevel when the
		/// active detector is restarted with its current settings.
		/// </summary>
		public Vector3 DetectionPosition;

		/// <summary>
		/// Parent of every probe created here; the raycast check starts from its position and uses
		/// its local forward direction.
		/// </summary>
		private GameObject playerRoot;
		private GameObject wireframeRoot;
		private GameObject shieldRoot;

		private Camera detectionCamera;

		private MeshRenderer wireframeRenderer;
		private MeshRenderer wallRenderer;

		private Shader wallHackShader;

		private Material wallHackMaterial;

		private Texture2D wireframeTexture;
		private Texture2D colorTexture;

		private RenderTexture renderTarget;

		/// <summary>
		/// Assigned by both CreateRigidbodyProbe and CreateWallProbe, so it refers to whichever
		/// probe was created last; ResetRigidbodyVelocity zeroes its velocity.
		/// </summary>
		private Rigidbody ProbeRigidbody;
		private CharacterController probeController;

		private float checkInterval;
		/// <summary>
		/// RaycastSample goes back to zero on a raycast hit and rises by one on each miss; as a
		/// byte it wraps to 0 after 255 increments.
		/// </summary>
		private byte RigidbodySample;
		private byte ControllerSample;
		private byte WireframeSample;
		private byte RaycastSample;
		/// <summary>
		/// Once true, ScheduleWireframeCheck and ScheduleWireframeInvoke stop queuing wireframe
		/// invokes.
		/// </summary>
		private bool WireframeDetected;

		private readonly Vector3 dummyPosition = new Vector3(0f, 0f, 1f);
		private readonly WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

		//detection variables
		[SerializeField]
		[Tooltip("Check for the \"walk through the walls\" kind of cheats made via Rigidbody hacks?")]
		private bool checkRigidbody = true;

		/// <summary>
		/// Read by RunDetectionChecks and changed at runtime through CheckController or
		/// SetControllerCheck, which ignore changes outside play mode or while the component or its
		/// GameObject is inactive.
		/// </summary>
		[Tooltip("Check for the \"walk through the walls\" kind of cheats made via Character Controller hacks?")]
		[SerializeField]
		private bool checkController = true;

		/// <summary>
		/// Changed at runtime through SetWireframeCheck; both wireframe schedulers read it again on
		/// each call, so clearing it cancels the pending wireframe invoke the next time either one
		/// runs.
		/// </summary>
		[Tooltip("Check for the \"see through the walls\" kind of cheats made via shader or driver hacks (wireframe, color alpha, etc.)?")]
		[SerializeField]
		private bool checkWireframe = true;

		/// <summary>
		/// ScheduleRaycastCheck reads this on each call and cancels the queued raycast invoke once
		/// it is false.
		/// </summary>
		[SerializeField]
		[Tooltip("Check for the \"shoot through the walls\" kind of cheats made via Raycast hacks?")]
		private bool checkRaycast = true;

		/// <summary>
		/// Delay in seconds for the wireframe invokes and for the invoke queued by StartDetection2;
		/// the Range attribute limits only the inspector, not values assigned from code.
		/// </summary>
		[Range(1, 60)]
		public int CheckInterval = 10;
		/// <summary>
		/// Delay in seconds for every raycast invoke, both the first one from ScheduleRaycastCheck
		/// and the one CheckRaycastHits queues after each sample.
		/// </summary>
		[Range(1, 60)]
		public int invokeDelay = 10;
		/// <summary>
		/// Passed to BeginDetection by StartDetection; AddDetectionListener takes its own value
		/// instead.
		/// </summary>
		public byte DetectionLevel = 3;

		private Color firstColor = Color.black;
		private Color secondColor = Color.black;
		/// <summary>
		/// Both start at -1; used as a layer mask, -1 has every bit set, so the raycast would
		/// consider all layers until the mask is assigned.
		/// </summary>
		private int detectorLayer = -1;
		private int detectorLayerMask = -1;

		/// <summary>
		/// Buffer for Physics.RaycastNonAlloc; only whether the hit count is above zero matters, so
		/// more than 10 hits still counts as a hit.
		/// </summary>
		private readonly RaycastHit[] hitsCache = new RaycastHit[10];
		#endregion

		/// <summary>
		/// Private, so the type cannot be created with new from outside the class.
		/// </summary>
		private WallHackDetector()
		{
		}

		/// <summary>
		/// When wireframe checking is off, cancels any pending wireframe invoke and refreshes the
		/// detector objects, then returns without queuing anything.
		/// </summary>
		void ScheduleWireframeCheck()
		{
			if (!checkWireframe)
			{
				CancelPendingWireframe();
				UpdateDetectorObjects();
				return;
			}

			// Once the wireframe check has reported a detection, no further wireframe Invoke is
			// queued.
			if (!WireframeDetected)
			{
				// The method name is decoded on every call and invoked after CheckInterval
				// seconds.
				Invoke(RsaTextCodec.Decode(new byte[] { 62, 182, 120, 199, 67, 241, 251, 244, 136, 125, 67, 197, 154, 178, 244, 8, 13, 190, 87, 84, 189, 130, 126, 194, 219, 168, 108, 92, 1, 13, 35, 190, 22, 245, 73, 75, 205, 45, 62, 190, 27, 38, 9, 68, 65, 144, 164, 167, 121, 248, 124, 197, 227, 93, 215, 199, 86, 28, 21, 156, 66, 86, 93, 227, 106, 1, 229, 105, 109, 213, 95, 193, 159, 20, 201, 217, 128, 101, 88, 172, 181, 14, 14, 21, 22, 215, 81, 208, 241, 247, 96, 224, 1, 12, 180, 176, 157, 73, 252, 61, 184, 251, 177, 187, 130, 83, 184, 88, 204, 173, 206, 251, 29, 24, 54, 225, 128, 19, 80, 251, 164, 10, 167, 75, 185, 101, 40, 205 }, false), CheckInterval);
			}
		}

		/// <summary>
		/// Starts the enumerator from CreateCheckEnumerator as a coroutine and, in the same call,
		/// queues a named invoke after CheckInterval seconds, so both run side by side.
		/// </summary>
		void StartDetection2()
		{
			StartCoroutine(CreateCheckEnumerator());
			Invoke(RsaTextCodec.Decode(new byte[] { 98, 201, 240, 4, 208, 51, 222, 105, 113, 185, 183, 202, 137, 150, 136, 176, 188, 87, 181, 208, 242, 181, 105, 200, 216, 92, 161, 202, 92, 4, 82, 114, 88, 63, 245, 237, 184, 23, 45, 108, 255, 5, 86, 165, 215, 27, 19, 143, 206, 217, 177, 104, 29, 138, 213, 165, 46, 235, 104, 193, 232, 166, 242, 50, 164, 109, 181, 84, 29, 190, 130, 80, 30, 51, 25, 151, 150, 81, 125, 239, 24, 242, 74, 112, 31, 18, 243, 230, 66, 201, 123, 165, 23, 202, 216, 253, 212, 30, 170, 131, 61, 59, 71, 116, 88, 46, 0, 251, 109, 22, 118, 37, 88, 253, 37, 253, 191, 82, 220, 248, 50, 218, 147, 69, 247, 44, 41, 211 }, false), CheckInterval);
		}

		/// <summary>
		/// Base cleanup runs first. Instance is cleared only if it refers to this component, so
		/// disposing a second copy leaves the active detector registered.
		/// </summary>
		protected override void DisposeInternal()
		{
			base.DisposeInternal();

			if (Instance == this)
			{
				Instance = null;
			}
		}

		/// <summary>
		/// Statically disposes active WallHack Detector.
		/// </summary>
		public static void DisposeActiveDetector()
		{
			// Does nothing when no detector is registered; otherwise it goes through
			// DisposeInternal, which also clears Instance.
			if (Instance != null)
			{
				Instance.DisposeInternal();
			}
		}

		/// <summary>
		/// Each sample ends by queuing a named invoke after invokeDelay seconds, except when a miss
		/// makes DetectionLevelExceeded return true.
		/// </summary>
		void CheckRaycastHits()
		{
			// A forward ray from the player root, up to 1069 units long and limited to the
			// detector layers, should hit the guard wall. A hit clears the raycast sample counter;
			// a miss counts one sample.
			if (Physics.RaycastNonAlloc(playerRoot.transform.position, playerRoot.transform.TransformDirection(Vector3.forward), hitsCache, 1069f, detectorLayerMask) > 0)
			{
				// Only consecutive misses add up: miss, miss, hit leaves the counter at 0, and the
				// next miss sets it to 1.
				if (RaycastSample > 0) RaycastSample = 0;
			}
			else
			{
				RaycastSample++;
				// Returning here skips the Invoke below, so no further raycast sample is queued
				// from this method.
				if (DetectionLevelExceeded()) return;
			}
			Invoke(RsaTextCodec.Decode(new byte[] { 104, 142, 221, 178, 208, 166, 154, 39, 227, 159, 242, 15, 255, 255, 163, 169, 154, 57, 251, 130, 60, 6, 242, 255, 207, 1, 17, 111, 225, 188, 101, 114, 183, 169, 225, 122, 28, 31, 98, 66, 208, 164, 45, 80, 53, 220, 183, 138, 219, 93, 49, 196, 103, 41, 56, 146, 35, 88, 15, 142, 25, 134, 215, 35, 255, 102, 23, 97, 247, 68, 13, 43, 131, 18, 252, 113, 21, 224, 237, 167, 161, 137, 170, 10, 55, 46, 208, 228, 173, 155, 164, 195, 201, 105, 162, 25, 86, 157, 177, 159, 198, 95, 82, 213, 225, 67, 156, 176, 167, 234, 109, 100, 16, 222, 212, 36, 72, 161, 20, 139, 150, 169, 132, 231, 240, 214, 183, 149 }, false), invokeDelay);
		}

		/// <summary>
		/// Builds a named probe with a 1589-unit capsule collider on the detector layer, a child of
		/// playerRoot, with a Rigidbody that has gravity turned off.
		/// </summary>
		void CreateRigidbodyProbe()
		{
			GameObject probe = new GameObject(RsaTextCodec.Decode(new byte[] { 100, 111, 237, 165, 46, 137, 57, 155, 73, 132, 30, 227, 40, 92, 14, 20, 227, 126, 96, 20, 211, 16, 77, 231, 239, 36, 172, 105, 210, 5, 227, 207, 98, 254, 133, 227, 130, 41, 161, 199, 169, 255, 75, 165, 172, 52, 104, 109, 73, 174, 188, 115, 121, 90, 149, 220, 222, 178, 162, 44, 238, 145, 222, 204, 63, 3, 249, 129, 233, 106, 169, 85, 128, 100, 144, 92, 89, 137, 198, 154, 226, 174, 1, 253, 172, 173, 32, 124, 180, 123, 25, 127, 161, 213, 39, 127, 29, 176, 198, 156, 154, 182, 176, 27, 216, 154, 58, 123, 208, 188, 218, 180, 244, 219, 242, 132, 89, 77, 167, 165, 67, 143, 168, 207, 202, 32, 188, 153, 114, 78, 32, 61, 246, 121, 2, 197, 35, 3, 71, 19, 48, 20, 2, 31, 105, 55, 103, 27, 7, 135, 191, 95, 120, 15, 163, 170, 102, 240, 251, 231, 162, 192, 72, 210, 97, 187, 24, 199, 208, 161, 82, 133, 209, 33, 174, 65, 134, 209, 228, 145, 165, 158, 13, 82, 47, 236, 170, 46, 97, 138, 232, 197, 22, 164, 243, 32, 132, 175, 88, 208, 125, 90, 57, 28, 75, 101, 39, 138, 80, 212, 192, 35, 137, 54, 255, 162, 103, 246, 81, 50, 225, 180, 70, 82, 20, 110, 116, 81, 238, 250, 252, 107, 96, 92, 128, 76, 227, 154, 135, 95, 201, 53, 57, 34, 252, 195, 52, 169, 73, 40, 215, 228, 241, 76, 66, 50 }, false));
			probe.AddComponent<CapsuleCollider>().height = 1589f;
			probe.layer = detectorLayer;
			// The parent is set before localPosition, so the offset below is measured from
			// playerRoot and not from the world origin.
			probe.transform.parent = playerRoot.transform;
			probe.transform.localPosition = new Vector3(201f, 1965f, 701f);
			ProbeRigidbody = probe.AddComponent<Rigidbody>();
			ProbeRigidbody.useGravity = false;
		}

		/// <summary>
		/// Returns before starting anything when there is neither a callback nor an event listener.
		/// Otherwise it runs each enabled check in a fixed order: rigidbody, controller, wireframe,
		/// raycast.
		/// </summary>
		private void RunDetectionChecks()
		{
			if (detectionCallback == null && !detectionEventHasListener)
				return;

			isStarted = false;

			if (checkRigidbody)
				RunRigidbodyCheck();

			if (checkController)
				RunControllerCheck();

			if (checkWireframe)
				ScheduleWireframeCheck();

			if (checkRaycast)
				ScheduleRaycastCheck();
		}

		/// <summary>
		/// Same setup as CreateRigidbodyProbe, with a 1537-unit capsule and a CharacterController
		/// in place of a Rigidbody.
		/// </summary>
		void CreateControllerProbe()
		{
			GameObject probe = new GameObject(RsaTextCodec.Decode(new byte[] { 120, 162, 159, 59, 35, 69, 194, 217, 254, 209, 222, 40, 159, 78, 223, 228, 160, 87, 98, 113, 25, 159, 110, 81, 192, 225, 121, 222, 128, 95, 224, 104, 218, 134, 129, 129, 122, 48, 227, 76, 67, 161, 158, 179, 111, 197, 49, 163, 213, 242, 212, 18, 154, 37, 246, 251, 44, 181, 152, 55, 49, 57, 49, 106, 163, 41, 253, 41, 202, 146, 67, 159, 191, 17, 202, 239, 142, 127, 234, 93, 42, 241, 8, 44, 157, 251, 233, 1, 46, 106, 116, 37, 128, 89, 113, 109, 158, 209, 231, 4, 1, 97, 2, 24, 57, 72, 72, 181, 180, 227, 166, 104, 167, 224, 110, 107, 157, 105, 65, 198, 147, 252, 49, 79, 218, 14, 255, 71, 112, 149, 58, 139, 22, 153, 145, 178, 33, 47, 13, 236, 148, 120, 104, 60, 30, 83, 28, 180, 92, 228, 51, 182, 21, 7, 73, 98, 83, 87, 150, 209, 42, 216, 41, 144, 131, 71, 4, 19, 159, 194, 215, 57, 110, 127, 251, 229, 56, 4, 167, 192, 43, 175, 139, 211, 85, 182, 44, 244, 28, 107, 144, 144, 98, 227, 236, 116, 230, 143, 244, 176, 20, 21, 201, 206, 178, 251, 74, 166, 39, 233, 148, 214, 39, 176, 229, 46, 96, 106, 157, 29, 189, 37, 45, 91, 95, 192, 68, 1, 152, 105, 17, 241, 53, 199, 108, 131, 64, 190, 220, 200, 18, 217, 36, 49, 75, 199, 188, 84, 196, 108, 185, 255, 116, 140, 50, 105 }, false));
			probe.AddComponent<CapsuleCollider>().height = 1537f;
			probe.layer = detectorLayer;
			probe.transform.parent = playerRoot.transform;
			probe.transform.localPosition = new Vector3(118f, 1001f, 1530f);
			probeController = probe.AddComponent<CharacterController>();
		}

		/// <summary>
		/// The ProbeRoutineState gets its detector reference before it is returned. Returning it
		/// does not run it; a caller has to start it as a coroutine.
		/// </summary>
		IEnumerator CreateDetectionRoutine()
		{
			ProbeRoutineState routine = new ProbeRoutineState();
			routine.detector = this;
			return routine;
		}

		/// <summary>
		/// Dynamically turns detection from Character Controller hack on and off.
		/// </summary>
		public bool CheckController
		{
			get { return checkController; }
			set
			{
				// An unchanged value, edit mode, a disabled component or an inactive GameObject
				// makes the setter return without storing anything.
				if (checkController == value || !Application.isPlaying || !enabled || !gameObject.activeSelf)
					return;

				checkController = value;

				// The new value is stored even when detection is idle, but probes and checks
				// change only while detecting.
				if (!isDetecting)
					return;

				// Detector objects are refreshed before the check starts or stops, so they match
				// the new flag first.
				UpdateDetectorObjects();
				if (checkController)
				{
					RunControllerCheck();
				}
				else
				{
					CancelControllerCheck();
				}
			}
		}

		#region InternalAPI
		/// <summary>
		/// Does nothing unless detection is running. Because the callback is dropped, a later
		/// RunDetectionChecks returns early unless an event listener exists.
		/// </summary>
		private void ResetDetectionState()
		{
			if (!isDetecting)
				return;

			PauseDetector();

			detectionCallback = null;
			isStarted = false;
		}
		#endregion

		void CancelWireframeInvoke()
		{
			CancelInvoke(RsaTextCodec.Decode(new byte[] { 56, 169, 178, 63, 218, 4, 40, 240, 232, 240, 163, 206, 128, 156, 75, 170, 86, 249, 217, 153, 199, 27, 132, 201, 188, 175, 173, 140, 162, 170, 56, 47, 100, 98, 200, 133, 177, 128, 20, 161, 146, 66, 39, 191, 236, 12, 49, 213, 183, 103, 235, 219, 223, 117, 148, 146, 5, 225, 165, 245, 160, 118, 63, 73, 178, 90, 120, 62, 150, 182, 97, 187, 120, 192, 122, 178, 110, 86, 235, 159, 153, 142, 78, 51, 0, 210, 81, 127, 174, 250, 171, 134, 226, 195, 114, 48, 89, 222, 99, 215, 144, 93, 197, 125, 96, 101, 20, 241, 84, 38, 243, 181, 65, 82, 115, 19, 38, 168, 107, 154, 61, 194, 18, 113, 196, 160, 10, 246 }, false));
		}

		/// <summary>
		/// Cancels by the same encoded name that ScheduleRaycastCheck queues, so it removes that
		/// pending invoke.
		/// </summary>
		void CancelRaycastInvoke()
		{
			CancelInvoke(RsaTextCodec.Decode(new byte[] { 85, 93, 152, 221, 232, 93, 196, 18, 141, 16, 189, 100, 130, 253, 131, 57, 28, 247, 39, 107, 85, 237, 161, 127, 243, 208, 177, 198, 157, 6, 132, 120, 74, 228, 222, 179, 57, 248, 0, 250, 200, 230, 212, 243, 251, 35, 84, 149, 193, 60, 191, 116, 57, 62, 78, 155, 41, 206, 50, 163, 138, 143, 216, 245, 49, 2, 107, 128, 89, 112, 101, 37, 108, 229, 32, 173, 110, 73, 113, 108, 31, 118, 232, 38, 206, 112, 198, 144, 4, 214, 140, 213, 5, 134, 86, 20, 172, 48, 113, 154, 17, 208, 146, 174, 19, 195, 109, 81, 3, 224, 146, 226, 76, 158, 227, 85, 21, 94, 192, 58, 134, 110, 192, 114, 145, 7, 148, 102 }, false));
		}

		/// <summary>
		/// A 2-unit capsule placed 0.75 to the right of playerRoot and 1 unit behind it in local
		/// space, again with a gravity-free Rigidbody.
		/// </summary>
		void CreateWallProbe()
		{
			GameObject probe = new GameObject(RsaTextCodec.Decode(new byte[] { 15, 203, 5, 253, 14, 165, 49, 97, 229, 147, 92, 61, 106, 85, 94, 44, 7, 203, 15, 244, 197, 26, 210, 111, 208, 97, 179, 173, 121, 186, 126, 211, 195, 189, 81, 187, 195, 64, 50, 125, 192, 75, 30, 209, 108, 230, 16, 171, 205, 123, 244, 169, 149, 164, 178, 116, 237, 32, 97, 162, 128, 78, 213, 214, 103, 234, 81, 231, 33, 89, 200, 216, 101, 169, 67, 23, 111, 248, 90, 217, 243, 217, 0, 239, 98, 210, 204, 55, 97, 41, 190, 236, 78, 129, 214, 213, 44, 13, 117, 28, 138, 155, 111, 125, 134, 217, 7, 111, 71, 55, 157, 127, 147, 152, 49, 118, 108, 40, 165, 172, 12, 134, 99, 144, 34, 117, 207, 197 }, false));
			probe.AddComponent<CapsuleCollider>().height = 2f;
			probe.layer = detectorLayer;
			probe.transform.parent = playerRoot.transform;
			probe.transform.localPosition = new Vector3(.75f, 0f, -1f);
			ProbeRigidbody = probe.AddComponent<Rigidbody>();
			ProbeRigidbody.useGravity = false;
		}

		public static void ShutdownCurrentDetector()
		{
			// Same behaviour as DisposeActiveDetector: nothing happens when Instance is null.
			if (Instance != null)
			{
				Instance.DisposeInternal();
			}
		}

		/// <summary>
		/// Dynamically turns detection from Character Controller hack on and off.
		/// </summary>
		public void SetControllerCheck(bool value)
		{
			// Method form of the CheckController setter, with the same guards and the same
			// refresh-then-start-or-cancel order.
			if (checkController == value || !Application.isPlaying || !enabled || !gameObject.activeSelf)
				return;

			checkController = value;

			if (!isDetecting)
				return;

			UpdateDetectorObjects();
			if (checkController)
			{
				RunControllerCheck();
			}
			else
			{
				CancelControllerCheck();
			}
		}

		/// <summary>
		/// Unlike the wireframe schedulers, this one has no detection flag, so it queues an invoke
		/// after invokeDelay seconds whenever raycast checking is on.
		/// </summary>
		void ScheduleRaycastCheck()
		{
			if (!checkRaycast)
			{
				CancelRaycastInvoke();
				UpdateDetectorObjects();
				return;
			}

			Invoke(RsaTextCodec.Decode(new byte[] { 85, 93, 152, 221, 232, 93, 196, 18, 141, 16, 189, 100, 130, 253, 131, 57, 28, 247, 39, 107, 85, 237, 161, 127, 243, 208, 177, 198, 157, 6, 132, 120, 74, 228, 222, 179, 57, 248, 0, 250, 200, 230, 212, 243, 251, 35, 84, 149, 193, 60, 191, 116, 57, 62, 78, 155, 41, 206, 50, 163, 138, 143, 216, 245, 49, 2, 107, 128, 89, 112, 101, 37, 108, 229, 32, 173, 110, 73, 113, 108, 31, 118, 232, 38, 206, 112, 198, 144, 4, 214, 140, 213, 5, 134, 86, 20, 172, 48, 113, 154, 17, 208, 146, 174, 19, 195, 109, 81, 3, 224, 146, 226, 76, 158, 227, 85, 21, 94, 192, 58, 134, 110, 192, 114, 145, 7, 148, 102 }, false), invokeDelay);
		}

		/// <summary>
		/// Dynamically turns detection from wireframe hack on and off.
		/// </summary>
		public void SetWireframeCheck(bool value)
		{
			// A rejected change is not stored. An accepted change while detecting refreshes
			// objects first, then queues the wireframe check or cancels the pending one.
			if (checkWireframe == value || !Application.isPlaying || !enabled || !gameObject.activeSelf)
				return;

			checkWireframe = value;

			if (!isDetecting)
				return;

			UpdateDetectorObjects();
			if (checkWireframe)
			{
				ScheduleWireframeCheck();
			}
			else
			{
				CancelPendingWireframe();
			}
		}

		/// <summary>
		/// Statically starts WallHack Detector with new settings from passed arguments.
		/// </summary>
		///
		/// <param name="callback">Method which should be called when detector report about detection.</param>
		/// <param name="detectionPosition">Position of the detector.</param>
		/// <param name="detectionLevel">Detection level.</param>
		public static void AddDetectionListener(UnityAction callback, Vector3 detectionPosition, byte detectionLevel)
		{
			// Forwards all three arguments to BeginDetection on the object returned by
			// LazyInstance.
			LazyInstance.BeginDetection(callback, detectionPosition, detectionLevel);
		}

		/// <summary>
		/// Calls base.DisposeInternal directly rather than this class's override, then clears
		/// Instance itself, so the result matches DisposeInternal.
		/// </summary>
		private void ReleaseDetectorState()
		{
			base.DisposeInternal();

			// The same ownership rule as DisposeInternal: the static reference is cleared only by
			// the component it refers to.
			if (Instance == this)
			{
				Instance = null;
			}
		}

		/// <summary>
		/// Follows the same flow as ScheduleWireframeCheck: cancel and refresh when disabled,
		/// otherwise queue after CheckInterval unless a wireframe detection was already recorded.
		/// </summary>
		void ScheduleWireframeInvoke()
		{
			if (!checkWireframe)
			{
				CancelPendingWireframe();
				UpdateDetectorObjects();
				return;
			}

			if (!WireframeDetected)
			{
				Invoke(RsaTextCodec.Decode(new byte[] { 16, 161, 249, 139, 95, 9, 93, 84, 233, 234, 135, 76, 58, 249, 211, 141, 245, 121, 149, 17, 119, 159, 250, 239, 60, 50, 145, 144, 213, 35, 193, 209, 116, 124, 119, 16, 28, 69, 149, 129, 28, 82, 30, 32, 200, 252, 237, 73, 150, 32, 139, 218, 133, 243, 76, 199, 93, 213, 233, 207, 83, 154, 151, 224, 60, 131, 40, 19, 233, 211, 20, 184, 148, 111, 38, 35, 146, 27, 7, 227, 162, 71, 203, 91, 58, 28, 227, 3, 253, 228, 102, 114, 7, 189, 97, 228, 221, 83, 120, 148, 173, 133, 190, 201, 15, 230, 58, 154, 122, 1, 189, 119, 1, 204, 106, 140, 172, 85, 235, 19, 74, 12, 122, 161, 65, 167, 132, 208 }, false), CheckInterval);
			}
		}

		void ResetRigidbodyVelocity()
		{
			// A missing or destroyed Rigidbody tests false under Unity's object comparison, so
			// zeroing is skipped; the CancelInvoke below still runs.
			if (ProbeRigidbody)
			{
				ProbeRigidbody.velocity = Vector3.zero;
			}

			CancelInvoke(RsaTextCodec.Decode(new byte[] { 47, 85, 63, 201, 5, 171, 139, 96, 236, 73, 218, 143, 181, 228, 231, 102, 15, 128, 32, 159, 37, 29, 192, 140, 118, 192, 175, 246, 104, 103, 126, 200, 10, 186, 249, 102, 88, 224, 116, 35, 183, 190, 8, 18, 41, 170, 174, 10, 68, 194, 127, 106, 147, 37, 234, 161, 142, 125, 152, 144, 118, 88, 68, 231, 113, 224, 193, 221, 184, 170, 116, 100, 166, 197, 174, 116, 197, 248, 144, 55, 179, 102, 199, 167, 18, 10, 229, 248, 21, 80, 211, 33, 162, 81, 99, 112, 143, 163, 214, 191, 41, 231, 8, 183, 12, 140, 113, 219, 234, 23, 235, 107, 110, 48, 46, 176, 5, 146, 182, 219, 74, 65, 25, 145, 4, 57, 209, 16 }, false));
		}

		void CancelPendingWireframe()
		{
			// Called by both wireframe schedulers and by SetWireframeCheck whenever wireframe
			// checking is turned off.
			CancelInvoke(RsaTextCodec.Decode(new byte[] { 16, 16, 237, 92, 78, 229, 109, 12, 27, 96, 195, 149, 44, 73, 69, 190, 254, 69, 108, 104, 63, 243, 31, 56, 196, 194, 130, 245, 4, 153, 217, 165, 8, 127, 246, 14, 248, 184, 224, 105, 186, 9, 136, 166, 159, 249, 8, 65, 126, 172, 32, 6, 196, 86, 41, 175, 152, 241, 110, 53, 237, 205, 2, 167, 155, 206, 88, 106, 221, 159, 212, 92, 228, 210, 41, 53, 74, 196, 228, 54, 237, 110, 24, 110, 39, 60, 185, 99, 132, 165, 161, 35, 205, 68, 205, 14, 108, 61, 190, 237, 174, 27, 116, 199, 94, 120, 127, 49, 244, 110, 131, 70, 159, 196, 60, 166, 40, 244, 116, 184, 222, 22, 130, 231, 18, 64, 36, 198 }, false));
		}

		/// <summary>
		/// Statically starts the active WallHack Detector with its current settings.
		/// </summary>
		public static void StartDetection()
		{
			if (Instance != null)
			{
				// Passes null as the callback, so any notification for this run has to come
				// through the detection event.
				Instance.BeginDetection(null, Instance.DetectionPosition, Instance.DetectionLevel);
			}
			else
			{
				// Without a registered instance nothing starts; only an error is logged.
				Debug.LogError(RsaTextCodec.Decode(new byte[] { 127, 201, 19, 11, 115, 234, 62, 99, 143, 52, 194, 151, 168, 251, 89, 124, 195, 221, 136, 100, 94, 9, 67, 182, 193, 133, 196, 134, 23, 243, 184, 135, 214, 51, 243, 143, 43, 62, 148, 249, 146, 95, 83, 175, 126, 55, 22, 125, 35, 197, 141, 98, 225, 227, 183, 232, 74, 11, 38, 69, 103, 222, 182, 103, 0, 129, 170, 180, 46, 198, 9, 49, 137, 127, 196, 200, 105, 44, 23, 172, 184, 219, 33, 5, 191, 200, 145, 177, 244, 63, 101, 85, 66, 212, 170, 99, 124, 71, 146, 232, 135, 180, 57, 81, 109, 194, 177, 63, 51, 22, 213, 71, 127, 148, 148, 69, 197, 184, 141, 52, 48, 248, 185, 134, 38, 210, 28, 233 }, false));
			}
		}
	}
}
