// Stand-in for the Qlog5 mobile data collector (the device cannot be had here), used by the tests.
// It answers on a Stream as the device does: first the wired M-Bus identification (E5 to SND_NKE and
// to the application reset, an RSP_UD with CI 72 and its battery charge to REQ_UD2), then SLIP-framed
// Kerner messages (the layout of 018 KernerTranscoder): parameter values from its own state, a status
// for a mode set, and the meter telegrams of a file (one wireless M-Bus frame a line, hex, from the
// L-field on, no CRCs) pushed as M-Bus messages once a mode is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Bravovo.Protocol.Kerner;
using Bravovo.Protocol.Kerner.Slip;

namespace Qlog5Device
{
    public class DataCollector
    {
        // The device's identity
        private const long ModelVersion = (813L << 32) | (1L << 16) | 20;   // "0813.0001.0020"
        private static readonly byte[] FirmwareVersion = { 0x01, 0x05 };
        private const ushort Manufacturer = ((('B' - 64) << 10) | (('R' - 64) << 5) | ('V' - 64));
        private const byte Medium = 0x31;
        private const byte PrimaryAddress = 0x00;
        private const sbyte ReceivedSignalStrength = -60;
        private const string BatteryUnit = "% BATT";
        private static readonly TimeSpan TelegramInterval = TimeSpan.FromMilliseconds(200);

        private const byte ModeS = 0x02, ModeC = 0x04;
        private const byte IdTime = 0x01, IdBatteryStatus = 0x02, IdVersion = 0x03, IdMode = 0x0A, IdBatteryAdc = 0x0E, IdBatteryPercent = 0x0F;

        private readonly Stream _stream;
        private readonly int _serialNumber;
        private readonly string[] _telegrams;
        private readonly SlipTranscoder _slip;
        private readonly KernerTranscoder _kerner = new KernerTranscoder(new KernerParameterTranscoder(() => new DeviceParameter(IdMode, null)));
        private byte _accessNumber;
        private Thread _pusher;

        public DataCollector(Stream stream_, int serialNumber_, string telegramFile_)
        {
            _stream = stream_;
            _serialNumber = serialNumber_;
            _telegrams = telegramFile_ != null ? File.ReadAllLines(telegramFile_) : new string[0];
            _slip = new SlipTranscoder(stream_);
            Mode = ModeS;
            BatteryVoltage = 3.9f;
        }

        public byte Mode { get; private set; }

        public float BatteryVoltage { get; set; }

        // 3.3 V empty, 4.2 V full
        private byte BatteryPercent
        {
            get { return (byte)Math.Max(0, Math.Min(100, Math.Round((BatteryVoltage - 3.3) / 0.9 * 100))); }
        }

        /// <summary>
        /// Serves the stream on a thread of its own until it ends.
        /// </summary>
        public void Start()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        private void Run()
        {
            try
            {
                if (IdentifyOverMBus())
                    ServeKerner();
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is ObjectDisposedException || ex is EndOfStreamException))
                    throw;
            }
        }

        // Wired M-Bus until the RSP_UD is sent; bytes outside frames (C0 and noise) are skipped.
        private bool IdentifyOverMBus()
        {
            while (true)
            {
                var start = ReadByte();
                if (start == 0x10)
                {
                    var frame = ReadBytes(4);   // C A CS 16
                    if (frame[3] != 0x16 || frame[2] != (byte)(frame[0] + frame[1]))
                        continue;
                    var control = frame[0] & 0x4F;
                    if (control == 0x40)        // SND_NKE
                    {
                        WriteRaw(0xE5);
                    }
                    else if (control == 0x4B)   // REQ_UD2
                    {
                        var answer = CreateRspUd();
                        _stream.Write(answer, 0, answer.Length);
                        _stream.Flush();
                        return true;
                    }
                }
                else if (start == 0x68)
                {
                    var head = ReadBytes(3);    // L L 68
                    if (head[0] != head[1] || head[2] != 0x68 || head[0] < 3)
                        continue;
                    var frame = ReadBytes(head[0] + 2);     // C A CI data CS 16
                    if (frame[frame.Length - 1] != 0x16 || frame[frame.Length - 2] != CheckSum(frame, 0, head[0]))
                        continue;
                    if ((frame[0] & 0x4F) == 0x43 && frame[2] == 0x50)     // SND_UD, application reset
                        WriteRaw(0xE5);
                }
            }
        }

        private byte[] CreateRspUd()
        {
            var data = new List<byte> { 0x08, PrimaryAddress, 0x72 };
            data.AddRange(BitConverter.GetBytes(ToBcd(_serialNumber)));
            data.AddRange(BitConverter.GetBytes(Manufacturer));
            data.AddRange(new byte[] { FirmwareVersion[0], Medium, _accessNumber++, 0x00, 0x00, 0x00 });
            // Model/version, 48 bit integer (VIF FD 0C)
            data.AddRange(new byte[] { 0x06, 0xFD, 0x0C });
            data.AddRange(BitConverter.GetBytes(ModelVersion).Take(6));
            // Battery charge, 8 bit integer with the unit as plain text (VIF 7C "% BATT"), characters last to first
            data.AddRange(new byte[] { 0x01, 0x7C, (byte)BatteryUnit.Length });
            data.AddRange(BatteryUnit.Reverse().Select(c_ => (byte)c_));
            data.Add(BatteryPercent);
            // Software version as text (VIF FD 0B), characters last to first
            var software = string.Format("{0:X02}.{1:X02}", FirmwareVersion[0], FirmwareVersion[1]);
            data.AddRange(new byte[] { 0x0D, 0xFD, 0x0B, (byte)software.Length });
            data.AddRange(software.Reverse().Select(c_ => (byte)c_));

            var frame = new List<byte> { 0x68, (byte)data.Count, (byte)data.Count, 0x68 };
            frame.AddRange(data);
            frame.Add(CheckSum(data.ToArray(), 0, data.Count));
            frame.Add(0x16);
            return frame.ToArray();
        }

        private void ServeKerner()
        {
            while (true)
            {
                _slip.ReadNextFrame(CancellationToken.None, true);
                var message = _kerner.Read(_slip.Frame);

                var request = message as SingleByteParameterRequest;
                var set = message as DeviceParameter;
                if (request != null)
                {
                    var value = GetParameter(request.ParameterId);
                    Send(value != null ? (KernerMessage)new DeviceParameter(request.ParameterId, value) : new StatusMessage { NetworkId = 0, Status = false });
                }
                else if (set != null)
                {
                    var mode = set.Data[0];
                    var supported = mode == ModeS || mode == ModeC;
                    if (supported)
                        Mode = mode;
                    Send(new StatusMessage { NetworkId = 0, Status = supported });
                    if (supported && _pusher == null)
                    {
                        _pusher = new Thread(PushTelegrams) { IsBackground = true };
                        _pusher.Start();
                    }
                }
            }
        }

        private byte[] GetParameter(byte id_)
        {
            switch (id_)
            {
                case IdTime:
                    var unixTime = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                    return new[] { (byte)(unixTime >> 24), (byte)(unixTime >> 16), (byte)(unixTime >> 8), (byte)unixTime, (byte)0 };
                case IdBatteryStatus:
                    return new byte[] { 0 };    // not on the charger
                case IdVersion:
                    return FirmwareVersion;
                case IdMode:
                    return new[] { Mode };
                case IdBatteryAdc:
                    // ADC of the half battery voltage, 1024 = 3.3 V
                    var adc = (int)Math.Round(BatteryVoltage / 2 / 3.3 * 1024);
                    return new[] { (byte)(adc >> 8), (byte)adc };
                case IdBatteryPercent:
                    return new[] { BatteryPercent };
                default:
                    return null;
            }
        }

        private void PushTelegrams()
        {
            try
            {
                foreach (var line in _telegrams.Where(line_ => line_.Trim().Length > 0))
                {
                    Thread.Sleep(TelegramInterval);

                    var hex = line.Replace(" ", "").Trim();
                    var frame = Enumerable.Range(0, hex.Length / 2).Select(i_ => Convert.ToByte(hex.Substring(i_ * 2, 2), 16)).ToArray();
                    // L C M M A A A A V T CI payload
                    Send(new MBusMessage
                    {
                        ReceivedSignalStrength = ReceivedSignalStrength,
                        Control = frame[1],
                        ManufacturerId = BitConverter.ToUInt16(frame, 2),
                        Address = BitConverter.ToUInt32(frame, 4),
                        Version = frame[8],
                        DeviceType = frame[9],
                        ControlInformation = frame[10],
                        Payload = frame.Skip(11).Take(frame[0] - 10).ToArray()
                    });
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Send(KernerMessage message_)
        {
            var buffer = new MemoryStream();
            _kerner.Write(buffer, message_);
            buffer.Position = 0;
            lock (_slip)
            {
                _slip.Write(buffer);
            }
        }

        private void WriteRaw(byte value_)
        {
            _stream.WriteByte(value_);
            _stream.Flush();
        }

        private byte ReadByte()
        {
            var value = _stream.ReadByte();
            if (value == -1)
                throw new EndOfStreamException();
            return (byte)value;
        }

        private byte[] ReadBytes(int count_)
        {
            var bytes = new byte[count_];
            for (var i = 0; i < count_; i++)
                bytes[i] = ReadByte();
            return bytes;
        }

        private static byte CheckSum(byte[] data_, int offset_, int count_)
        {
            var sum = 0;
            for (var i = offset_; i < offset_ + count_; i++)
                sum += data_[i];
            return (byte)sum;
        }

        private static uint ToBcd(int value_)
        {
            uint bcd = 0;
            for (var shift = 0; shift < 32; shift += 4, value_ /= 10)
                bcd |= (uint)(value_ % 10) << shift;
            return bcd;
        }

        // A parameter as raw data: the values the device sends, and the mode set it receives
        private class DeviceParameter : KernerParameter
        {
            private readonly byte _id;

            public DeviceParameter(byte id_, byte[] data_)
            {
                _id = id_;
                Data = data_;
            }

            public byte[] Data { get; private set; }

            public override bool ReadCore(Stream stream_)
            {
                Data = new byte[stream_.Length - stream_.Position];
                stream_.Read(Data, 0, Data.Length);
                return true;
            }

            public override void WriteCore(Stream stream_)
            {
                stream_.Write(Data, 0, Data.Length);
            }

            protected override int MinimumDataLength
            {
                get { return 1; }
            }

            public override byte Id
            {
                get { return _id; }
            }
        }
    }
}
