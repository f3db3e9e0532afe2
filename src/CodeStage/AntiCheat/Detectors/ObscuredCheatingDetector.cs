namespace CodeStage.AntiCheat.Detectors
{
	using UnityEngine;
	using UnityEngine.Events;

	/// <summary>
	/// Detects values of the obscured types changed in memory: while it runs, each obscured value keeps a plain
	/// copy, and a read whose decrypted value differs from that copy reports cheating here.
	/// </summary>
	[AddComponentMenu("Code Stage/Anti-Cheat Toolkit/Obscured Cheating Detector")]
	public class ObscuredCheatingDetector : ActDetectorBase
	{
		internal const string DetectorTitle = "Obscured Cheating Detector";

		/// <summary>
		/// Largest difference between an ObscuredFloat and its plain copy that is not reported.
		/// </summary>
		public float ValueTolerance = 0.0001f;

		/// <summary>
		/// Returns the current detector instance, if any.
		/// </summary>
		public static ObscuredCheatingDetector Instance { get; private set; }

		public static ObscuredCheatingDetector GetInstance()
		{
			return Instance;
		}

		public static ObscuredCheatingDetector GetCurrentInstance()
		{
			return Instance;
		}

		/// <summary>
		/// An instance exists and is detecting: obscured values keep their plain copies and compare them on read.
		/// </summary>
		public static bool IsInstanceActive
		{
			get { return Instance != null && Instance.isDetecting; }
		}

		public static bool HasActiveInstance()
		{
			return IsInstanceActive;
		}

		public static bool IsActiveInstanceReady()
		{
			return IsInstanceActive;
		}

		public static bool IsInstanceDetecting()
		{
			return IsInstanceActive;
		}

		private void Awake()
		{
			if (Init(Instance, DetectorTitle))
				Instance = this;
		}

		private void StartDetectionInternal(UnityAction newCallback)
		{
			if (isDetecting)
			{
				Debug.LogWarning(DetectorTitle + ": already running.");
				return;
			}

			if (!enabled)
			{
				Debug.LogWarning(DetectorTitle + ": disabled, not started.");
				return;
			}

			// With nothing to notify, the component turns itself off instead of running.
			if (newCallback == null && !detectionEventHasListener)
			{
				Debug.LogWarning(DetectorTitle + ": no callback and no event listener, not started.");
				enabled = false;
				return;
			}

			detectionCallback = newCallback;
			isStarted = true;
			isDetecting = true;
		}

		protected override void StartDetectionAutomatically()
		{
			if (!isDetecting)
				StartDetectionInternal(null);
		}

		protected override void DisposeInternal()
		{
			base.DisposeInternal();
			// Disposing a duplicate leaves the registered instance in place.
			if (Instance == this)
				Instance = null;
		}
	}
}
