/*
 * Adapts a single COM port to the connector interface. Init copies only the port name into a
 * ComportSettings and wraps it in a ComportSetup. Open then opens that port and builds the
 * asynchronous communication object on it, and Close or Shutdown close the port again. Init must
 * run before Open; otherwise the validity check fails and Open returns false.
 */
using Communications.Common;

namespace Communications.Comport
{
    /// <summary>
    /// Connector for a COM port (USB): opens the port named by the "PortName" setting
    /// </summary>
    public class ComportConnector : ICommunicationConnector
    {
        private ComportSetup comportSetup;
        private ComportSettings comportSettings;
        private ICommunicationAsync communication;

        public event ComminicationDefinitions.ShowError ShowError;
        public event ComminicationDefinitions.ShowState ShowState;
        public event ComminicationDefinitions.UpdateCommunicationSettings UpdateCommunicationSettings;

        public void Init(DataValueTypeDictionary settings)
        {
            comportSettings = new ComportSettings();
            // Only PORT_NAME is taken from settings; any other entry is ignored here.
            comportSettings[ComportSettings.PORT_NAME] = settings.Get(ComportSettings.PORT_NAME);
            comportSetup = new ComportSetup { Settings = comportSettings };
        }

        public bool Open(bool ignoreReceivedData_)
        {
            bool retVal = false;

            // The && keeps comportSetup.Open from running when Init has not been called or the
            // setup reports itself not valid.
            if (IsCommunicationSettingsValid() && comportSetup.Open())
            {
                // A new communication object is made on each successful Open, and the
                // Communication property stays null until the first one.
                communication = new ComportCommunicationBase(comportSetup, ComportCommunicationBase.MaxReadMbusBufferSize)
                                    { IgnoreReceivedData = ignoreReceivedData_ };
                retVal = true;
            }

            return retVal;
        }

        public bool IsCommunicationSettingsValid()
        {
            return comportSetup != null && comportSetup.Valid;
        }

        public bool IsHardwareAvailable()
        {
            return comportSettings != null && comportSettings.IsComportAvailable();
        }

        public void Close()
        {
            if (comportSetup != null)
            {
                comportSetup.Close();
            }
        }

        public void Shutdown()
        {
            Close();
        }

        public string Name
        {
            get { return comportSettings != null ? comportSettings.PortName : null; }
        }

        public ICommunicationAsync Communication
        {
            get { return communication; }
        }

        public CommunicationType.EType CommunicationType
        {
            get { return Common.CommunicationType.EType.Com; }
        }

        /// <summary>
        /// There is no search dialog for COM ports; the port comes with the settings
        /// </summary>
        public bool SearchConnection()
        {
            return false;
        }
    }
}
