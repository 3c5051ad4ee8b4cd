/*
 * Overlays 1-, 2-, 4- and 8-byte integers and a float at offset zero, so bytes written through one
 * field can be read back as another type.
 */
using System;
using System.Runtime.InteropServices;

namespace MbusLib
{
	/// <summary>
	/// Size=8 fixes the struct to the width of its largest member, the Int64.
	/// </summary>
	[StructLayout(LayoutKind.Explicit,Pack=1,Size=8)]
	internal struct DataUnion
	{
		[FieldOffset(0)]
		internal SByte int08Value;
		[FieldOffset(0)]
		internal Byte uint08Value;
		[FieldOffset(0)]
		internal Int16 int16Value;
		[FieldOffset(0)]
		internal Int32 int32Value;
		[FieldOffset(0)]
		internal Int64 int64Value;
		/// <summary>
		/// Float
		/// </summary>
		[FieldOffset(0)]
		internal float floatValue;
	}
}
