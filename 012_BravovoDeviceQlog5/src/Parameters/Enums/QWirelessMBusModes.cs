/*
 * Radio modes that WirelessMBusModeParameter converts to and from device bytes.
 */
namespace Bravovo.Device.Qlog5.Parameters.Enums
{
    public enum QWirelessMBusModes
    {
        Invalid = 0,

        T1 = 1,
        ModeS1 = 2,
        ModeC1 = 3,
        C1_T1 = 4,
        S1xC1 = 5
    }
}
