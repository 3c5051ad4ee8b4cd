/*
 * Runs Qlog5ReadoutController against a DataCollector that replays a telegram file from the
 * Data/Qlog5 folder of the test output, with the program on the host end of a SerialLine. The
 * constructor starts the device, Start hands the controller its parameters through Readout.Start,
 * and each test then takes the controller's reports from the Readout's blocking collections in the
 * order they should arrive. xUnit creates a new instance for each test and disposes it afterwards,
 * so every test gets its own line, device and controller, and Dispose stops the readout before
 * closing the line.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using BusinessObjects;
using Qlog5Device;
using Xunit;

namespace Act46.Tests.WalkBy
{
    // A Qlog5 readout on a connected line to the collector stand-in.
    public class Qlog5ReadoutTests : IDisposable
    {
        private readonly SerialLine _line = new SerialLine();
        private readonly DataCollector _device;
        private readonly Readout _readout = new Readout();
        private readonly Qlog5ReadoutController _controller;

        public Qlog5ReadoutTests()
        {
            _device = new DataCollector(_line.Device, 12345678, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Qlog5", "telegrams.txt"));
            _device.Start();
            _controller = new Qlog5ReadoutController(_readout);
        }

        public void Dispose()
        {
            _controller.StopReadout();
            _line.Dispose();
        }

        /// <summary>
        /// Both timeslots are 1 s so that mode switches come quickly; the heartbeat interval
        /// defaults to 0 seconds.
        /// </summary>
        private void Start(WirelessMBusModes mode_, int heartbeatSeconds_ = 0)
        {
            var parameters = new ConnectionParameters
            {
                ConnectionType = ConnectionTypes.USB,
                ComPort = "COM7",
                WirelessMBusMode = mode_,
                DataCollectorId = new DataCollectorId("Q log 5.5", 12345678, "0813.0001.0020"),
                TimeslotSMode = TimeSpan.FromSeconds(1),
                TimeslotCMode = TimeSpan.FromSeconds(1),
                HeartbeatInterval = TimeSpan.FromSeconds(heartbeatSeconds_),
            };
            // Readout.On wraps the host end in a communication object; Started is checked right
            // after Start without waiting, so OnReadoutStarted must already have been called when
            // Start returns.
            Assert.True(Readout.Start(_controller, parameters, Readout.On(_line.Host)));
            Assert.True(_readout.Started.IsSet);
        }

        [Fact]
        public void ReadoutInModeS1DeliversTelegramsAndBatteryAndEndsOnRequest()
        {
            Start(WirelessMBusModes.S1);

            // The first report is the mode S1, before any dongle or meter data.
            Assert.Equal(WirelessMBusModes.S1, _readout.Next(_readout.Modes));
            var identification = _readout.Next(_readout.DongleData);
            Assert.Equal("Q log 5.5", identification.Single(item_ => item_.Type == MBusTypes.ProductName).Value);
            // the collector's battery from the start, as ReadoutModel reads it from the collector package: 3.9 V = 67 %
            var collector = new DevicePackage(DevicePackage.EDeviceType.CollectorDevice);
            collector.Load(true, 1, identification.AsEnumerable());
            Assert.Equal(67, collector.PowerConsumptionMainBattery);

            // The first meter telegram is expected to carry the id 12345678 and an actual value of
            // 765.432 m3.
            var meter = _readout.Next(_readout.MeterData);
            Assert.Equal("12345678", meter.Single(item_ => item_.Type == MBusTypes.UserData72Ident).Value);
            var value = meter.Single(item_ => item_.Type == MBusTypes.ActualValue);
            Assert.Equal("765.432", value.Value);
            Assert.Equal("m3", value.Unit);

            // the battery check (run every 60 s) asks for the charge in percent
            Readout.Call(_controller, "CheckBatteryStatus");
            var battery = _readout.Next(_readout.DongleData);
            Assert.Equal("67", battery.Single(item_ => item_.Type == MBusTypes.PowerConsumptionMainBattery).Value);

            _controller.StopReadout();
            // A stop on request is reported as Request; ReadByte returning -1 on the device end
            // means the host side has shut its end of the connection.
            Assert.Equal(ReadoutStoppingReason.Request, _readout.Next(_readout.Ended));
            Assert.Equal(-1, _line.Device.ReadByte());      // the line is closed
            // Any errors reported during the readout are joined into the failure message.
            Assert.True(_readout.Errors.IsEmpty, string.Join("; ", _readout.Errors));
        }

        [Fact]
        public void AlternatingModeSwitchesBetweenS1AndC1()
        {
            // Lag delays every write of the device end by 300 ms, so each answer of the collector
            // comes late.
            _line.Device.Lag = 300;     // a collector takes its time to switch
            Start(WirelessMBusModes.S1xC1);

            Assert.Equal(WirelessMBusModes.S1, _readout.Next(_readout.Modes));
            // The collector's own Mode is checked after each reported switch, so the controller
            // must have changed it on the device and not only reported it.
            Assert.Equal(2, _device.Mode);
            Assert.Equal(WirelessMBusModes.C1, _readout.Next(_readout.Modes));
            Assert.Equal(4, _device.Mode);
            Assert.Equal(WirelessMBusModes.S1, _readout.Next(_readout.Modes));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CollectorFallingSilentOrHangingUpEndsTheReadoutWithError(bool hangUp_)
        {
            Start(WirelessMBusModes.C1, hangUp_ ? 0 : 1);
            Assert.Equal(WirelessMBusModes.C1, _readout.Next(_readout.Modes));

            Thread.Sleep(2500);     // answered heartbeats keep the readout going
            Assert.Empty(_readout.Ended);

            // Closing the device end ends the connection; Silent instead keeps it open but drops
            // every write, so the controller hears nothing back.
            if (hangUp_)
                _line.Device.Close();
            else
                _line.Device.Silent = true;
            // Either way the readout must end with Error within 4 s.
            Assert.Equal(ReadoutStoppingReason.Error, _readout.Next(_readout.Ended, 4000));
        }
    }
}
