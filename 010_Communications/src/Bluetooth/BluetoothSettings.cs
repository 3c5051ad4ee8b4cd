/*
 * Keeps the connection settings of one Bluetooth device as named entries of the settings
 * collection, and reads and writes them through typed properties.
 */
using System;
using Communications.Common;

namespace Communications.Bluetooth
{
    [Serializable]
    public class BluetoothSettings : CommunicationSettings
    {
        #region section consts definition

        public const string DEVICE_NAME = "DeviceName";         // The connected Bluetooth device
        public const string DEVICE_MAC_ADDRESS = "DeviceMacAddress"; // The connected Mac-Address
        public const string DEVICE_MBUS_MODE = "DeviceMBusMode"; // The device in MBus mode

        #endregion section consts definition

        /// <summary>
        /// Default constructor
        /// </summary>
        public BluetoothSettings()
        {
            // Each key is added at construction. The M-Bus mode entry has no typed property in
            // this class and is reached through its DEVICE_MBUS_MODE key.
            Add(DEVICE_NAME);
            Add(DEVICE_MAC_ADDRESS);
            Add(DEVICE_MBUS_MODE);
        }

        /// <summary>
        /// Info: returns the communication type
        /// </summary>
        /// <returns></returns>
        public override CommunicationType.EType CommunicationType
        {
            get
            {
                return Communications.Common.CommunicationType.EType.Bluetooth;
            }
        }

        /// <summary>
        /// get name of the device
        /// </summary>
        public string DeviceName
        {
            get
            {
                string val;
                // Returns what Get returns; the out value is discarded.
                return Get(DEVICE_NAME, out val);
            }
            set { this[DEVICE_NAME] = value; }
        }

        /// <summary>
        /// get mac address of the device
        /// </summary>
        public string DeviceMacAddress
        {
            get
            {
                string val;
                return Get(DEVICE_MAC_ADDRESS, out val);
            }
            set { this[DEVICE_MAC_ADDRESS] = value; }
        }

        public override string GetTranslatedName(string name)
        {
            // Names come back unchanged, with no translation.
            return name;
        }
    }
}
