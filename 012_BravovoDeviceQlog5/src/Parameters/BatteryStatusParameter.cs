/*
 * Read-only parameter 0x2 that turns its one reply byte into a battery status. Writing it throws
 * NotSupportedException.
 */
using System;
using System.IO;
using Bravovo.Device.Qlog5.Parameters.Enums;
using Bravovo.Protocol.Kerner;

namespace Bravovo.Device.Qlog5.Parameters
{
    public class BatteryStatusParameter : KernerParameter
    {
        public override bool ReadCore(Stream stream_)
        {
            var status = stream_.ReadByte();
            // Only a zero byte means fully charged. Every other value, such as 0x01 or 0xFF, is
            // reported as charging mode.
            Status = (status == 0) ? Qlog5BatteryStatus.FullyCharged : Qlog5BatteryStatus.ChargingMode;

            return true;
        }

        public override void WriteCore(Stream stream_)
        {
            throw new NotSupportedException();
        }

        protected override int MinimumDataLength
        {
            get { return 1; }
        }

        public override byte Id
        {
            get { return 0x2; }
        }

        public Qlog5BatteryStatus Status { get; private set; }
    }
}
