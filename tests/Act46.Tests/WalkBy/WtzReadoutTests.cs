/*
 * Runs WTZReadoutController through Readout.Start on a TestCommunicationAsync instead of a line.
 * One test plays the readout scenario from MbusMaster.DeviceWtzMbTests and expects S1, collector
 * data, meter data and an end on request. The other uses an empty scenario with a Delay of 10000
 * and expects an end with Error and no start.
 */
using System.Linq;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using MBusInteractionLib;
using Xunit;

namespace Act46.Tests.WalkBy
{
    // A WTZ.MB readout: the M-Bus master of 013/014 against 014's scripted slave.
    public class WtzReadoutTests
    {
        [Fact]
        public void ReadoutDeliversCollectorAndMeterAndEndsOnRequest()
        {
            var readout = new Readout();
            var controller = new WTZReadoutController(readout);
            var parameters = new ConnectionParameters { ConnectionType = ConnectionTypes.USB, ComPort = "COM7", DataCollectorId = new DataCollectorId("WTZ.MB", 12345678, "0811.0001.0010") };

            Assert.True(Readout.Start(controller, parameters, new TestCommunicationAsync(MbusMaster.DeviceWtzMbTests.ReadoutScenario())));

            Assert.Equal(WirelessMBusModes.S1, readout.Next(readout.Modes));
            // Unlike the Qlog5 tests, Started is checked only after the collector data has
            // arrived, and the long timeouts give the scripted exchange time to run.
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
            // When the collector never answers, the readout ends without OnReadoutStarted ever
            // being called.
            Assert.False(readout.Started.IsSet);
        }
    }
}
