/*
 * Holds the process-wide BlueTools Manager as a singleton: InitInstance obtains it, GetNetwork
 * hands out its first network and Shutdown disposes it. An exception stored at start-up is
 * rethrown from GetNetwork, so later callers see the original failure.
 */
using System;
using CommonTools;
using Franson.BlueTools;

namespace Communications.Bluetooth
{
    public class BluetoothManager : Singleton<BluetoothManager>, ISingletonInit
    {
        #region fields declaration section
        /// <summary>
        /// normal License for .DLL
        /// </summary>
        private const string LICENSE_KEY = "YOUR-BLUETOOLS-LICENSE-KEY";

        private Manager blueToothManager;
        private Exception blueToothDllNotFound = null;
        #endregion fields declaration section

        /// <summary>
        /// Info: Set license string
        /// </summary>
        /// <returns> void</returns>
        public void SetLicense()
        {
            Franson.BlueTools.License license = new Franson.BlueTools.License();
            license.LicenseKey = LICENSE_KEY;
        }

        public bool IsSupportedStack()
        {
            // True only for the Microsoft and Widcomm stacks, as reported by the static
            // Manager.StackID.
            return (Manager.StackID == StackID.Microsoft || Manager.StackID == StackID.Widcomm);
        }

        public bool IsNetworkCountValid()
        {
            // Exactly one network is required; that is the network GetNetwork returns.
            return (blueToothManager != null && blueToothManager.Networks.Length == 1);
        }

        public Network GetNetwork()
        {
            if (blueToothDllNotFound != null)
                throw blueToothDllNotFound;

            Network myNet = null;
            if (blueToothManager != null && blueToothManager.Networks.Length > 0)
            {
                myNet = blueToothManager.Networks[0];
            }
            return myNet;
        }

        public void Shutdown()
        {
            // Dispose runs only when start-up succeeded. The reference is cleared either way, so a
            // second call does nothing.
            if (blueToothDllNotFound == null && blueToothManager != null)
            {
                blueToothManager.Dispose();
            }
            blueToothManager = null;
        }

        public void InitInstance()
        {
            blueToothDllNotFound = null;
            try
            {
                try
                {
                    blueToothManager = Manager.GetManager();
                }
                catch (Exception ex)
                {
                    // Every exception is stored for GetNetwork. One whose message mentions
                    // BlueTools.dll is not rethrown here, leaving the manager null; any other is rethrown.
                    blueToothDllNotFound = ex;
                    if(!ex.Message.Contains("BlueTools.dll"))
                    {
                        throw;
                    }
                }
            }
            finally
            {

            }
        }
    }
}
