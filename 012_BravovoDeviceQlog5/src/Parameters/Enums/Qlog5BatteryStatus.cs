/*
 * Battery states reported by the device, with zero reserved as Invalid.
 */
namespace Bravovo.Device.Qlog5.Parameters.Enums
{
    public enum Qlog5BatteryStatus
    {
        Invalid = 0,
        FullyCharged = 1,
        ChargingMode = 2
    }
}
