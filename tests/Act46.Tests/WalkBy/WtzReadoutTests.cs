using System.Linq;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using MBusInteractionLib;
using MbusLib;
using Xunit;

namespace Act46.Tests.WalkBy
{
    // A WTZ.MB readout: the M-Bus master of 013/014 against 014's scripted slave.
    public class WtzReadoutTests
    {
        const byte SlaveAddress = 0x37;
        // CI 72 user data: ident (BCD), manufacturer, version, medium, access number, status, signature, records
        const string CollectorData = "78563412" + "4304" + "01" + "00" + "2A" + "00" + "0000" + "0C78" + "78563412";
        const string MeterData = "21436587" + "4304" + "05" + "04" + "10" + "00" + "0000" + "0C13" + "45230100";

        [Fact]
        public void ReadoutDeliversCollectorAndMeterAndEndsOnRequest()
        {
            var scenario = new ScenarioSequence();
            scenario.Add(MbusItemBase.MBUS_SND_NKE, new MbusCnfE5());
            scenario.Add(0x53, new MbusCnfE5());                                       // SND_UD application reset
            scenario.Add(MbusItemBase.MBUS_REQ_UD2, new MbusRspUd(SlaveAddress, CollectorData));
            scenario.Add(MbusItemBase.MBUS_REQ_UD1, new MbusRspUdLong(SlaveAddress, false)); // a meter telegram is waiting
            scenario.Add(MbusItemBase.MBUS_SND_UD_APS, new MbusCnfE5());
            scenario.Add(MbusItemBase.MBUS_REQ_UD2, new MbusRspUd(SlaveAddress, MeterData));
            scenario.Add(MbusItemBase.MBUS_SND_NKE, new MbusCnfE5());
            for (int i = 0; i < 100; i++)
                scenario.Add(MbusItemBase.MBUS_REQ_UD1, new MbusCnfE5());                // no further telegram
            var readout = new Readout();
            var controller = new WTZReadoutController(readout);
            var parameters = new ConnectionParameters { ConnectionType = ConnectionTypes.USB, ComPort = "COM7", DataCollectorId = new DataCollectorId("WTZ.MB", 12345678, "0811.0001.0010") };

            Assert.True(Readout.Start(controller, parameters, new TestCommunicationAsync(scenario)));

            Assert.Equal(WirelessMBusModes.S1, readout.Next(readout.Modes));
            var collector = readout.Next(readout.DongleData, 30000);
            Assert.True(readout.Started.IsSet);
            Assert.Equal("12345678", collector.Single(item_ => item_.Type == MBusTypes.UserData72Ident).Value);
            var meter = readout.Next(readout.MeterData, 30000);
            Assert.Equal("87654321", meter.Single(item_ => item_.Type == MBusTypes.UserData72Ident).Value);

            controller.StopReadout();
            Assert.Equal(ReadoutStoppingReason.Request, readout.Next(readout.Ended, 30000));
            Assert.True(readout.Errors.IsEmpty);
        }

        [Fact]
        public void SilentCollectorEndsTheReadoutWithError()
        {
            var readout = new Readout();
            var controller = new WTZReadoutController(readout);
            var parameters = new ConnectionParameters { ConnectionType = ConnectionTypes.USB, ComPort = "COM7", DataCollectorId = new DataCollectorId("WTZ.MB", 12345678, "0811.0001.0010") };

            Assert.True(Readout.Start(controller, parameters, new TestCommunicationAsync(new ScenarioSequence()) { Delay = 10000 }));

            Assert.Equal(ReadoutStoppingReason.Error, readout.Next(readout.Ended, 60000));
            Assert.False(readout.Started.IsSet);
        }
    }
}
