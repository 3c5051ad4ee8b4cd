/*
 * Event data carrying one received wireless M-Bus message, fixed when the arguments are built.
 */
using System;

namespace Bravovo.Protocol.Kerner
{
    public class MBusMessageReceivedArgs : EventArgs
    {
        public MBusMessageReceivedArgs(MBusMessage message_)
        {
            Message = message_;
        }

        public MBusMessage Message { get; private set; }
    }
}
