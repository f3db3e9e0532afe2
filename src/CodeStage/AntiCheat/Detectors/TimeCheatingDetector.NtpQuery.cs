/*
 * Runs a time-cheat detector as a component: static entry points pass callbacks and a check
 * interval to StartRepeatingCheck, and Unity lifecycle hooks restart checks or tear the detector
 * down. Each query resolves a host, opens a UDP socket and connects asynchronously, and the
 * reply's timestamp is turned into milliseconds and passed to the stored callback; -1 reports a
 * failure. The static instance field, InstanceCount, the socket, the connect arguments, the
 * endpoint and the pending callback are shared by these steps. StopDetectionInternal clears
 * isDetecting, and the request and parse steps check it, so late replies after a stop are dropped.
 */
using System;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace CodeStage.AntiCheat.Detectors
{
	public partial class TimeCheatingDetector : ActDetectorBase
	{
		/// <summary>
		/// Returns early when not started, so a second stop changes nothing. It cancels the
		/// repeated invoke, drops the detection callback and clears both flags.
		/// </summary>
		protected override void StopDetectionInternal()
		{
			if (!isStarted)
				return;
			CancelInvoke(RsaTextCodec.Decode(new byte[] {115, 36, 91, 194, 225, 125, 38, 155, 223, 134, 7, 240, 17, 141, 174, 148, 114, 243, 13, 99, 220, 13, 57, 82, 86, 243, 185, 29, 246, 238, 205, 152, 77, 108, 192, 243, 240, 218, 235, 105, 124, 143, 154, 216, 189, 253, 250, 168, 136, 186, 245, 63, 196, 171, 59, 7, 141, 94, 227, 37, 95, 154, 83, 190, 118, 213, 168, 216, 22, 185, 118, 242, 60, 251, 18, 43, 192, 152, 97, 231, 43, 119, 196, 207, 219, 101, 214, 99, 139, 17, 94, 194, 187, 79, 239, 238, 78, 203, 143, 217, 160, 253, 177, 78, 196, 8, 101, 56, 83, 86, 32, 191, 189, 158, 233, 141, 240, 37, 31, 111, 47, 61, 16, 220, 254, 253, 113, 98}, false));

			// Clearing isDetecting here makes SendTimeRequest2 and ParseTimeResponse return at
			// once, so a reply still in flight after the stop never reaches a callback.
			detectionCallback = null;
			isStarted = false;
			isDetecting = false;
		}

		/// <summary>
		/// Forwards to RegisterCallbackWithPeriod, using LazyInstance's own CheckIntervalSeconds as
		/// the period.
		/// </summary>
		public static void SubscribeToCheats(UnityAction callback, UnityAction callbackOnce = null)
		{
			RegisterCallbackWithPeriod(callback, callbackOnce, LazyInstance.CheckIntervalSeconds);
		}

		protected override void OnDisable()
		{
			// The base teardown runs first. The static instance is cleared only when it points at
			// this component, so disabling some other component leaves the active one registered.
			base.DisposeInternal();

			if (Instance() == this)
			{
				ApplyInstance(null);
			}
			
			// The socket is closed, connected or not, and the field cleared, so a later query
			// creates a new one.
			if (udpSocket != null)
			{
				udpSocket.Close();
				udpSocket = null;
			}
		}

		private void InitializeDetector3()
		{
			// The count goes up before Init runs, so it includes this component even if Init
			// refuses it. OnDestroy2 lowers it again.
			InstanceCount++;
			if (Init(CurrentInstance, RsaTextCodec.Decode(new byte[] {5, 5, 46, 65, 232, 155, 109, 32, 202, 105, 181, 97, 239, 63, 57, 125, 25, 132, 128, 252, 222, 106, 33, 241, 10, 214, 58, 253, 189, 166, 95, 254, 9, 78, 202, 14, 66, 171, 175, 107, 4, 21, 224, 198, 12, 137, 84, 20, 188, 176, 236, 121, 84, 65, 33, 201, 248, 230, 52, 89, 180, 224, 185, 19, 36, 19, 236, 199, 224, 182, 243, 95, 160, 209, 29, 134, 168, 249, 236, 154, 211, 212, 228, 105, 106, 102, 182, 54, 33, 232, 225, 38, 32, 83, 204, 179, 23, 24, 115, 78, 251, 18, 212, 115, 233, 150, 47, 20, 129, 135, 64, 65, 66, 40, 182, 255, 185, 152, 159, 8, 36, 91, 4, 147, 239, 241, 135, 10}, false)))
			{
				// Only a component that Init accepts becomes the instance. The sceneLoaded
				// subscription below happens either way.
				SetInstance(this);
			}
			
			SceneManager.sceneLoaded += OnSceneLoadedRebind;
		}

		private void OnDestroy2()
		{
			base.OnDestroy();
			InstanceCount--;
		}

		private void OnApplicationFocus()
		{
			// Focus changes, pause changes and OnEnable all restart checking with no new callbacks
			// and the current interval.
			StartRepeatingCheck(null, null, CheckIntervalSeconds);
		}

		private void OnApplicationPause()
		{
			StartRepeatingCheck(null, null, CheckIntervalSeconds);
		}

		/// <summary>
		/// Starts one query and returns. The result arrives later through callback, or at once as
		/// -1 when the host has no addresses or any step throws. Only one callback is stored, so a
		/// second query before the first completes replaces it.
		/// </summary>
		public void QueryNtpServer(string host, Action<double> callback)
		{
			try
			{
				var addresses = Dns.GetHostEntry(host).AddressList;
				if (addresses.Length == 0)
				{
					Debug.Log(RsaTextCodec.Decode(new byte[] {99, 225, 159, 94, 180, 194, 82, 115, 119, 30, 119, 86, 255, 43, 169, 141, 44, 110, 191, 208, 157, 160, 228, 120, 229, 24, 127, 74, 99, 37, 225, 43, 158, 220, 200, 251, 149, 44, 95, 168, 252, 215, 241, 137, 42, 71, 6, 215, 10, 148, 194, 110, 87, 159, 232, 188, 104, 2, 80, 104, 16, 181, 195, 39, 186, 82, 70, 134, 236, 207, 17, 109, 56, 195, 152, 90, 72, 15, 129, 15, 174, 71, 251, 252, 78, 162, 120, 193, 255, 29, 196, 145, 214, 171, 193, 186, 56, 199, 82, 99, 230, 98, 248, 64, 78, 12, 209, 249, 134, 76, 35, 50, 83, 45, 192, 162, 32, 47, 198, 168, 99, 219, 221, 106, 9, 83, 67, 219}, false) +
					          host +
					          RsaTextCodec.Decode(new byte[] {20, 187, 152, 12, 12, 176, 150, 183, 4, 67, 37, 69, 102, 218, 197, 229, 147, 215, 146, 139, 201, 22, 62, 253, 130, 117, 102, 60, 8, 91, 156, 25, 172, 193, 209, 232, 91, 164, 227, 51, 249, 218, 25, 249, 200, 13, 9, 103, 62, 178, 13, 138, 215, 134, 140, 45, 208, 13, 134, 143, 120, 127, 250, 51, 60, 115, 85, 74, 62, 141, 35, 89, 208, 167, 173, 158, 175, 47, 131, 112, 184, 31, 246, 87, 250, 228, 156, 249, 94, 164, 55, 173, 213, 232, 217, 131, 142, 46, 75, 45, 147, 102, 142, 251, 173, 141, 153, 150, 213, 162, 168, 83, 26, 26, 247, 104, 134, 30, 99, 23, 69, 36, 114, 211, 72, 121, 184, 173}, false));
					// -1 is the failure value for a callback that otherwise receives a time in
					// milliseconds.
					callback(-1d);
					return;
				}

				if (udpSocket == null)
				{
					// The socket is IPv4 UDP and is created lazily. It is reused until OnDisable
					// closes it and sets the field to null.
					udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				}

				lastHost = host;
				// Only the first resolved address is used.
				var address = addresses[0];
				var addressBytes = address.GetAddressBytes();
				if (addressBytes != lastAddressBytes)
				{
					// NtpServerPort is the NTP port (123 by default). The endpoint is kept in a field so later
					// queries can reuse it.
					remoteEndPoint = new IPEndPoint(address, NtpServerPort);
					lastAddressBytes = addressBytes;
				}

				if (connectArgs == null)
				{
					// The args object is created once and its Completed handler is attached once.
					// Creating it on every query would add handlers and run OnConnectCompleted
					// more than once per connect.
					connectArgs = new SocketAsyncEventArgs();
					connectArgs.Completed += OnConnectCompleted;
				}

				connectArgs.RemoteEndPoint = remoteEndPoint;
				// The value is in milliseconds, so 3000 is three seconds.
				udpSocket.ReceiveTimeout = 3000;
				// The callback is stored before the connect starts, so it is already in place when
				// the completion handler runs.
				ServerTimeReceived = callback;
				// This returns immediately. The result reaches the callback through
				// OnConnectCompleted, on a socket thread or here when the connect completed at once.
				if (!udpSocket.ConnectAsync(connectArgs))
					OnConnectCompleted(udpSocket, connectArgs);
			}
			catch (Exception e)
			{
				Debug.Log(RsaTextCodec.Decode(new byte[] {9, 226, 135, 177, 103, 212, 10, 87, 255, 92, 147, 25, 14, 110, 107, 61, 192, 80, 157, 147, 140, 174, 130, 215, 167, 134, 68, 101, 44, 253, 63, 28, 90, 195, 208, 130, 249, 73, 227, 181, 167, 84, 132, 20, 139, 226, 234, 63, 212, 61, 209, 85, 202, 81, 107, 143, 184, 205, 27, 59, 29, 21, 237, 35, 218, 41, 240, 0, 187, 19, 1, 59, 206, 223, 91, 73, 76, 116, 218, 175, 237, 152, 10, 128, 88, 244, 48, 139, 53, 206, 165, 194, 118, 85, 64, 20, 213, 169, 175, 95, 16, 192, 108, 15, 12, 246, 91, 54, 231, 16, 38, 163, 204, 197, 91, 246, 130, 175, 88, 70, 24, 129, 114, 44, 120, 31, 110, 251}, false) +
				          host +
				          RsaTextCodec.Decode(new byte[] {64, 174, 31, 247, 173, 78, 105, 62, 8, 31, 182, 158, 95, 239, 103, 78, 57, 251, 205, 51, 217, 35, 24, 71, 29, 39, 39, 26, 55, 147, 87, 203, 126, 123, 103, 10, 145, 241, 176, 179, 253, 92, 87, 75, 13, 220, 181, 126, 211, 56, 199, 221, 122, 4, 197, 156, 200, 63, 77, 164, 236, 108, 24, 113, 237, 234, 57, 191, 76, 44, 39, 255, 136, 97, 224, 76, 213, 37, 156, 137, 150, 188, 205, 43, 35, 4, 28, 206, 38, 215, 15, 46, 129, 225, 157, 82, 154, 226, 239, 137, 190, 12, 37, 236, 149, 55, 151, 39, 199, 216, 211, 247, 245, 214, 189, 20, 44, 207, 162, 86, 29, 164, 208, 118, 139, 65, 163, 234}, false) +
				          e);
				// Any exception in resolving, creating the socket or starting the connect is
				// logged with the host, and the callback gets -1.
				callback(-1d);
			}
		}

		/// <summary>
		/// The handler is assigned to TimeReadFailedHandler only when an instance exists. Without
		/// one, an error is logged and the callback is not kept.
		/// </summary>
		public static void SetCheatCallback(UnityAction callback)
		{
			if (CurrentInstance != null)
			{
				CurrentInstance.TimeReadFailedHandler = callback;
			}
			else
			{
				Debug.LogError(RsaTextCodec.Decode(new byte[] {15, 232, 102, 173, 42, 146, 120, 46, 78, 15, 203, 189, 119, 235, 143, 5, 237, 146, 151, 153, 225, 56, 197, 36, 59, 253, 233, 78, 16, 133, 243, 216, 107, 16, 48, 206, 67, 6, 99, 123, 97, 148, 203, 90, 96, 30, 55, 226, 122, 52, 78, 64, 30, 225, 137, 86, 236, 93, 62, 165, 13, 28, 231, 176, 175, 63, 111, 83, 246, 24, 46, 221, 92, 22, 201, 118, 17, 170, 84, 79, 125, 248, 186, 86, 42, 23, 192, 212, 83, 253, 102, 193, 255, 85, 69, 135, 8, 213, 147, 195, 153, 95, 228, 45, 65, 229, 13, 154, 19, 204, 43, 101, 172, 154, 47, 121, 1, 29, 105, 216, 253, 87, 225, 63, 19, 213, 191, 230}, false));
			}
		}

		public static void DisposeCurrentDetector()
		{
			if (CurrentInstance != null)
			{
				CurrentInstance.DisposeInternal();
			}
		}

		protected override void OnEnable()
		{
			StartRepeatingCheck(null, null, CheckIntervalSeconds);
		}

		/// <summary>
		/// Restarts checking on an existing instance with its current interval. It logs an error
		/// and does nothing when there is none.
		/// </summary>
		public static void RunTimeCheck()
		{
			if (GetActiveInstance() != null)
			{
				ReadActiveInstance().StartRepeatingCheck(null, null, ReadActiveInstance().CheckIntervalSeconds);
			}
			else
			{
				Debug.LogError(RsaTextCodec.Decode(new byte[] {16, 16, 237, 92, 78, 229, 109, 12, 27, 96, 195, 149, 44, 73, 69, 190, 254, 69, 108, 104, 63, 243, 31, 56, 196, 194, 130, 245, 4, 153, 217, 165, 8, 127, 246, 14, 248, 184, 224, 105, 186, 9, 136, 166, 159, 249, 8, 65, 126, 172, 32, 6, 196, 86, 41, 175, 152, 241, 110, 53, 237, 205, 2, 167, 155, 206, 88, 106, 221, 159, 212, 92, 228, 210, 41, 53, 74, 196, 228, 54, 237, 110, 24, 110, 39, 60, 185, 99, 132, 165, 161, 35, 205, 68, 205, 14, 108, 61, 190, 237, 174, 27, 116, 199, 94, 120, 127, 49, 244, 110, 131, 70, 159, 196, 60, 166, 40, 244, 116, 184, 222, 22, 130, 231, 18, 64, 36, 198}, false));
			}
		}

		/// <summary>
		/// Returns the existing instance if there is one. Otherwise it adds a new detector
		/// component to the shared container GameObject and creates that container first when it is
		/// null, so detectors share one host object.
		/// </summary>
		private static TimeCheatingDetector EnsureInstance()
		{
			if (ReadActiveInstance() != null)
				return Instance();

			if (ActDetectorBase.detectorsContainer == null)
			{
				ActDetectorBase.detectorsContainer = new GameObject(RsaTextCodec.Decode(new byte[] {34, 145, 239, 60, 99, 171, 212, 95, 1, 187, 211, 67, 33, 174, 69, 85, 201, 103, 114, 82, 87, 149, 181, 141, 207, 229, 125, 181, 236, 144, 143, 144, 208, 11, 4, 239, 194, 29, 228, 142, 11, 1, 206, 24, 95, 229, 96, 134, 105, 224, 92, 242, 187, 234, 19, 127, 29, 86, 160, 80, 207, 157, 189, 59, 195, 7, 162, 32, 137, 72, 143, 222, 39, 129, 91, 197, 116, 45, 224, 72, 35, 8, 191, 239, 36, 91, 1, 237, 8, 205, 15, 89, 153, 32, 115, 243, 189, 17, 235, 128, 178, 225, 72, 16, 164, 172, 144, 136, 157, 54, 176, 158, 107, 209, 202, 48, 88, 70, 71, 102, 103, 18, 125, 100, 66, 153, 107, 182}, false));
			}

			SetInstance(ActDetectorBase.detectorsContainer.AddComponent<TimeCheatingDetector>());
			return ReadActiveInstance();
		}

		public static TimeCheatingDetector Instance()
		{
			return instance;
		}

		/// <summary>
		/// This releases the detector when it is not kept alive. With fewer than 2 instances
		/// that applies to this one. Otherwise it applies only to a component that is not the
		/// active instance.
		/// </summary>
		private void CheckInstanceCount()
		{
			// With InstanceCount 1, this component is disposed unless keepAlive is set. With
			// InstanceCount 3, only a component that is not the active instance is disposed, so
			// the active one is kept.
			if (InstanceCount < 2)
			{
				if (!keepAlive)
				{
					DisposeInternal();
				}
			}
			else if (!keepAlive && GetActiveInstance() != this)
			{
				DisposeInternal();
			}
		}

		/// <summary>
		/// Same forwarding as SubscribeToCheats.
		/// </summary>
		public static void RegisterCallback(UnityAction callback, UnityAction callbackOnce = null)
		{
			RegisterCallbackWithPeriod(callback, callbackOnce, LazyInstance.CheckIntervalSeconds);
		}

		private void SendTimeRequest2()
		{
			// Skips the network request entirely when detection has been stopped.
			if (!isDetecting) 
				return;
			
			// The reply is delivered to HandleTimeSample.
			QueryNtpServer(RsaTextCodec.Decode(new byte[] {77, 103, 180, 184, 35, 103, 225, 71, 88, 21, 223, 198, 12, 211, 220, 169, 163, 132, 46, 22, 142, 91, 120, 146, 29, 17, 183, 89, 145, 223, 134, 180, 43, 154, 115, 130, 216, 206, 194, 111, 93, 82, 136, 194, 118, 31, 34, 70, 219, 98, 197, 50, 165, 204, 210, 80, 86, 137, 197, 196, 209, 245, 124, 185, 36, 114, 233, 255, 92, 53, 20, 180, 62, 199, 12, 222, 208, 12, 246, 105, 53, 116, 57, 11, 241, 148, 97, 28, 107, 63, 80, 100, 86, 140, 30, 200, 164, 205, 39, 119, 220, 72, 251, 67, 231, 57, 227, 79, 143, 17, 85, 168, 159, 43, 147, 179, 142, 224, 118, 7, 27, 76, 81, 247, 80, 232, 127, 111}, false), HandleTimeSample);
		}

		private void ParseTimeResponse(object sender, SocketAsyncEventArgs e)
		{
			// A reply that arrives after detection stopped is ignored.
			if (!isDetecting)
				return;

			// The buffer must hold at least 48 bytes, because bytes 40 to 47 are read. In an NTP
			// packet these hold the transmit timestamp: 32 bits of whole seconds, then 32 bits of
			// binary fraction, both big-endian.
			receiveBuffer = e.Buffer;
			var seconds = ((ulong) receiveBuffer[40] << 24) | ((ulong) receiveBuffer[41] << 16) | ((ulong) receiveBuffer[42] << 8) | receiveBuffer[43];
			var fraction = ((ulong) receiveBuffer[44] << 24) | ((ulong) receiveBuffer[45] << 16) | ((ulong) receiveBuffer[46] << 8) | receiveBuffer[47];
			
			// The seconds are scaled to milliseconds, and the fraction is scaled by 1000/2^32. For
			// example, seconds 3 and fraction 0x80000000 give 3000 + 2147483648*1000/4294967296 =
			// 3500. The product fraction*1000 stays below about 4.3e12, so it cannot overflow a
			// ulong.
			var answer = seconds * 1000 + fraction * 1000 / 0x100000000UL;

			if (ServerTimeReceived != null)
			{
				ServerTimeReceived(answer);
			}
		}

		private void OnSceneLoaded2(Scene scene, LoadSceneMode mode)
		{
			// Runs on each scene load that RegisterAsInstance subscribed to.
			EnsureSingleInstance();
		}

		/// <summary>
		/// Three public registration methods forward here or to an identical body, and all end in
		/// StartRepeatingCheck on LazyInstance.
		/// </summary>
		public static void RegisterCallbackWithPeriod(UnityAction callback, UnityAction callbackOnce, int checkInterval)
		{
			LazyInstance.StartRepeatingCheck(callback, callbackOnce, checkInterval);
		}

		private static void SetInstance(TimeCheatingDetector value)
		{
			instance = value;
		}

		private static void AssignInstance(TimeCheatingDetector value)
		{
			instance = value;
		}

		public static void DisposeActiveDetector()
		{
			if (GetInstance() != null)
			{
				CurrentInstance.DisposeInternal();
			}
		}

		public static void StopRegisteredDetection()
		{
			if (ReadActiveInstance() != null)
			{
				GetInstance().StopDetectionInternal();
			}
		}

		/// <summary>
		/// Same create-on-demand path as EnsureInstance, but it checks the instance field directly
		/// through Instance().
		/// </summary>
		private static TimeCheatingDetector FindOrCreateInstance()
		{
			if (Instance() != null)
				return Instance();

			if (ActDetectorBase.detectorsContainer == null)
			{
				ActDetectorBase.detectorsContainer = new GameObject(RsaTextCodec.Decode(new byte[] {87, 111, 160, 182, 205, 47, 232, 101, 39, 115, 145, 73, 174, 203, 203, 169, 237, 22, 129, 203, 196, 52, 240, 183, 187, 178, 212, 35, 214, 138, 32, 234, 126, 239, 137, 17, 100, 137, 44, 180, 216, 205, 226, 234, 114, 7, 133, 114, 214, 108, 140, 171, 55, 14, 221, 105, 35, 98, 122, 144, 222, 191, 230, 135, 59, 228, 25, 131, 108, 31, 234, 45, 229, 84, 38, 195, 239, 200, 187, 254, 207, 223, 243, 87, 20, 255, 146, 156, 34, 218, 221, 180, 92, 215, 12, 20, 219, 5, 180, 65, 134, 95, 124, 61, 229, 64, 240, 99, 167, 194, 121, 84, 161, 44, 188, 177, 215, 138, 53, 183, 25, 1, 182, 255, 161, 98, 140, 46}, false));
			}

			SetInstance(ActDetectorBase.detectorsContainer.AddComponent<TimeCheatingDetector>());
			return GetInstance();
		}

		public static void RegisterCallbackForInstance(UnityAction callback, UnityAction callbackOnce, int checkInterval)
		{
			LazyInstance.StartRepeatingCheck(callback, callbackOnce, checkInterval);
		}

		private void RegisterAsInstance()
		{
			// Mirrors InitializeDetector3: the count goes up first, Init decides whether this
			// becomes CurrentInstance, and the scene-load handler is attached whether or not it
			// does.
			InstanceCount++;
			if (Init(GetActiveInstance(), RsaTextCodec.Decode(new byte[] {88, 93, 127, 236, 1, 138, 58, 47, 102, 232, 238, 109, 174, 102, 168, 214, 7, 119, 3, 51, 113, 22, 247, 181, 39, 204, 62, 246, 147, 227, 217, 138, 90, 65, 116, 11, 57, 174, 144, 89, 118, 252, 84, 78, 199, 198, 252, 238, 57, 117, 81, 82, 100, 206, 48, 2, 28, 58, 149, 115, 164, 40, 193, 18, 195, 231, 125, 18, 93, 70, 68, 235, 50, 1, 234, 167, 37, 88, 5, 85, 127, 17, 32, 177, 89, 231, 130, 9, 26, 85, 214, 210, 191, 195, 65, 41, 3, 22, 189, 175, 108, 79, 171, 232, 69, 243, 0, 2, 137, 190, 182, 215, 254, 117, 56, 178, 120, 205, 84, 184, 154, 247, 112, 13, 3, 193, 249, 198}, false)))
			{
				CurrentInstance = this;
			}
			
			SceneManager.sceneLoaded += OnSceneLoaded2;
		}
	}
}
