namespace MbusLib
{
    /// <summary>
    /// M-Bus device type (medium) of the user data header
    /// </summary>
    public enum MbusDevices : byte
    {
        Water = 0x07
    }
}
