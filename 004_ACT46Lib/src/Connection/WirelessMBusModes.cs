/*
 * Wireless M-Bus modes, with zero reserved as Invalid so that an unset value stands apart.
 */
namespace ACT46Lib.Connection
{
	public enum WirelessMBusModes
	{
		Invalid = 0,
		S1,
		C1,
		S1xC1,
	}
}
