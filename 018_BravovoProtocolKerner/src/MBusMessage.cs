namespace Bravovo.Protocol.Kerner
{
    /// <summary>
    /// A wireless M-Bus frame received by the device.
    /// </summary>
    public class MBusMessage : KernerMessage
    {
        public byte Control { get; set; }

        public ushort ManufacturerId { get; set; }

        /// <summary>Identification number, 8 BCD digits.</summary>
        public uint Address { get; set; }

        public byte Version { get; set; }

        public byte DeviceType { get; set; }

        public byte ControlInformation { get; set; }

        /// <summary>Everything after the CI-field.</summary>
        public byte[] Payload { get; set; }

        /// <summary>RSSI in dBm.</summary>
        public sbyte ReceivedSignalStrength { get; set; }
    }
}
