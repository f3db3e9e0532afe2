using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Events;

namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>
	/// Settings, state and the NTP exchange of the time cheating detector.
	/// </summary>
	public partial class TimeCheatingDetector : ActDetectorBase
	{
		/// <summary>
		/// Size of an NTP packet, request and reply.
		/// </summary>
		private const int BufferLength = 48;

		private static TimeCheatingDetector instance;
		private static int InstanceCount;

		/// <summary>
		/// Base of the repeat period of the online time check.
		/// </summary>
		public int CheckIntervalSeconds = 1;

		/// <summary>
		/// Allowed difference between the online time and the device time, in minutes.
		/// </summary>
		public int MaxAllowedDriftMinutes = 60;

		/// <summary>
		/// UDP port of the NTP server.
		/// </summary>
		public int NtpServerPort = 123;

		/// <summary>
		/// Called when the online time could not be read.
		/// </summary>
		private UnityAction TimeReadFailedHandler;

		/// <summary>
		/// The NTP epoch: server times count milliseconds from it.
		/// </summary>
		private readonly DateTime startTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private Socket udpSocket;
		private SocketAsyncEventArgs connectArgs;
		private SocketAsyncEventArgs sendArgs;
		private SocketAsyncEventArgs receiveArgs;
		private byte[] receiveBuffer = new byte[BufferLength];
		private IPEndPoint remoteEndPoint;
		private string lastHost;
		private byte[] lastAddressBytes;
		private Action<double> ServerTimeReceived;

		/// <summary>
		/// Sends the NTP request once connected; OnReceiveCompleted then reads the reply.
		/// </summary>
		private void OnConnectCompleted(object sender, SocketAsyncEventArgs e)
		{
			if (e.SocketError != SocketError.Success)
			{
				if (ServerTimeReceived != null)
					ServerTimeReceived(-1);
				return;
			}

			if (sendArgs == null)
			{
				sendArgs = new SocketAsyncEventArgs();
				sendArgs.Completed += OnReceiveCompleted;
			}

			var request = new byte[BufferLength];
			// Leap indicator 0, version 3, mode 3 (client).
			request[0] = 0x1B;
			sendArgs.SetBuffer(request, 0, BufferLength);
			if (!udpSocket.SendAsync(sendArgs))
				OnReceiveCompleted(udpSocket, sendArgs);
		}

		/// <summary>
		/// A failed receive gives listeners -1, as a failed connect does; a reply goes to ParseTimeResponse.
		/// </summary>
		private void OnReceiveFromCompleted(object sender, SocketAsyncEventArgs e)
		{
			if (e.SocketError != SocketError.Success)
			{
				if (ServerTimeReceived != null)
					ServerTimeReceived(-1);
				return;
			}

			ParseTimeResponse(sender, e);
		}
	}
}
