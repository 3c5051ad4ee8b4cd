/*
 * Two-byte packed frame trailer with no padding: checksum byte, then the end marker.
 */
using System.Runtime.InteropServices;

namespace MbusLib
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MbusFooterStruct
    {
        public byte checkSum; // 1Bytes
        public byte endId;    // 1Bytes
    }
}
