using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CommonTools;
using Communications.Bluetooth;
using Franson.BlueTools;
using Xunit;

namespace Act46.Tests.Communications
{
    public class BluetoothTests
    {
        // Bluetooth search as 004's BluetoothSearcher starts it: the stand-in stack refuses the
        // placeholder key, and the setup reports the licence error with its own text.
        [Fact]
        public void OpenEndsInTheLicenceError()
        {
            var setup = new BluetoothSetup();
            var errors = new List<ErrorEventArgs>();
            setup.OnError += (sender, arg) => errors.Add(arg);
            setup.OnDeviceDiscovered += (sender, arg) => { };

            Assert.False(setup.Open());
            setup.DiscoverDevicesAsync();

            var licence = errors.First();
            Assert.Equal((int)BluetoothSetup.Errors.WrongLicense, licence.IntData);
            Assert.Equal(ErrorCode.FbInvalidLicense, Assert.IsType<BlueToolsException>(licence.ExceptionReason).ErrorCode);
            Assert.Equal("Falsche Bluetooth Bibliothekslizenz", setup.ErrorCodeToString(licence.IntData));
            string title;
            setup.OnErrorHelper(licence, out title);
            Assert.Contains("Falsche Bluetooth Bibliothekslizenz", title);
            Assert.Equal((int)BluetoothSetup.Errors.DeviceDiscoveredPossibleOnOpenedNetwork, errors.Last().IntData);
        }

        // An M-Bus answer read from the service stream: the E5 acknowledge, or a frame in fragments
        // that BluetoothCommunication joins into one (a short frame, an RSP_UD long frame).
        [Theory]
        [InlineData("E5")]
        [InlineData("10|5BFE5916")]
        [InlineData("680F0F|680801|72785634122E280107550000004216")]
        public async Task ReadAsyncStartJoinsTheFrame(string fragments)
        {
            var parts = fragments.Split('|').Select(Convertor.HexStringToBytes).ToArray();
            byte[] frame = parts.SelectMany(p => p).ToArray();

            using (var device = new TcpClient())
            {
                var setup = new BluetoothSetup();
                var communication = Connect(setup, device);

                var sender = Task.Run(() =>
                {
                    foreach (var part in parts)
                    {
                        device.GetStream().Write(part, 0, part.Length);
                        Thread.Sleep(15);
                    }
                });
                communication.ReadAsyncStart();
                await sender;

                byte[] buffer;
                int length = communication.Read(out buffer);
                Assert.Equal(frame, buffer.Take(length).ToArray());
                communication.Stream.Close();
            }
        }

        // A failed write is reported through the setup's error path with its own text.
        [Fact]
        public void WriteErrorIsReportedAsBluetoothReadError()
        {
            using (var device = new TcpClient())
            {
                var setup = new BluetoothSetup();
                var errors = new List<ErrorEventArgs>();
                setup.OnError += (sender, arg) => errors.Add(arg);
                var communication = Connect(setup, device);
                communication.Stream.Close();

                Assert.ThrowsAny<System.Exception>(() => communication.Write(new byte[] { 0x10, 0x5B, 0xFE, 0x59, 0x16 }, 5));

                string title;
                setup.OnErrorHelper(Assert.Single(errors), out title);
                Assert.Contains("Bluetooth: Fehler bei der Datenübertragung", title);
            }
        }

        // Joins the setup to a service stream on a loopback socket, as OpenConnection does with the
        // service of the connected device (which the stand-in stack keeps behind its licence).
        private static BluetoothCommunication Connect(BluetoothSetup setup, TcpClient device)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            device.Connect((IPEndPoint)listener.LocalEndpoint);
            Socket socket = listener.AcceptSocket();
            listener.Stop();
            typeof(BluetoothSetup).GetField("remoteService", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(setup, new RemoteService(new ServiceStream(socket)));
            return new BluetoothCommunication(setup);
        }
    }
}
