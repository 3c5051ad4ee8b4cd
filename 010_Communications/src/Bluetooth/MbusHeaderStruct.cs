/*
 * Pack = 1 with sequential layout keeps the four header bytes contiguous and unpadded, matching a
 * four-byte frame header.
 */
using System.Runtime.InteropServices;

namespace Communications.Bluetooth
{
	[StructLayout(LayoutKind.Sequential,Pack = 1)]
	struct MbusHeaderStruct
	{
		public const byte HEADER_START = 0x68;
		public const byte HEADER_START_SHORT_FRAME = 0x10;

		public byte startId1;
		public byte dataLength;
		public byte dataLengthCopy;
		public byte startId2;
	}
}
