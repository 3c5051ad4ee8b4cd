/*
 * Declares a COM interface, identified by its GUID, with one focus-tracking call.
 */
using System.Runtime.InteropServices;

namespace Act46WpfApplication
{
    [Guid("41C81592-514C-48BD-A22E-E6AF638521A6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInputPanelConfiguration
    {
        int EnableFocusTracking();
    }
}
