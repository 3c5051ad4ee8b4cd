using System;
using System.Runtime.InteropServices;

using ACT46Lib.Misc;

using Act46ApplicationLib.Settings;

namespace Act46ApplicationLib
{
	/// <summary>
	/// Windows API calls the application uses.
	/// </summary>
	public static class Win32Functions
	{
		/// <summary>
		/// Compares two strings as Windows Explorer sorts file names ("a2" before "a10").
		/// </summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern int StrCmpLogicalW(string psz1, string psz2);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

		[DllImport("user32.dll")]
		public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

		[DllImport("user32.dll")]
		public static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);
	}
}
