/*
 * Applies a ComportSettings object to the underlying SerialPort, closing the port while the values
 * change and reopening it only if it was open before. Settings count as valid only when they are
 * ComportSettings with a non-empty port name, and nothing is applied otherwise.
 */
using Communications.Common;

namespace Communications.Comport
{
    /// <summary>
    /// Communication Setup for COM Port configuration
    /// </summary>
    public class ComportSetup : ComPort
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ComportSetup()
        {
        }

        /// <summary>
        /// Update Com Port setting
        /// </summary>
        protected override void UpdateSetting()
        {
            if (Valid)
            {
                bool reopen = IsOpened;
                if (reopen)
                    Close();
                // Enum settings are cast by ordinal to the System.IO.Ports enums, and baud rate
                // and data bits by numeric value, e.g. EBaudRate.S19200 sets 19200.
                SerialPort.PortName = Settings.PortName;
                SerialPort.Parity = (System.IO.Ports.Parity)Settings.Parity;
                SerialPort.BaudRate = (int)Settings.BaudRate;
                SerialPort.DataBits = (int)Settings.DataBits;
                SerialPort.ReadTimeout = Settings.ReadTimeout;
                SerialPort.StopBits = (System.IO.Ports.StopBits)Settings.StopBits;
                SerialPort.WriteTimeout = Settings.WriteTimeout;
                SerialPort.Handshake = (System.IO.Ports.Handshake)Settings.Handshake;
                if (reopen)
                    Open();
            }
        }

        /// <summary>
        /// Property Valid
        /// </summary>
        public override bool Valid
        {
            get
            {
                bool retval = false;
                var comportSettings = base.Settings as ComportSettings;
                retval = comportSettings != null && !string.IsNullOrEmpty(comportSettings.PortName);
                return retval;
            }
        }

        #region Settings
        /// <summary>
        /// Gets or sets comport settings to update and configura its settings.
        /// </summary>
        new public ComportSettings Settings
        {
            // Throws InvalidCastException if the base holds settings of another type.
            get { return (ComportSettings)base.Settings; }
            set { base.Settings = value; }
        }
        #endregion
    }
}
