/*
 * Opens a ComportConnector on a serial port name that does not exist, built from a dictionary with
 * four keys. Each step reports the failure through a false result or a null Communication instead
 * of throwing, and Close still runs.
 */
using Communications.Common;
using Communications.Comport;
using Xunit;

namespace Act46.Tests.Communications
{
    public class ComportConnectorTests
    {
        // USB connection as 004's ConnectionHelper makes it: the dictionary it builds, Init, Open.
        [Fact]
        public void OpenOnAMissingPortGivesFalseWithoutException()
        {
            var connectionDictionary = new DataValueTypeDictionary();
            connectionDictionary.Add("PortName");
            connectionDictionary.Add("DeviceName");
            connectionDictionary.Add("DeviceMacAddress");
            connectionDictionary.Add("DeviceMBusMode");
            connectionDictionary["PortName"] = "/dev/ttyUSB-act46-missing";

            ICommunicationConnector connector = new ComportConnector();
            connector.Init(connectionDictionary);

            Assert.Equal("/dev/ttyUSB-act46-missing", connector.Name);
            // The settings pass even though the port is missing; only the hardware check and Open
            // fail.
            Assert.True(connector.IsCommunicationSettingsValid());
            Assert.False(connector.IsHardwareAvailable());
            Assert.False(connector.Open(true));
            Assert.Null(connector.Communication);
            connector.Close();
        }
    }
}
