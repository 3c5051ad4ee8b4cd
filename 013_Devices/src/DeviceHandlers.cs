/*
 * Delegate signatures for device read events: answer, device-data and mob-data results carry
 * ObjEventArgs; the read-finished signal carries IntEventArgs.
 */
using CommonTools;

namespace Devices
{
    public sealed class DeviceHandlers
    {
        
        public delegate void OnReadAnswerCompletedHandler(object sender, ObjEventArgs arg);
        public delegate void OnReadDevCompletedHandler(object sender, ObjEventArgs arg);
        public delegate void OnReadFinishedHandler(object sender, IntEventArgs arg);
        public delegate void OnReadMobCompletedHandler(object sender, ObjEventArgs arg);
    }
}
