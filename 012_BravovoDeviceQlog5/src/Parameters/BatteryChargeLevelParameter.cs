using System;
using System.IO;
using Bravovo.Protocol.Kerner;

namespace Bravovo.Device.Qlog5.Parameters
{
    public class BatteryChargeLevelParameter : KernerParameter
    {
        public override bool ReadCore(Stream stream_)
        {
            var totalValue = (stream_.ReadByte() << 8) | stream_.ReadByte();
            // Factor 2 equivalent to 2:1 voltage divider
            BatteryVoltage = (totalValue * 2 * 3.3F) / 1024F;  // 3.3 is mcu operatingvoltage ADC uses it for comparison, full voltage (3.3 V) at ADC = 1024

            return true;
        }

        public override void WriteCore(Stream stream_)
        {
            throw new NotSupportedException();
        }

        protected override int MinimumDataLength
        {
            get { return 2; }
        }

        public override byte Id
        {
            get { return 0xE; }
        }

        public float BatteryVoltage { get; private set; }
    }
}
