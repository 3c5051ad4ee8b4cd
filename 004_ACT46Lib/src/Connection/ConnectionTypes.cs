/*
 * Physical link to a device; Invalid (zero) is rejected by connection and search code.
 */
namespace ACT46Lib.Connection
{
	public enum ConnectionTypes
	{
		Invalid = 0,
		USB,
		Bluetooth,
	}
}
