/*
 * Value types for saving a window's position, size and show state; the settings class persists one
 * as MainWindowPlacement through its XML serializer.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using ACT46Lib.Connection;
using ACT46Lib.Logging;

using Act46ApplicationLib.ImportExport;

using CommandLine;
using CommandLine.Text;

using MultiLang;

using Bravovo.Logger;

namespace Act46ApplicationLib.Settings
{
	#region GUI-Stuff

	#region Restore Window Position/Size/Status

	/// <summary>
	/// Fields are written as XML attributes, so a rectangle serializes as one element with four
	/// attributes.
	/// </summary>
	[Serializable]
	public struct RECT
	{
		public RECT(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		[XmlAttribute]
		public int Left;
		[XmlAttribute]
		public int Top;
		[XmlAttribute]
		public int Right;
		[XmlAttribute]
		public int Bottom;
	}

	/// <summary>
	/// Position, size and state of a window, laid out as the Win32 WINDOWPLACEMENT
	/// (user32 Get/SetWindowPlacement).
	/// </summary>
	[Serializable]
	public struct WINDOWPLACEMENT
	{
		/// <summary>
		/// Win32 reads these fields in this order, so reordering breaks the native layout.
		/// </summary>
		public int length;
		public int flags;
		public int showCmd;
		public POINT minPosition;
		public POINT maxPosition;
		public RECT normalPosition;
	}

	#endregion

	#endregion
}
