using System;
using System.IO;
using System.IO.Ports;

namespace Communications.Comport
{
    /// <summary>
    /// COM port over <see cref="System.IO.Ports.SerialPort"/>; derived classes copy their settings onto it in UpdateSetting
    /// </summary>
    public class ComPort
    {
        private readonly SerialPort serialPort = new SerialPort();
        private ComPortSettingsBase settings;

        public event SerialDataReceivedEventHandler DataReceived;
        public event SerialErrorReceivedEventHandler ErrorReceived;

        public ComPort()
        {
            serialPort.DataReceived += (sender, e) => DataReceived?.Invoke(this, e);
            serialPort.ErrorReceived += (sender, e) => ErrorReceived?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets the port settings; setting them updates the port
        /// </summary>
        public ComPortSettingsBase Settings
        {
            get { return settings; }
            set
            {
                settings = value;
                UpdateSetting();
            }
        }

        public int Mode { get; set; }

        protected SerialPort SerialPort
        {
            get { return serialPort; }
        }

        public bool IsOpened
        {
            get { return serialPort.IsOpen; }
        }

        /// <summary>
        /// Stream of the opened port, null while the port is closed
        /// </summary>
        public Stream BaseStream
        {
            get { return serialPort.IsOpen ? serialPort.BaseStream : null; }
        }

        public int BytesToRead
        {
            get { return serialPort.BytesToRead; }
        }

        public virtual bool Valid
        {
            get { return settings != null; }
        }

        protected virtual void UpdateSetting()
        {
        }

        /// <summary>
        /// Opens the port
        /// </summary>
        /// <returns>true if the port is open</returns>
        public bool Open()
        {
            if (!serialPort.IsOpen)
            {
                try
                {
                    serialPort.Open();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        public void Close()
        {
            if (serialPort.IsOpen)
                serialPort.Close();
        }
    }
}
