/*
 * Stand-in for Franson BlueTools, the commercial Windows Bluetooth stack, which cannot be had here.
 * It holds only the members ACT46 calls. The licence check stays in force: the program carries only
 * a placeholder key, so every key is refused, and each operation that needs a licence (anything that
 * talks to the radio) throws BlueToolsException with ErrorCode.FbInvalidLicense, as the stack does
 * for an invalid key. Addresses are parsed and compared for real; a connected service is a stream
 * over a connected socket.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Act46.Tests")]

namespace Franson.BlueTools
{
    public enum ErrorCode
    {
        FbInvalidLicense,
        FbStackException,
        FbNotDiscovered,
        FbLookupPending,
        FbLookupTimedOut,
        FbConnectionFailed,
        FbConnectionRejected,
        FbNotAuthorized,
        FbAlreadyOpened,
        FbNotOpened,
        FbPeerTimeout,
        FbAlreadyAcquired,
        FbLineError,
        FbServiceNotAdvertised,
        FbDeviceError,
        FbAddressFormatException,
        FbSdpRecordLocked,
        FbInvalidSdpType
    }

    public enum StackID
    {
        Microsoft,
        Widcomm
    }

    public class BlueToolsException : Exception
    {
        internal BlueToolsException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; private set; }
    }

    public class License
    {
        /// <summary>No key is valid for this stand-in: every key is refused.</summary>
        public string LicenseKey
        {
            set { throw NotLicensed(); }
        }

        internal static BlueToolsException NotLicensed()
        {
            return new BlueToolsException(ErrorCode.FbInvalidLicense, "BlueTools: no valid licence.");
        }
    }

    public delegate void BlueToolsEventHandler(object sender, BlueToolsEventArgs eventArgs);

    public class BlueToolsEventArgs : EventArgs
    {
    }

    public class DiscoveryEventArgs : BlueToolsEventArgs
    {
        public object Discovery { get; }
    }

    public class Manager : IDisposable
    {
        private static Manager manager;

        private Manager()
        {
        }

        public static Manager GetManager()
        {
            if (manager == null)
                manager = new Manager();
            return manager;
        }

        /// <summary>The Windows stack this stand-in takes the place of.</summary>
        public static StackID StackID
        {
            get { return StackID.Microsoft; }
        }

        /// <summary>One network per local radio.</summary>
        public Network[] Networks { get; } = new[] { new Network() };

        public void Dispose()
        {
            manager = null;
        }
    }

    /// <summary>The local radio. Everything that talks to it needs a licence.</summary>
    public class Network
    {
        internal Network()
        {
        }

        public event BlueToolsEventHandler DeviceDiscoveryStarted;
        public event BlueToolsEventHandler DeviceDiscovered;
        public event BlueToolsEventHandler DeviceDiscoveryCompleted;
        public event BlueToolsEventHandler DeviceLost;

        public bool IsHardwareAvailable
        {
            get { throw License.NotLicensed(); }
        }

        public bool DiscoverAll { get; set; }

        public RemoteDevice[] Devices
        {
            get { throw License.NotLicensed(); }
        }

        public void DiscoverDevicesAsync()
        {
            throw License.NotLicensed();
        }

        public void CancelDeviceDiscovery()
        {
            throw License.NotLicensed();
        }

        public RemoteDevice ConnectDevice(Address address, string name)
        {
            throw License.NotLicensed();
        }
    }

    public class Device
    {
        public string Name { get; }

        public Address Address { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class RemoteDevice : Device
    {
        public int SignalStrength { get; }

        public RemoteService ConnectService(int serviceChannelNumber, string name)
        {
            throw License.NotLicensed();
        }
    }

    public class RemoteService
    {
        internal RemoteService(ServiceStream stream)
        {
            Stream = stream;
        }

        public ServiceStream Stream { get; private set; }
    }

    /// <summary>The data stream of a connected service; Length is the number of bytes waiting.</summary>
    public class ServiceStream : Stream
    {
        private readonly Socket socket;
        private readonly NetworkStream stream;

        internal ServiceStream(Socket socket)
        {
            this.socket = socket;
            stream = new NetworkStream(socket, true);
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return socket.Available; } }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            stream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A Bluetooth address, written "(AA:BB:CC:DD:EE:FF)", with an optional service channel.</summary>
    public class Address
    {
        private readonly ulong value;

        public Address(string address)
        {
            string hex = (address ?? string.Empty).Trim().Trim('(', ')').Replace(":", string.Empty);
            if (hex.Length != 12 || !ulong.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out value))
                throw new BlueToolsException(ErrorCode.FbAddressFormatException, "BlueTools: invalid address " + address);
        }

        public Address(Address address, int serviceChannelNumber)
        {
            value = address.value;
            ServiceChannelNumber = serviceChannelNumber;
        }

        public int ServiceChannelNumber { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as Address;
            return other != null && other.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            string hex = value.ToString("X12");
            var text = new System.Text.StringBuilder("(");
            for (int i = 0; i < 12; i += 2)
            {
                if (i > 0)
                    text.Append(':');
                text.Append(hex, i, 2);
            }
            return text.Append(')').ToString();
        }
    }
}
