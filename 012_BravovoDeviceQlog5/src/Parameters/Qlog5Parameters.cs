/*
 * These types build the one-byte parameter requests sent to a Qlog5 device and decode the
 * parameters it returns. Qlog5Parameters creates one request object per parameter id when it is
 * constructed and hands the same object out through a read-only property on every call. It also
 * owns a KernerParameterTranscoder, which receives factories for the parameter types rather than
 * ready-made instances. Qlog5ParameterIds links both sides: a request and the parameter class that
 * decodes its reply use the same id. TimeParameter and VersionParameter decode big-endian bytes
 * from a stream and throw if asked to write.
 */
using System;
using Bravovo.Protocol.Kerner;

namespace Bravovo.Device.Qlog5.Parameters
{
    public class Qlog5Parameters
    {
        /// <summary>
        /// Each request carries only a parameter id taken from Qlog5ParameterIds.
        /// </summary>
        private readonly SingleByteParameterRequest _getTime = new SingleByteParameterRequest(Qlog5ParameterIds.CurrentTime);
        private readonly SingleByteParameterRequest _getBatteryStatus = new SingleByteParameterRequest(Qlog5ParameterIds.BatteryStatus);
        private readonly SingleByteParameterRequest _getVersion = new SingleByteParameterRequest(Qlog5ParameterIds.Version);
        private readonly SingleByteParameterRequest _getWirelessMBusMode = new SingleByteParameterRequest(Qlog5ParameterIds.WirelessMBusMode);
        private readonly SingleByteParameterRequest _getTimestampAppend = new SingleByteParameterRequest(Qlog5ParameterIds.ApppendTimestampEnabled);
        private readonly SingleByteParameterRequest _getOutputPower = new SingleByteParameterRequest(Qlog5ParameterIds.OutputPower);
        private readonly SingleByteParameterRequest _getAuth = new SingleByteParameterRequest(Qlog5ParameterIds.Authentication);
        private readonly SingleByteParameterRequest _getBatteryChargeLevel = new SingleByteParameterRequest(Qlog5ParameterIds.BatteryChargeLevel);
        private readonly SingleByteParameterRequest _getBatteryChargeLevelInPercent = new SingleByteParameterRequest(Qlog5ParameterIds.BatteryChargeLevelInPercent);

        /// <summary>
        /// Six factories are registered, one per decodable type; no factory is given for timestamp
        /// append, output power or authentication.
        /// </summary>
        private readonly KernerParameterTranscoder _parameterTranscoder = new KernerParameterTranscoder(
            () => new BatteryStatusParameter(),
            () => new BatteryChargeLevelParameter(),
            () => new BatteryChargeLevelInPercentParameter(),
            () => new WirelessMBusModeParameter(),
            () => new VersionParameter(),
            () => new TimeParameter()
        );

        public KernerParameterTranscoder ParameterTranscoder
        {
            get { return _parameterTranscoder; }
        }

        public SingleByteParameterRequest GetTime
        {
            get { return _getTime; }
        }

        public SingleByteParameterRequest GetBatteryStatus
        {
            get { return _getBatteryStatus; }
        }

        public SingleByteParameterRequest GetVersion
        {
            get { return _getVersion; }
        }

        public SingleByteParameterRequest GetWirelessMBusMode
        {
            get { return _getWirelessMBusMode; }
        }

        public SingleByteParameterRequest GetTimestampAppend
        {
            get { return _getTimestampAppend; }
        }

        public SingleByteParameterRequest GetOutputPower
        {
            get { return _getOutputPower; }
        }

        public SingleByteParameterRequest GetAuth
        {
            get { return _getAuth; }
        }

        public SingleByteParameterRequest GetBatteryChargeLevel
        {
            get { return _getBatteryChargeLevel; }
        }

        public SingleByteParameterRequest GetBatteryChargeLevelInPercent
        {
            get { return _getBatteryChargeLevelInPercent; }
        }
    }

    /// <summary>
    /// A request id and the Id override of the class that decodes the reply must hold the same
    /// value, for example 0x01 for the current time.
    /// </summary>
    internal static class Qlog5ParameterIds
    {
        public const byte CurrentTime = 0x01;
        public const byte BatteryStatus = 0x02;
        public const byte Version = 0x03;

        public const byte WirelessMBusMode = 0x0A;
        public const byte ApppendTimestampEnabled = 0x0B;
        public const byte OutputPower = 0x0C;
        public const byte Authentication = 0x0D;
        public const byte BatteryChargeLevel = 0x0E;
        public const byte BatteryChargeLevelInPercent = 0x0F;

        public const byte Status = 0xFF;
    }

    /// <summary>
    /// Decodes the device clock as a UTC time plus a validity flag.
    /// </summary>
    public class TimeParameter : KernerParameter
    {
        public DateTime Time { get; set; }
        public bool IsValid { get; set; }

        public override bool ReadCore(System.IO.Stream stream_)
        {
            // The four bytes form a big-endian seconds count, because multiplication binds tighter
            // than the shift and the shift binds tighter than the OR. For example, bytes 00 00 01
            // 00 give 256. If the first byte is 0x80 or higher, the int is negative and the result
            // is a time before the epoch.
            var unixTime = stream_.ReadByte() << 8 * 3 | stream_.ReadByte() << 8 * 2 | stream_.ReadByte() << 8 * 1 | stream_.ReadByte() << 8 * 0;
            // This fifth byte is a flag: zero means the device time is valid, and any other value
            // marks it as invalid.
            var isInvalid = stream_.ReadByte();

            // The seconds count is added to the Unix epoch in UTC.
            Time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
            IsValid = isInvalid == 0;

            return true;
        }

        public override void WriteCore(System.IO.Stream stream_)
        {
            // Time can only be read from the device, so writing throws.
            throw new NotSupportedException();
        }

        protected override int MinimumDataLength
        {
            // This is four time bytes plus one flag byte.
            get { return 5; }
        }

        public override byte Id
        {
            get { return Qlog5ParameterIds.CurrentTime; }
        }
    }

    public class VersionParameter : KernerParameter
    {
        public string Version { get; private set; }

        public override bool ReadCore(System.IO.Stream stream_)
        {
            // Each byte is shown as two hex digits, so 0x01 and 0x0A give "01.0A".
            Version = string.Format("{0:X02}.{1:X02}", stream_.ReadByte(), stream_.ReadByte());
            return true;
        }

        public override void WriteCore(System.IO.Stream stream_)
        {
            throw new NotSupportedException();
        }

        protected override int MinimumDataLength
        {
            get { return 2; }
        }

        public override byte Id
        {
            get { return Qlog5ParameterIds.Version; }
        }
    }
}
