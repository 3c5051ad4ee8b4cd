using System;
using System.Net;
using System.Net.Sockets;

namespace Act46.Tests.Qlog5
{
    // Two connected streams over TCP on the loopback interface: the host's end and the device's end of the line.
    internal sealed class LoopbackPair : IDisposable
    {
        private readonly TcpClient _host = new TcpClient();
        private readonly TcpClient _device;

        public LoopbackPair()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _host.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            _device = listener.AcceptTcpClient();
            listener.Stop();
            _host.NoDelay = _device.NoDelay = true;
            Host = _host.GetStream();
            Device = _device.GetStream();
        }

        public NetworkStream Host { get; private set; }

        public NetworkStream Device { get; private set; }

        public void Dispose()
        {
            _host.Close();
            _device.Close();
        }
    }
}
