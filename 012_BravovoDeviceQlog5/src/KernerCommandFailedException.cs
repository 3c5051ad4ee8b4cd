/*
 * Raised when the dongle answers a command with a failure status.
 */
using System;

namespace Bravovo.Device.Qlog5
{
    public class KernerCommandFailedException : Exception
    {
        public KernerCommandFailedException(string message_)
            : base(message_)
        {

        }
    }
}
