/*
 * Converts the device's one-byte wireless M-Bus mode code to QWirelessMBusModes and back. Reading
 * maps any unknown byte to Invalid, logs a warning and returns false. Writing throws
 * InvalidEnumArgumentException for any mode outside the four mapped ones, so nothing is written
 * for those.
 */
using System.ComponentModel;
using Bravovo.Device.Qlog5.Parameters.Enums;
using Bravovo.Protocol.Kerner;
using ACT46Lib.Logging;

namespace Bravovo.Device.Qlog5.Parameters
{
    public class WirelessMBusModeParameter : KernerParameter
    {
        private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(WirelessMBusModeParameter));

        /// <summary>
        /// The device codes differ from the enum values; C mode is 0x04 on the wire but ModeC1 is
        /// 3, so a direct cast between them would give the wrong mode.
        /// </summary>
        private const byte ModeT = 0x01;
        private const byte ModeS = 0x02;
        private const byte ModeC = 0x04;
        private const byte ModeC1_T1 = 0x05;

        public QWirelessMBusModes Mode { get; set; }

        public override bool ReadCore(System.IO.Stream stream_)
        {
            // ReadByte returns -1 at the end of the stream, and that value falls through to the
            // default branch.
            var mode = stream_.ReadByte();
            switch (mode)
            {
                case ModeT:
                    Mode = QWirelessMBusModes.T1;
                    break;
                case ModeS:
                    Mode = QWirelessMBusModes.ModeS1;
                    break;
                case ModeC:
                    Mode = QWirelessMBusModes.ModeC1;
                    break;
                case ModeC1_T1:
                    Mode = QWirelessMBusModes.C1_T1;
                    break;
                default:
                    Mode = QWirelessMBusModes.Invalid;
                    Logger.Warning("ReadCore(): Got unknown WMBus mode ({0}) from device.", mode);
                    return false;
            }

            return true;
        }

        public override void WriteCore(System.IO.Stream stream_)
        {
            byte mode;

            switch (Mode)
            {
                case QWirelessMBusModes.T1:
                    mode = ModeT;
                    break;
                case QWirelessMBusModes.ModeS1:
                    mode = ModeS;
                    break;
                case QWirelessMBusModes.ModeC1:
                    mode = ModeC;
                    break;
                case QWirelessMBusModes.C1_T1:
                    mode = ModeC1_T1;
                    break;
                default:
                    // The exception is thrown before anything is written to the stream.
                    throw new InvalidEnumArgumentException();
            }

            stream_.WriteByte(mode);
        }

        protected override int MinimumDataLength
        {
            get { return 1; }
        }

        public override byte Id
        {
            get { return Qlog5ParameterIds.WirelessMBusMode; }
        }

        public override string ToString()
        {
            return string.Format("{0}(Mode={1})", typeof(WirelessMBusModeParameter).Name, Mode);
        }
    }
}
