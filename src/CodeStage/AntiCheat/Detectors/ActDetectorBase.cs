namespace CodeStage.AntiCheat.Detectors
{
	using UnityEngine;
	using UnityEngine.Events;

	/// <summary>
	/// Base of all detectors: the shared container object, the detection callback and event, the started and
	/// running flags, and the lifecycle hooks each detector fills in.
	/// </summary>
	public abstract partial class ActDetectorBase : MonoBehaviour
	{
		/// <summary>
		/// The object detectors are added to when they are created from code.
		/// </summary>
		protected static GameObject detectorsContainer;

		/// <summary>
		/// Starts detection from Start with the inspector settings.
		/// </summary>
		[Tooltip("Starts detection automatically on Start.")]
		public bool autoStart = true;

		/// <summary>
		/// Keeps the detector alive across scene loads.
		/// </summary>
		[Tooltip("Keeps the detector alive across scene loads.")]
		public bool keepAlive = true;

		/// <summary>
		/// Disposes the detector after a detection; otherwise it only stops.
		/// </summary>
		[Tooltip("Disposes the detector after a detection.")]
		public bool autoDispose = true;

		/// <summary>
		/// Raised on detection, after the callback.
		/// </summary>
		[SerializeField]
		protected UnityEvent detectionEvent;

		protected UnityAction detectionCallback;
		protected bool detectionEventHasListener;

		/// <summary>
		/// Checking now.
		/// </summary>
		protected bool isDetecting;

		/// <summary>
		/// Detection was started (and not stopped); pausing keeps it set.
		/// </summary>
		protected bool isStarted;

		private void Start()
		{
			detectionEventHasListener = detectionEvent != null && detectionEvent.GetPersistentEventCount() > 0;

			if (autoStart)
			{
				StartDetectionAutomatically();
			}
		}

		protected virtual void OnEnable()
		{
			if (isStarted)
				ResumeDetector();
		}

		protected virtual void OnDisable()
		{
			if (isStarted)
				PauseDetector();
		}

		private void OnApplicationPause(bool pause)
		{
			if (!isStarted)
				return;

			if (pause)
				PauseDetector();
			else
				ResumeDetector();
		}

		protected virtual void OnDestroy()
		{
			StopDetectionInternal();
		}

		/// <summary>
		/// Returns true when this detector becomes the instance. A second detector next to a kept-alive
		/// instance is disposed.
		/// </summary>
		protected bool Init(ActDetectorBase instance, string detectorName)
		{
			if (instance != null && instance != this && instance.keepAlive)
			{
				Debug.LogWarning(detectorName + ": an instance already exists; this one is disposed.");
				DisposeInternal();
				return false;
			}

			if (keepAlive)
			{
				DontDestroyOnLoad(transform.root.gameObject);
			}

			return true;
		}

		/// <summary>
		/// Notifies the callback and the event, then stops or disposes the detector.
		/// </summary>
		internal virtual void OnCheatingDetected()
		{
			if (detectionCallback != null)
				detectionCallback();

			if (detectionEventHasListener)
				detectionEvent.Invoke();

			if (autoDispose)
				DisposeInternal();
			else
				StopDetectionInternal();
		}

		protected virtual void DisposeInternal()
		{
			Destroy(this);
		}

		protected abstract void StartDetectionAutomatically();

		protected virtual void StopDetectionInternal()
		{
			if (!isStarted)
				return;

			detectionCallback = null;
			isStarted = false;
			isDetecting = false;
		}

		protected virtual void PauseDetector()
		{
			isDetecting = false;
		}

		protected virtual void ResumeDetector()
		{
			if (detectionCallback == null && !detectionEventHasListener)
				return;

			isDetecting = true;
		}
	}
}
