/*
 * Pairs the wireless M-Bus modes a data collector supports with its identification text. Both are
 * set only through the constructor.
 */
namespace ACT46Lib.Connection
{
    public class DataCollectorConfiguration
    {
        public DataCollectorConfiguration(WirelessMBusModes[] availableMBusModes_, string dataCollectorIdentification_)
        {
            AvailableMBusModes = availableMBusModes_;
            DataCollectorIdentification = dataCollectorIdentification_;
        }

        public WirelessMBusModes[] AvailableMBusModes { get; private set; }

        public string DataCollectorIdentification { get; private set; }
    }
}
