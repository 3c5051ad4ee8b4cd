/*
 * Three-byte packed short frame holding the start marker, C field and A field, in that order.
 */
using System.Runtime.InteropServices;

namespace MbusLib
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MbusShortFrameStruct
    {
        public byte startId; // 1Bytes
        public byte CField;  // 1Bytes
        public byte AField;  // 1Bytes
    }
}
