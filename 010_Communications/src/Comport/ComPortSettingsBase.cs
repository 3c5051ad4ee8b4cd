/*
 * Serial port settings base adding a Mode value, kept in a plain field outside the dictionary,
 * plus abstract port name and read timeout.
 */
using Communications.Common;

namespace Communications.Comport
{
    [System.Serializable]
    public abstract class ComPortSettingsBase : Common.CommunicationSettings
    {
        private int mode = 0;

        public int Mode
        {
            get { return mode; }
            set {mode = value;}        
        }

        public abstract string PortName { get; set;}
        public abstract int ReadTimeout { get; set;}
    }
}
