/*
 * A single time-check detector component lives on a container GameObject shared with the other
 * detectors, and is reached through static accessors that create the component on demand. Network
 * time is read over a UDP socket with SocketAsyncEventArgs: when a send completes, a receive is
 * started on the same socket, and the receive has its own completion handler. The isDetecting flag
 * is shared by the lifecycle methods and the socket callbacks, and it decides whether a completion
 * is acted on. InstanceCount goes up during initialization and down on release, so each detector
 * changes it once in each direction.
 */
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace CodeStage.AntiCheat.Detectors
{
	public partial class TimeCheatingDetector : ActDetectorBase
	{
		#region singleton
		/// <summary>
		/// Returns CurrentInstance when it is set. Otherwise it reuses the shared container or
		/// creates one with a name decoded at runtime, adds a new component and stores it in
		/// CurrentInstance.
		/// </summary>
		private static TimeCheatingDetector LazyInstance
		{
			get
			{
				if (CurrentInstance != null)
					return CurrentInstance;

				if (ActDetectorBase.detectorsContainer == null)
					ActDetectorBase.detectorsContainer = new GameObject(RsaTextCodec.Decode(new byte[] { 77, 103, 180, 184, 35, 103, 225, 71, 88, 21, 223, 198, 12, 211, 220, 169, 163, 132, 46, 22, 142, 91, 120, 146, 29, 17, 183, 89, 145, 223, 134, 180, 43, 154, 115, 130, 216, 206, 194, 111, 93, 82, 136, 194, 118, 31, 34, 70, 219, 98, 197, 50, 165, 204, 210, 80, 86, 137, 197, 196, 209, 245, 124, 185, 36, 114, 233, 255, 92, 53, 20, 180, 62, 199, 12, 222, 208, 12, 246, 105, 53, 116, 57, 11, 241, 148, 97, 28, 107, 63, 80, 100, 86, 140, 30, 200, 164, 205, 39, 119, 220, 72, 251, 67, 231, 57, 227, 79, 143, 17, 85, 168, 159, 43, 147, 179, 142, 224, 118, 7, 27, 76, 81, 247, 80, 232, 127, 111 }, false));

				CurrentInstance = ActDetectorBase.detectorsContainer.AddComponent<TimeCheatingDetector>();

				return CurrentInstance;
			}
		}

		/// <summary>
		/// Reuses the registered instance when GetInstance finds one. Otherwise it adds a component
		/// to the existing or new container and registers it with SetInstance, so the returned
		/// value comes from the instance field that was just set.
		/// </summary>
		private static TimeCheatingDetector GetOrCreateInstance()
		{
			if (GetInstance() != null)
				return GetActiveInstance();

			if (ActDetectorBase.detectorsContainer == null)
			{
				ActDetectorBase.detectorsContainer = new GameObject(RsaTextCodec.Decode(new byte[] { 78, 100, 74, 90, 76, 189, 8, 253, 94, 54, 166, 142, 139, 202, 61, 232, 206, 20, 191, 59, 208, 29, 196, 212, 164, 205, 20, 151, 170, 81, 130, 143, 33, 144, 208, 123, 60, 166, 85, 79, 108, 195, 24, 198, 26, 186, 56, 172, 19, 255, 42, 134, 4, 227, 11, 239, 225, 213, 114, 114, 78, 199, 76, 36, 2, 126, 195, 120, 253, 129, 241, 222, 0, 229, 189, 91, 243, 44, 48, 128, 205, 124, 255, 17, 163, 210, 115, 87, 186, 54, 22, 200, 165, 184, 17, 157, 237, 65, 203, 77, 79, 105, 156, 53, 51, 54, 32, 81, 185, 233, 92, 54, 49, 249, 33, 134, 43, 0, 196, 201, 61, 190, 224, 180, 138, 247, 111, 228 }, false));
			}

			SetInstance(ActDetectorBase.detectorsContainer.AddComponent<TimeCheatingDetector>());
			return GetActiveInstance();
		}

		/// <summary>
		/// Both accessors return the same instance field and create nothing, so they can return
		/// null before a detector exists.
		/// </summary>
		public static TimeCheatingDetector GetActiveInstance()
		{
			return instance;
		}

		public static TimeCheatingDetector ReadActiveInstance()
		{
			return instance;
		}
		#endregion

		#region methods
		// ReSharper disable once UnusedMember.Local
		private void OnReceiveCompleted(object sender, SocketAsyncEventArgs e)
		{
			// Completions that arrive after PauseDetector are dropped, so an inactive detector
			// never reports a time or starts another receive.
			if (!isDetecting)
				return;

			// On a socket error the message includes lastHost and the event args. Listeners get -1
			// in place of a time, and no receive is started.
			if (e.SocketError != SocketError.Success)
			{
				Debug.Log(RsaTextCodec.Decode(new byte[] { 9, 226, 135, 177, 103, 212, 10, 87, 255, 92, 147, 25, 14, 110, 107, 61, 192, 80, 157, 147, 140, 174, 130, 215, 167, 134, 68, 101, 44, 253, 63, 28, 90, 195, 208, 130, 249, 73, 227, 181, 167, 84, 132, 20, 139, 226, 234, 63, 212, 61, 209, 85, 202, 81, 107, 143, 184, 205, 27, 59, 29, 21, 237, 35, 218, 41, 240, 0, 187, 19, 1, 59, 206, 223, 91, 73, 76, 116, 218, 175, 237, 152, 10, 128, 88, 244, 48, 139, 53, 206, 165, 194, 118, 85, 64, 20, 213, 169, 175, 95, 16, 192, 108, 15, 12, 246, 91, 54, 231, 16, 38, 163, 204, 197, 91, 246, 130, 175, 88, 70, 24, 129, 114, 44, 120, 31, 110, 251 }, false) + lastHost + RsaTextCodec.Decode(new byte[] { 64, 174, 31, 247, 173, 78, 105, 62, 8, 31, 182, 158, 95, 239, 103, 78, 57, 251, 205, 51, 217, 35, 24, 71, 29, 39, 39, 26, 55, 147, 87, 203, 126, 123, 103, 10, 145, 241, 176, 179, 253, 92, 87, 75, 13, 220, 181, 126, 211, 56, 199, 221, 122, 4, 197, 156, 200, 63, 77, 164, 236, 108, 24, 113, 237, 234, 57, 191, 76, 44, 39, 255, 136, 97, 224, 76, 213, 37, 156, 137, 150, 188, 205, 43, 35, 4, 28, 206, 38, 215, 15, 46, 129, 225, 157, 82, 154, 226, 239, 137, 190, 12, 37, 236, 149, 55, 151, 39, 199, 216, 211, 247, 245, 214, 189, 20, 44, 207, 162, 86, 29, 164, 208, 118, 139, 65, 163, 234 }, false) + e);
				if (ServerTimeReceived != null)
					ServerTimeReceived(-1);
				return;
			}

			// A receive follows only a completed send. receiveArgs is built once and reused, so
			// its Completed handler is attached only once and the buffer is set only once.
			if (e.LastOperation == SocketAsyncOperation.Send)
			{
				if (receiveArgs == null)
				{
					receiveArgs = new SocketAsyncEventArgs();
					receiveArgs.Completed += OnReceiveFromCompleted;
					receiveArgs.UserToken = udpSocket;
					receiveArgs.SetBuffer(receiveBuffer, 0, BufferLength);
				}
				// The remote endpoint is set again before every receive because the same args
				// object is reused.
				receiveArgs.RemoteEndPoint = remoteEndPoint;
				// ReceiveAsync returns false when it finished synchronously, and in that case
				// Completed is not raised, so the handler is called directly.
				if (!udpSocket.ReceiveAsync(receiveArgs))
					OnReceiveFromCompleted(udpSocket, receiveArgs);
			}
		}

		/// <summary>
		/// Uses UTC so local clock-zone shifts do not change the result; a startTime 1.5 s in the
		/// past gives 1500.
		/// </summary>
		private double GetElapsedMilliseconds()
		{
			return System.DateTime.UtcNow.Subtract(startTime).TotalMilliseconds;
		}

		/// <summary>
		/// Sets the handler to call on cheating detection.
		/// </summary>
		/// <param name="handler">Method to use as a handler.</param>
		public static void RegisterDetectionListener(UnityAction handler)
		{
			// The handler is stored only when an instance exists. Otherwise only an error is
			// logged, so a listener must be registered after the detector is created.
			if (GetInstance() != null)
				GetActiveDetector().TimeReadFailedHandler = handler;
			else
				Debug.LogError(RsaTextCodec.Decode(new byte[] { 104, 157, 167, 20, 57, 21, 154, 1, 229, 34, 62, 172, 127, 136, 178, 184, 248, 60, 13, 44, 87, 107, 182, 52, 47, 21, 148, 53, 29, 204, 11, 12, 197, 31, 128, 56, 254, 133, 155, 40, 91, 118, 38, 164, 24, 119, 43, 88, 100, 110, 194, 25, 82, 8, 225, 19, 56, 33, 61, 101, 163, 136, 191, 42, 134, 249, 23, 201, 115, 90, 38, 42, 60, 11, 230, 228, 62, 157, 5, 10, 234, 209, 40, 85, 59, 68, 92, 136, 3, 8, 92, 191, 94, 17, 134, 212, 100, 195, 150, 232, 98, 120, 106, 146, 135, 232, 20, 188, 207, 202, 128, 221, 254, 192, 0, 243, 123, 58, 173, 157, 37, 174, 190, 212, 94, 9, 83, 9 }, false));
		}

		public static void StopActiveDetection()
		{
			if (Instance() != null)
				CurrentInstance.StopDetectionInternal();
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			// Runs EnsureSingleInstance on every scene load.
			EnsureSingleInstance();
		}

		private void InitializeDetector2()
		{
			// Balanced by the decrement in ReleaseDetector. SetInstance runs only when Init
			// returns true, but the sceneLoaded handler is subscribed either way.
			InstanceCount++;
			if (Init(ReadActiveInstance(), RsaTextCodec.Decode(new byte[] { 56, 169, 178, 63, 218, 4, 40, 240, 232, 240, 163, 206, 128, 156, 75, 170, 86, 249, 217, 153, 199, 27, 132, 201, 188, 175, 173, 140, 162, 170, 56, 47, 100, 98, 200, 133, 177, 128, 20, 161, 146, 66, 39, 191, 236, 12, 49, 213, 183, 103, 235, 219, 223, 117, 148, 146, 5, 225, 165, 245, 160, 118, 63, 73, 178, 90, 120, 62, 150, 182, 97, 187, 120, 192, 122, 178, 110, 86, 235, 159, 153, 142, 78, 51, 0, 210, 81, 127, 174, 250, 171, 134, 226, 195, 114, 48, 89, 222, 99, 215, 144, 93, 197, 125, 96, 101, 20, 241, 84, 38, 243, 181, 65, 82, 115, 19, 38, 168, 107, 154, 61, 194, 18, 113, 196, 160, 10, 246 }, false)))
			{
				SetInstance(this);
			}
			SceneManager.sceneLoaded += OnSceneLoadedReset;
		}
		#endregion

		#region lifecycle
		protected override void StartDetectionAutomatically()
		{
			// Starts the repeating check with no callbacks and the configured interval.
			StartRepeatingCheck(null, null, CheckIntervalSeconds);
		}

		// runs each time when detector become active (be it disabled/enabled switch or app start)
		private void EnableDetection()
		{
			// With no callback and no event listener, isDetecting stays false, so socket
			// completions are ignored. ResumeDetection applies the same rule, and
			// ActivateDetection sets the flag without it.
			if (detectionCallback == null && !detectionEventHasListener)
				return;

			isDetecting = true;
		}

		private void ResumeDetection()
		{
			if (detectionCallback == null && !detectionEventHasListener)
				return;

			isDetecting = true;
		}

		private void ActivateDetection()
		{
			isDetecting = true;
		}

		// stops any active running operations
		protected override void PauseDetector()
		{
			// Only the flag changes here; the socket stays open until DisposeDetector closes it.
			isDetecting = false;
		}

		// resets detector to initial state
		private void DisposeDetector()
		{
			base.DisposeInternal();

			// The registration is cleared only when it points to this object, so disposing a
			// second copy leaves the registered detector in place.
			if (GetInstance() == this)
				SetInstance(null);

			if (udpSocket != null && udpSocket.Connected)
				udpSocket.Close();
		}

		private void ReleaseDetector()
		{
			// Matches the InstanceCount increment in InitializeDetector2.
			base.OnDestroy();
			InstanceCount--;
		}
		#endregion
	}
}
