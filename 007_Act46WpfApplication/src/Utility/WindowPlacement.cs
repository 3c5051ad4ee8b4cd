using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Act46ApplicationLib;
using Act46ApplicationLib.Settings;

namespace Act46WpfApplication.Utility
{
    /// <summary>
    /// Reads and restores a window's position, size and state through user32 (Get/SetWindowPlacement).
    /// </summary>
    public static class WindowPlacement
    {
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;

        /// <summary>
        /// Needs the window's handle, so call it from SourceInitialized on. A window stored minimized
        /// comes back normal.
        /// </summary>
        public static void SetPlacement(Window window_, WINDOWPLACEMENT placement_)
        {
            placement_.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            placement_.flags = 0;
            placement_.showCmd = (placement_.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement_.showCmd);
            Win32Functions.SetWindowPlacement(new WindowInteropHelper(window_).Handle, ref placement_);
        }

        public static WINDOWPLACEMENT GetPlacementStruct(Window window_)
        {
            WINDOWPLACEMENT placement;
            Win32Functions.GetWindowPlacement(new WindowInteropHelper(window_).Handle, out placement);
            return placement;
        }
    }
}
