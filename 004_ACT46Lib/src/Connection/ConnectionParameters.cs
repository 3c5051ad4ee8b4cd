/*
 * Describes how to reach a data collector: the link type, the COM port or the Bluetooth name and
 * MAC, the wireless M-Bus mode, the target collector and timing values.
 */
using System;

namespace ACT46Lib.Connection
{
    public class ConnectionParameters
    {
        public override string ToString()
        {
            // Lists every property except HeartbeatInterval.
            return typeof (ConnectionParameters).Name + string.Format("(ConnectionType: {0}, ComPort: {1}, DeviceName: {2}, DeviceMacAddress: {3}, WirelessMBusMode: {4}, DataCollectorId: {5}, TimeslotSMode: {6}, TimeslotCMode: {7})", ConnectionType, ComPort, DeviceName, DeviceMacAddress, WirelessMBusMode, DataCollectorId, TimeslotSMode, TimeslotCMode);
        }

        public ConnectionTypes ConnectionType { get; set; }
        public string ComPort { get; set; }
        public string DeviceName { get; set; }
        public string DeviceMacAddress { get; set; }
        public WirelessMBusModes WirelessMBusMode { get; set; }
        public DataCollectorId DataCollectorId { get; set; }
        public TimeSpan TimeslotSMode { get; set; }
        public TimeSpan TimeslotCMode { get; set; }
        public TimeSpan HeartbeatInterval { get; set; }
    }
}
