/*
 * Read-only parameter 0xF whose reply is one byte, stored as the battery charge level in percent.
 * Writing it throws NotSupportedException.
 */
using System;
using System.IO;
using Bravovo.Protocol.Kerner;

namespace Bravovo.Device.Qlog5.Parameters
{
    public class BatteryChargeLevelInPercentParameter : KernerParameter
    {
        public override bool ReadCore(Stream stream_)
        {
            // The byte is stored as-is, with no scaling or range check.
            BatteryChargeLevelInPercent = stream_.ReadByte();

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
            get { return 0xF; }
        }

        public int BatteryChargeLevelInPercent { get; private set; }
    }
}
