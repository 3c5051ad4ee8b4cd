/*
 * Carries which Qlog5.Parameters flag a ParameterChanged event reports, fixed at construction.
 */
using System;

namespace Bravovo.Device.Qlog5.Parameters
{
    public class Qlog5ParameterChangedEventArgs : EventArgs
    {
        public Qlog5ParameterChangedEventArgs(Qlog5.Parameters changedParameter_)
        {
            ChangedParameter = changedParameter_;
        }

        public Qlog5.Parameters ChangedParameter { get; private set; }
    }
}
