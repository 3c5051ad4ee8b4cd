namespace Bravovo.Device.Qlog5.Parameters.Enums
{
    public enum Qlog5BatteryStatus
    {
        Invalid = 0,
        OK = 1,
        Warning = 2
    }
}
