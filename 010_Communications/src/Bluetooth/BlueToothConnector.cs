/*
 * Wraps a shared BluetoothSetup behind the communication-connector interface and turns its events
 * into ShowError, ShowState and UpdateCommunicationSettings notifications. Init copies the device
 * name, MAC address and MBus mode from the given settings, checks the hardware, reports the
 * outcome and attaches the device-lost and error handlers. Open needs a stored name and MAC. It
 * opens the network and then the device connection, and only on success wraps the setup in a
 * BluetoothCommunication. SearchConnection lets the user pick a device and publishes the new
 * settings. Close only detaches the handlers, while Shutdown also stops the Bluetooth manager and
 * drops the shared setup.
 */
using System.Reflection;
using System.Windows.Forms;
using CommonTools;
using Communications.Common;
using Franson.BlueTools;
using MultiLang;

namespace Communications.Bluetooth
{
    public class BlueToothConnector : ICommunicationConnector
    {
        /// <summary>
        /// Static, so every connector instance shares one setup; Init replaces it and Shutdown
        /// clears it for all of them.
        /// </summary>
        private static BluetoothSetup appBluetoothSetup;
        private ICommunicationAsync communication;
        private BluetoothSettings bluetoothSettings;

        public event ComminicationDefinitions.ShowError ShowError;
        public event ComminicationDefinitions.ShowState ShowState;
        public event ComminicationDefinitions.UpdateCommunicationSettings UpdateCommunicationSettings;

        #region public

        public BlueToothConnector()
        {
        }

        public void Init(DataValueTypeDictionary settings)
        {
            // Detaches this connector's handlers from the setup about to be replaced, so a
            // repeated Init does not leave them attached to the old instance.
            this.Close();
            appBluetoothSetup = new BluetoothSetup();
            bluetoothSettings = new BluetoothSettings();

            bluetoothSettings["DeviceName"] = settings.Get("DeviceName");
            bluetoothSettings["DeviceMacAddress"] = settings.Get("DeviceMacAddress");
            bluetoothSettings["DeviceMBusMode"] = settings.Get("DeviceMBusMode");

            // BluetoothSetup.IsHardwareAvailable rethrows exceptions (a missing BlueTools.dll
            // becomes DllNotFoundException), and nothing here catches them, so they leave Init.
            if (appBluetoothSetup != null && !appBluetoothSetup.IsHardwareAvailable())
            {
                CommunicationErrorArg arg = new CommunicationErrorArg(ml.ml_string(129, "Das Bluetooth Gerät wird nicht gefunden."), Assembly.GetExecutingAssembly().GetName().Name, ComminicationDefinitions.EMessageType.Error);
                this.OnShowError(arg);
            }
            else
            {
                if (!this.IsCommunicationSettingsValid())
                {
                    CommunicationSettingError();
                }
                else
                {
                    CommunicationStateArg arg = new CommunicationStateArg(this.bluetoothSettings.Get("DeviceName"), ComminicationDefinitions.EStateType.Set);
                    this.OnShowState(arg);
                }
            }

            // Handlers are attached even when the hardware or settings check failed, so later
            // error and device-lost events still reach ShowError.
            if (appBluetoothSetup != null)
            {
                appBluetoothSetup.OnDeviceLost += this.Bluetooth_OnDeviceLost;
                appBluetoothSetup.OnError += this.Bluetooth_OnError;
            }
        }

        /// <summary>
        /// Reports the missing connection twice: as an error message and as a state named "missing"
        /// with type None.
        /// </summary>
        private void CommunicationSettingError()
        {
            CommunicationErrorArg arg = new CommunicationErrorArg(ml.ml_string(243, "Keine Bluetooth Verbindung gespeichert"), Application.ProductName, ComminicationDefinitions.EMessageType.Error);
            this.OnShowError(arg);
            CommunicationStateArg stateArg = new CommunicationStateArg("missing", ComminicationDefinitions.EStateType.None);
            this.OnShowState(stateArg);
        }

        public bool Open(bool ignoreReceivedData_)
        {
            bool retVal = false;

            if (!this.IsCommunicationSettingsValid())
            {
                CommunicationSettingError();
            }
            else
            {
                // A setup created here has no handlers attached, so its OnError and OnDeviceLost
                // events do not reach ShowError until Init runs again.
                if (appBluetoothSetup == null)
                {
                    appBluetoothSetup = new BluetoothSetup();
                }

                bool opened = appBluetoothSetup != null && appBluetoothSetup.Open();
                if (opened)
                {
                    // Reuses a known device with the same name and MAC or connects a new one, then
                    // polls every 250 ms for about 3 seconds until the service stream exists.
                    bool deviceOpened = appBluetoothSetup.OpenConnection(this.bluetoothSettings.Get("DeviceName"), this.bluetoothSettings.Get("DeviceMacAddress"));
                    if (deviceOpened)
                    {
                        // Communication is replaced only on success; a failed Open leaves the
                        // previous value in place.
                        this.communication = new BluetoothCommunication(appBluetoothSetup)
                                                 { IgnoreReceivedData = ignoreReceivedData_ };
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        public bool IsCommunicationSettingsValid()
        {
            // Null or empty name or MAC makes the settings invalid; the MBus mode is not checked.
            bool valid = !string.IsNullOrEmpty(this.bluetoothSettings.Get("DeviceName")) && !string.IsNullOrEmpty(this.bluetoothSettings.Get("DeviceMacAddress"));
            return valid;
        }

        /// <summary>
        /// Returns false without creating a setup when none exists, for example after Shutdown.
        /// </summary>
        public bool IsHardwareAvailable()
        {
            bool isAvailable = false;

            if (appBluetoothSetup != null)
            {
                isAvailable = appBluetoothSetup.IsHardwareAvailable();
            }

            return isAvailable;
        }

        public CommunicationType.EType CommunicationType
        {
            get
            {
                return Communications.Common.CommunicationType.EType.Bluetooth;
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves the settings unchanged and raises no events. On OK the
        /// whole settings object, including the unchanged MBus mode, is passed to
        /// UpdateCommunicationSettings.
        /// </summary>
        public bool SearchConnection()
        {
            bool retVal = false;

            SearchConnectionBT dialog = new SearchConnectionBT();
            retVal = dialog.ShowDialog() == DialogResult.OK;

            if (retVal)
            {
                this.bluetoothSettings["DeviceName"] = dialog.DeviceName;
                this.bluetoothSettings["DeviceMacAddress"] = dialog.DeviceMacAdress;

                CommunicationStateArg stateArg = new CommunicationStateArg(dialog.DeviceName, ComminicationDefinitions.EStateType.Set);
                this.OnShowState(stateArg);

                CommunicationSettingsArg settingsArg = new CommunicationSettingsArg(this.bluetoothSettings);
                this.OnUpdateCommunicationSettings(settingsArg);
            }

            return retVal;
        }

        /// <summary>
        /// Leaves the network and the device connection open; it only stops this connector from
        /// receiving their events.
        /// </summary>
        public void Close()
        {
            if (appBluetoothSetup != null)
            {
                appBluetoothSetup.OnDeviceLost -= this.Bluetooth_OnDeviceLost;
                appBluetoothSetup.OnError -= this.Bluetooth_OnError;
            }
        }

        public void Shutdown()
        {
            this.Close();
            if (appBluetoothSetup != null)
            {
                appBluetoothSetup.Shutdown();
            }

            // Cleared after Shutdown so the next Open or Init builds a fresh setup.
            appBluetoothSetup = null;
        }

        public string Name => this.bluetoothSettings.Get("DeviceName");

        public string WirelessMBusMode => this.bluetoothSettings.Get("DeviceMBusMode");

        #endregion

        #region private

        private void Bluetooth_OnError(object sender, ErrorEventArgs arg)
        {
            if (appBluetoothSetup != null)
            {
                string title;

                // The message is the exception text, else the description, else the text for the
                // error code. The title combines severity, code and code text.
                string message = appBluetoothSetup.OnErrorHelper(arg, out title);

                CommunicationErrorArg errorArg = new CommunicationErrorArg(message, title, ComminicationDefinitions.EMessageType.Error);
                this.OnShowError(errorArg);
            }
        }

        private void Bluetooth_OnDeviceLost(object sender, BlueToolsEventArgs eventargs)
        {
            CommunicationErrorArg errorArg = new CommunicationErrorArg(ml.ml_string(135, "Verbindung zum Geräte verloren"), ml.ml_string(136, "Unbehebbarer Fehler"), ComminicationDefinitions.EMessageType.Error);
            this.OnShowError(errorArg);
        }

        public ICommunicationAsync Communication
        {
            get => this.communication;
            private set => this.communication = value;
        }

        #endregion

        protected void OnShowError(CommunicationErrorArg arg)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot turn the invocation into a null reference.
            ComminicationDefinitions.ShowError tmp = this.ShowError;

            if (tmp != null)
            {
                tmp(this, arg);
            }
        }

        protected void OnShowState(CommunicationStateArg arg)
        {
            ComminicationDefinitions.ShowState tmp = this.ShowState;

            if (tmp != null)
            {
                tmp(this, arg);
            }
        }

        protected void OnUpdateCommunicationSettings(CommunicationSettingsArg arg)
        {
            ComminicationDefinitions.UpdateCommunicationSettings tmp = this.UpdateCommunicationSettings;

            if (tmp != null)
            {
                tmp(this, arg);
            }
        }
    }
}
