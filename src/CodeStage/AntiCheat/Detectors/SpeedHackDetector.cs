namespace CodeStage.AntiCheat.Detectors
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.SceneManagement;

#pragma warning disable 0649

	/// <summary>
	/// Detects time cheating like Speed Hack.
	/// </summary>
	[HelpURL("http://docs.example/actk/api/class_speed_hack_detector.html")]
	[AddComponentMenu("Code Stage/Anti-Cheat Toolkit/Speed Hack Detector")]
	public class SpeedHackDetector : ActDetectorBase
	{
		#region internal members

		internal const string DetectorTitle = "Speed Hack Detector";

		internal const string LogPrefix = "[ACTk] Speed Hack Detector: ";

		/// <summary>
		/// DateTime ticks are 100 ns each.
		/// </summary>
		private const long TicksPerSecond = 10000000L;
		/// <summary>
		/// 0.5 s in ticks, matching ThresholdFloat.
		/// </summary>
		private const int Threshold = 5000000;
		private const float ThresholdFloat = 0.5f;

		#endregion

		#region inspector variables

		/// <summary>
		/// Gets or sets the interval between checks, in seconds.<br />
		/// Lower values give better responsiveness, but may cause false detections on weak devices.<br />
		/// Default value is 1.
		/// </summary>
		public float CheckInterval = 1f;

		/// <summary>
		/// Gets or sets allowed number of unexpected occurrences before critical Speed Hack detection.
		/// Default value is 3.
		/// </summary>
		public byte AllowedCheatCount = 3;

		/// <summary>
		/// Gets or sets the number of clean checks in a row after which unexpected occurrences are forgotten.<br />
		/// Default value is 30.
		/// </summary>
		public int RecoveryCheckCount = 30;

		#endregion

		#region internal variables

		private static int ActiveDetectors;

		private byte fpsAllowedFalsePositivesCount;
		private int fpsChecksPassedInRow;

		private long currentTicksMS;
		private long ticksMSOnCheckpoint;
		private long accumulatingValuesTicksMS;

		private long cachedNativeValuesMS;

		private float lastDetectedRealtime;

		#endregion

		#region methods

		/// <summary>
		/// Instances come only from AddComponent or from the scene.
		/// </summary>
		private SpeedHackDetector() { }

		/// <summary>
		/// Returns the current detector instance, if any.
		/// </summary>
		public static SpeedHackDetector Instance { get; private set; }

		/// <summary>
		/// This getter creates the component on the shared container when no instance exists.
		/// Reading it for default values therefore creates the detector too, with field-initializer
		/// settings.
		/// </summary>
		private static SpeedHackDetector LazyInstance
		{
			get
			{
				if (Instance != null)
				{
					return Instance;
				}

				if (detectorsContainer == null)
				{
					detectorsContainer = new GameObject(RsaTextCodec.Decode(new byte[] { 77, 103, 180, 184, 35, 103, 225, 71, 88, 21, 223, 198, 12, 211, 220, 169, 163, 132, 46, 22, 142, 91, 120, 146, 29, 17, 183, 89, 145, 223, 134, 180, 43, 154, 115, 130, 216, 206, 194, 111, 93, 82, 136, 194, 118, 31, 34, 70, 219, 98, 197, 50, 165, 204, 210, 80, 86, 137, 197, 196, 209, 245, 124, 185, 36, 114, 233, 255, 92, 53, 20, 180, 62, 199, 12, 222, 208, 12, 246, 105, 53, 116, 57, 11, 241, 148, 97, 28, 107, 63, 80, 100, 86, 140, 30, 200, 164, 205, 39, 119, 220, 72, 251, 67, 231, 57, 227, 79, 143, 17, 85, 168, 159, 43, 147, 179, 142, 224, 118, 7, 27, 76, 81, 247, 80, 232, 127, 111 }, false));
				}

				Instance = detectorsContainer.AddComponent<SpeedHackDetector>();
				return Instance;
			}
		}

		/// <summary>
		/// Starts detection on the existing detector with its current settings.
		/// </summary>
		public static void StartDetection()
		{
			if (Instance != null)
			{
				// No new callback is passed, so this start relies on listeners already present.
				// Without any, the detector disables itself.
				Instance.StartDetectionInternal(null, Instance.CheckInterval, Instance.AllowedCheatCount, Instance.RecoveryCheckCount);
			}
			else
			{
				Debug.LogError(RsaTextCodec.Decode(new byte[] { 41, 169, 233, 91, 20, 110, 160, 117, 81, 60, 46, 173, 245, 217, 122, 24, 98, 135, 75, 248, 73, 253, 180, 164, 162, 251, 50, 171, 3, 244, 104, 6, 162, 188, 26, 147, 63, 185, 11, 237, 1, 134, 113, 96, 20, 135, 131, 72, 45, 112, 225, 221, 114, 232, 244, 113, 114, 167, 11, 118, 132, 204, 96, 105, 197, 28, 40, 36, 205, 112, 33, 33, 253, 206, 104, 149, 127, 100, 206, 171, 98, 86, 57, 57, 105, 114, 253, 125, 232, 24, 92, 76, 50, 118, 228, 42, 125, 8, 235, 165, 221, 42, 216, 214, 113, 89, 86, 17, 184, 88, 239, 204, 239, 71, 186, 56, 178, 21, 150, 126, 255, 122, 53, 154, 18, 70, 188, 97 }, false));
			}
		}

		/// <summary>
		/// Starts detection with a callback on the persistent detector.<br />
		/// If needed detector will be automatically created with default settings.
		/// </summary>
		/// <param name="newCallback">Callback or Lambda to call on detection</param>
		public static void StartDetection(UnityAction newCallback)
		{
			StartDetection(newCallback, LazyInstance.CheckInterval);
		}

		/// <summary>
		/// Starts detection with a callback and check interval on the persistent detector.<br/>
		/// If needed detector will be automatically created.
		/// </summary>
		/// <param name="newCallback">Callback or Lambda to call on detection</param>
		/// <param name="newCheckInterval">New check interval</param>
		public static void StartDetection(UnityAction newCallback, float newCheckInterval)
		{
			StartDetection(newCallback, newCheckInterval, LazyInstance.AllowedCheatCount);
		}

		/// <summary>
		/// Sets new values on the persistent detector and starts detection with it.<br/>
		/// If needed detector will be automatically created.
		/// </summary>
		/// <param name="newCallback">Callback or Lambda to call on detection</param>
		/// <param name="newCheckInterval">New check interval</param>
		/// <param name="newAllowedCheatCount">New allowed count of unexpected occurrences</param>
		public static void StartDetection(UnityAction newCallback, float newCheckInterval, byte newAllowedCheatCount)
		{
			// Each overload fills its missing arguments from the current or newly created
			// detector.
			StartDetection(newCallback, newCheckInterval, newAllowedCheatCount, LazyInstance.RecoveryCheckCount);
		}

		/// <inheritdoc cref="StartDetection(UnityEngine.Events.UnityAction,float,byte)"/>
		/// <param name="newRecoveryCheckCount">New count of clean checks in a row.</param>
		public static void StartDetection(UnityAction newCallback, float newCheckInterval, byte newAllowedCheatCount, int newRecoveryCheckCount)
		{
			LazyInstance.StartDetectionInternal(newCallback, newCheckInterval, newAllowedCheatCount, newRecoveryCheckCount);
		}

		/// <summary>
		/// Stops detection on the existing detector.
		/// </summary>
		public static void StopDetection()
		{
			if (Instance != null)
			{
				Instance.StopDetectionInternal();
			}
		}

		/// <summary>
		/// Disposes the existing detector.
		/// </summary>
		public static void Dispose()
		{
			if (Instance != null)
			{
				Instance.DisposeInternal();
			}
		}

		private void StartDetectionInternal(UnityAction newCallback, float newCheckInterval, byte newAllowedCheatCount, int newRecoveryCheckCount)
		{
			// A repeated start is ignored and keeps the previous settings.
			if (isDetecting)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 98, 176, 77, 37, 244, 187, 80, 166, 87, 252, 203, 127, 30, 87, 128, 172, 42, 152, 39, 81, 10, 158, 154, 60, 132, 218, 126, 206, 207, 32, 28, 221, 230, 147, 0, 87, 78, 126, 141, 215, 198, 209, 53, 40, 126, 63, 150, 138, 88, 111, 210, 252, 138, 100, 26, 22, 220, 102, 218, 144, 126, 5, 250, 134, 167, 196, 117, 176, 99, 10, 187, 245, 59, 246, 197, 14, 75, 3, 186, 204, 147, 114, 214, 109, 88, 157, 195, 192, 73, 223, 230, 15, 221, 28, 168, 217, 204, 186, 207, 57, 126, 206, 226, 104, 125, 129, 178, 177, 139, 19, 33, 103, 100, 127, 28, 58, 156, 95, 125, 68, 17, 200, 145, 19, 102, 9, 193, 90 }, false), this);
				return;
			}

			if (!enabled)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 80, 180, 79, 130, 202, 206, 14, 142, 147, 50, 114, 203, 109, 176, 220, 162, 95, 150, 10, 114, 239, 6, 201, 146, 47, 135, 67, 192, 17, 152, 156, 86, 72, 81, 236, 143, 36, 176, 81, 69, 33, 12, 255, 93, 163, 151, 9, 133, 212, 65, 23, 222, 71, 64, 13, 6, 188, 115, 232, 221, 128, 20, 151, 17, 228, 226, 67, 7, 235, 114, 187, 90, 199, 27, 196, 4, 196, 92, 121, 240, 160, 105, 42, 208, 190, 83, 165, 31, 157, 187, 191, 146, 25, 153, 22, 93, 255, 78, 145, 75, 200, 155, 122, 25, 184, 92, 202, 64, 188, 126, 246, 158, 168, 87, 96, 2, 98, 15, 92, 235, 127, 81, 191, 253, 174, 243, 37, 37 }, false), this);
				return;
			}

			// Having both a callback and listeners only logs a warning; the start continues.
			if (newCallback != null && detectionEventHasListener)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 105, 124, 27, 12, 76, 237, 20, 145, 108, 137, 214, 120, 148, 236, 35, 9, 171, 50, 162, 28, 50, 106, 125, 157, 207, 171, 13, 87, 222, 150, 156, 76, 254, 183, 2, 64, 111, 176, 154, 82, 154, 187, 25, 77, 167, 236, 0, 36, 136, 243, 244, 197, 195, 202, 77, 127, 221, 155, 78, 240, 221, 250, 136, 84, 61, 79, 140, 167, 244, 132, 145, 126, 222, 151, 254, 141, 226, 58, 203, 248, 104, 146, 153, 117, 40, 163, 188, 157, 49, 68, 136, 54, 113, 67, 42, 206, 41, 149, 72, 250, 12, 27, 89, 165, 108, 45, 223, 145, 205, 111, 10, 227, 150, 11, 99, 109, 191, 189, 41, 180, 84, 82, 91, 146, 126, 106, 82, 115, 11, 150, 90, 131, 40, 83, 215, 135, 10, 214, 152, 94, 248, 188, 68, 74, 170, 52, 245, 191, 166, 166, 241, 130, 102, 196, 209, 21, 49, 193, 125, 223, 171, 176, 97, 185, 80, 158, 11, 238, 129, 110, 38, 169, 200, 167, 186, 63, 189, 108, 253, 2, 126, 219, 237, 100, 244, 46, 244, 72, 192, 107, 17, 56, 222, 239, 185, 248, 191, 43, 191, 108, 171, 103, 54, 117, 74, 93, 81, 118, 14, 243, 186, 106, 37, 215, 104, 23, 250, 91, 189, 79, 46, 247, 121, 2, 80, 251, 202, 115, 129, 191, 121, 143, 139, 156, 131, 185, 223, 126, 210, 230, 111, 44, 93, 199, 11, 175, 66, 251, 82, 95, 33, 72, 176, 150, 5, 145 }, false), this);
			}

			// With nothing to notify, the component turns itself off instead of running.
			if (newCallback == null && !detectionEventHasListener)
			{
				Debug.LogWarning(RsaTextCodec.Decode(new byte[] { 95, 28, 22, 66, 103, 102, 12, 174, 231, 6, 244, 72, 201, 198, 27, 2, 180, 17, 123, 196, 29, 235, 41, 92, 117, 39, 213, 113, 245, 101, 58, 185, 14, 73, 224, 25, 161, 28, 195, 14, 66, 148, 37, 30, 255, 116, 41, 175, 181, 0, 166, 43, 105, 255, 240, 41, 153, 145, 204, 15, 154, 93, 246, 43, 140, 185, 24, 116, 242, 38, 134, 90, 136, 148, 219, 118, 35, 89, 40, 159, 45, 91, 38, 85, 89, 85, 11, 248, 147, 179, 107, 53, 80, 13, 219, 154, 24, 126, 105, 227, 212, 84, 36, 10, 102, 218, 8, 52, 177, 221, 228, 184, 117, 157, 4, 230, 40, 183, 172, 18, 106, 117, 123, 68, 5, 253, 141, 165, 8, 121, 244, 224, 254, 113, 130, 76, 237, 198, 171, 126, 115, 234, 161, 249, 12, 44, 197, 114, 15, 20, 189, 198, 115, 202, 238, 219, 47, 230, 53, 43, 10, 197, 40, 153, 57, 213, 206, 150, 207, 55, 64, 237, 182, 179, 135, 90, 21, 207, 246, 61, 48, 237, 235, 60, 108, 125, 179, 1, 103, 171, 141, 25, 142, 188, 232, 50, 238, 170, 92, 205, 231, 16, 71, 163, 156, 84, 83, 229, 42, 79, 173, 53, 168, 94, 198, 153, 252, 89, 179, 202, 1, 215, 125, 165, 172, 142, 142, 42, 209, 11, 29, 149, 9, 138, 218, 164, 82, 207, 9, 125, 253, 30, 88, 104, 66, 88, 14, 213, 206, 43, 173, 80, 231, 34, 221, 113 }, false), this);
				enabled = false;
				return;
			}

			detectionCallback = newCallback;
			CheckInterval = newCheckInterval;
			AllowedCheatCount = newAllowedCheatCount;
			RecoveryCheckCount = newRecoveryCheckCount;

			// Baselines are reset before the flags are set, so the first check measures from this
			// start.
			ResetTime();

			fpsAllowedFalsePositivesCount = 0;
			fpsChecksPassedInRow = 0;
			// StopDetectionInternal returns early unless this flag is set.
			isStarted = true;
			isDetecting = true;
		}

		protected override void StartDetectionAutomatically()
		{
			StartDetectionInternal(null, CheckInterval, AllowedCheatCount, RecoveryCheckCount);
		}

		protected override void StopDetectionInternal()
		{
			if (!isStarted)
				return;

			detectionCallback = null;
			isStarted = false;
			isDetecting = false;
		}

		protected override void PauseDetector()
		{
			isDetecting = false;
		}

		protected override void ResumeDetector()
		{
			// Detection stays off on resume when nothing would be notified.
			if (detectionCallback == null && !detectionEventHasListener)
				return;

			isDetecting = true;
		}

		protected override void DisposeInternal()
		{
			base.DisposeInternal();
			// Disposing a duplicate leaves the registered instance in place.
			if (Instance == this)
			{
				Instance = null;
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if (!pause)
			{
				// On resume the baselines restart, so time spent paused does not show up as a
				// mismatch.
				ResetTime();
			}
		}

		private void ResetTime()
		{
			currentTicksMS = System.DateTime.UtcNow.Ticks;
			ticksMSOnCheckpoint = currentTicksMS;
			// The baselines of all three clocks are taken together so later deltas start from the
			// same moment.
			cachedNativeValuesMS = System.Environment.TickCount * System.TimeSpan.TicksPerMillisecond;
			accumulatingValuesTicksMS = currentTicksMS;
			lastDetectedRealtime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Registers this detector as the instance if allowed and subscribes to scene loading.
		/// </summary>
		private void Awake()
		{
			// Every detector is counted, not only the one that becomes Instance. OnDestroy removes
			// it from the count.
			ActiveDetectors++;

			if (Init(Instance, RsaTextCodec.Decode(new byte[] { 52, 174, 151, 43, 216, 165, 240, 134, 33, 146, 69, 7, 220, 170, 128, 124, 231, 216, 118, 83, 109, 174, 242, 172, 154, 11, 51, 180, 236, 71, 227, 126, 231, 71, 116, 214, 219, 76, 132, 38, 184, 97, 239, 120, 99, 251, 21, 39, 10, 188, 209, 109, 48, 224, 211, 183, 207, 246, 159, 189, 240, 223, 190, 30, 92, 76, 142, 1, 194, 237, 109, 84, 153, 213, 106, 113, 115, 224, 29, 252, 46, 107, 72, 1, 116, 103, 197, 86, 126, 127, 77, 210, 176, 97, 58, 216, 156, 150, 49, 234, 70, 152, 205, 198, 142, 179, 201, 135, 135, 155, 192, 221, 12, 245, 43, 186, 185, 32, 18, 97, 28, 117, 158, 150, 251, 96, 248, 135 }, false)))
			{
				Instance = this;
			}

			SceneManager.sceneLoaded += OnSceneChanged;
		}

		/// <summary>
		/// Decreases the count of detectors in the scene on destroy and stops listening to scene loads.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			ActiveDetectors--;
			SceneManager.sceneLoaded -= OnSceneChanged;
		}

		/// <summary>
		/// Disposes superfluous or not kept alive detectors after a scene was loaded.
		/// </summary>
		private void OnSceneChanged(Scene scene, LoadSceneMode mode)
		{
			OnSceneChanged();
		}

		private void OnSceneChanged()
		{
			// A lone detector survives a scene load only with keepAlive. When there are several,
			// non-instance detectors without keepAlive are disposed.
			if (ActiveDetectors < 2)
			{
				if (!keepAlive)
					DisposeInternal();
			}
			else if (!keepAlive && Instance != this)
			{
				DisposeInternal();
			}
		}

		void Update()
		{
			if (!isDetecting)
				return;

			// verifying fps

			long now = System.DateTime.UtcNow.Ticks;

			var fpsDelta = now - currentTicksMS;

			// A backwards jump, or more than one second between frames (a stall, pause or clock
			// change), restarts all baselines instead of counting as a mismatch.
			if (fpsDelta < 0 || fpsDelta > TicksPerSecond)
			{
				ResetTime();
				return;
			}

			currentTicksMS = now;

			// Example: CheckInterval 1 gives 10,000,000 ticks, and 0.25 gives 2,500,000.
			long coarseTimeMS = (long)(CheckInterval * TicksPerSecond);

			if (now - ticksMSOnCheckpoint < coarseTimeMS)
				return;

			// accumulatingValuesTicksMS changes only in ResetTime, so drift adds up across
			// checkpoints until the next reset.
			long timePassedFromCheckpointTicksMS = now - accumulatingValuesTicksMS;
			long nativeValuesPassedMS = System.Environment.TickCount * System.TimeSpan.TicksPerMillisecond;
			// TickCount is in milliseconds, so it is scaled to 100 ns ticks to match UtcNow. Flags
			// a drift over Threshold (0.5 s). Example: UtcNow moved 20,000,000 ticks (2 s) while
			// TickCount moved 1 s (10,000,000 ticks), giving a difference of 10,000,000, which is
			// over 5,000,000.
			bool nativeValueDetected = Mathf.Abs(nativeValuesPassedMS - cachedNativeValuesMS - timePassedFromCheckpointTicksMS) > Threshold;

			float unityTimePassedS = Time.realtimeSinceStartup;
			// Same test against Unity's realtime clock, in seconds. Example: 1.0 s by UtcNow
			// against 1.8 s of realtime gives 0.8, which is over 0.5.
			bool unityValueDetected = Mathf.Abs(timePassedFromCheckpointTicksMS / (float)TicksPerSecond - (unityTimePassedS - lastDetectedRealtime)) > ThresholdFloat;

			if (nativeValueDetected || unityValueDetected)
			{
				fpsAllowedFalsePositivesCount++;

				// With the default of 3, the fourth mismatch counted without recovery raises
				// detection.
				if (fpsAllowedFalsePositivesCount > AllowedCheatCount)
				{
					OnCheatingDetected();
				}
				else
				{
					// Below the limit the baselines restart, so the same drift is not counted
					// again, and the clean streak starts over.
					fpsChecksPassedInRow = 0;
					ResetTime();
				}
			}
			else 
			{
				// The streak only counts while mismatches are outstanding. A RecoveryCheckCount of
				// 0 means mismatches are never forgotten.
				if (fpsAllowedFalsePositivesCount > 0 && RecoveryCheckCount > 0)
				{
					fpsChecksPassedInRow++;

					if (fpsChecksPassedInRow >= RecoveryCheckCount)
					{
						fpsAllowedFalsePositivesCount = 0;
					}
				}
			}

			// Moved after every check, whatever its result, so the next check waits another full
			// CheckInterval.
			ticksMSOnCheckpoint = now; // setting checkpoint
		}

		#endregion
	}
}
