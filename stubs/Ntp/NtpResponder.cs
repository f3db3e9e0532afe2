// Stand-in for an NTP time server: a small UDP responder on 127.0.0.1 that answers each 48-byte request
// with this machine's clock plus an offset (the cheat: a device clock that is off by that much).
// Started by a test or by the host's `ntp` command; port 0 takes a free port.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ntp
{
    public sealed class NtpResponder : IDisposable
    {
        static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        readonly UdpClient udp;
        readonly TimeSpan offset;

        public int Port { get; }

        public NtpResponder(TimeSpan offset, int port = 0)
        {
            this.offset = offset;
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var request = udp.Receive(ref from);
                    if (request.Length < 48) continue;
                    var reply = new byte[48];
                    reply[0] = 0x1C; // version 3, mode 4 (server)
                    var since = DateTime.UtcNow + offset - Epoch;
                    ulong seconds = (ulong)since.Ticks / TimeSpan.TicksPerSecond;
                    ulong fraction = ((ulong)since.Ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond;
                    for (int i = 0; i < 4; i++)
                    {
                        reply[40 + i] = (byte)(seconds >> (24 - 8 * i));
                        reply[44 + i] = (byte)(fraction >> (24 - 8 * i));
                    }
                    udp.Send(reply, reply.Length, from);
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        public void Dispose() => udp.Dispose();

    }
}
