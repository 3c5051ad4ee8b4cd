/*
 * Four-byte packed frame header: start marker, data length, a second copy of that length, then a
 * second start marker.
 */
using System.Runtime.InteropServices;

namespace MbusLib
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MbusHeaderStruct
    {
        public byte startId1;     // 1Bytes
        public byte dataLength;   // 1Bytes
        public byte dataLengthCopy; // 1Bytes
        public byte startId2;     // 1Bytes
    }
}
