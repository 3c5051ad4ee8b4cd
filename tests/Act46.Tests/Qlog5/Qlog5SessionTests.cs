using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Bravovo.Device.Qlog5;
using Bravovo.Device.Qlog5.Parameters;
using Bravovo.Device.Qlog5.Parameters.Enums;
using Qlog5Device;
using Xunit;
using Session = Bravovo.Device.Qlog5.Qlog5;

namespace Act46.Tests.Qlog5
{
    // A Qlog5 session (012) against the collector stand-in, as the readout controller runs it after the identification.
    public class Qlog5SessionTests : IDisposable
    {
        private readonly LoopbackPair _line = new LoopbackPair();
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private readonly DataCollector _device;
        private readonly Session _qlog5;
        private readonly ManualResetEventSlim _finished = new ManualResetEventSlim();
        private readonly ConcurrentQueue<Exception> _errors = new ConcurrentQueue<Exception>();
        private readonly BlockingCollection<Session.Parameters> _changed = new BlockingCollection<Session.Parameters>();

        public Qlog5SessionTests()
        {
            _device = new DataCollector(_line.Device, 12345678, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Qlog5", "telegrams.txt"));
            _device.Start();

            // The identification ends with REQ_UD2 and its RSP_UD; from then on the device talks Kerner
            _line.Host.ReadTimeout = 5000;
            _line.Host.Write(new byte[] { 0x10, 0x5B, 0xFE, 0x59, 0x16 }, 0, 5);
            // Reads the long-frame header 68 L L 68, takes L from its second byte, and reads L + 2
            // more bytes (the L bytes of C, A, CI and data, plus checksum and stop). This leaves
            // no RSP_UD bytes in the stream when Kerner starts.
            ReadFromDevice(ReadFromDevice(4)[1] + 2);
            _line.Host.ReadTimeout = Timeout.Infinite;

            _qlog5 = new Session(_line.Host, new Qlog5Parameters());
            _qlog5.Error += (sender_, args_) => _errors.Enqueue(args_.GetException());
            _qlog5.ParameterChanged += (sender_, args_) => _changed.Add(args_.ChangedParameter);
            _qlog5.Start(_cancellation.Token, _finished.Set);
        }

        private byte[] ReadFromDevice(int count_)
        {
            var buffer = new byte[count_];
            // NetworkStream.Read may return fewer bytes than asked, so it loops until count_ bytes
            // are in.
            for (var read = 0; read < count_; )
                read += _line.Host.Read(buffer, read, count_ - read);
            return buffer;
        }

        private void Stop()
        {
            _cancellation.Cancel();
            // Cancels the token first, then passes closing the line as the stop action, and fails
            // if the finish callback does not come within 10 s.
            _qlog5.Stop(_line.Dispose);
            Assert.True(_finished.Wait(10000));
        }

        public void Dispose()
        {
            // The failing-status test ends the session itself, so Stop runs only when the session
            // is still going.
            if (!_finished.IsSet)
                Stop();
            _line.Dispose();
            _qlog5.Dispose();
        }

        [Fact]
        public void RequestedParametersTakeTheDevicesValues()
        {
            _device.BatteryVoltage = 3.75f;

            _qlog5.RequestParameterValue(Session.Parameters.All);

            var received = Session.Parameters.None;
            Session.Parameters changed;
            // Change flags are ORed together until all parameters have been seen, or until 6 s
            // pass without any further change.
            while (received != Session.Parameters.All && _changed.TryTake(out changed, 6000))
                received |= changed;
            Assert.Equal(Session.Parameters.All, received);
            Assert.Equal(3.75f, _qlog5.BatteryVoltage, 2);
            Assert.Equal(50, _qlog5.BatteryChargeLevelInPercent);
            Assert.Equal(Qlog5BatteryStatus.FullyCharged, _qlog5.BatteryStatus);
            Assert.Equal(QWirelessMBusModes.ModeS1, _qlog5.WirelessMBusMode);
            Assert.Equal("01.05", _qlog5.Version);
            Assert.True(_qlog5.IsDeviceTimeValid);
            Assert.InRange(_qlog5.DeviceTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        }

        [Fact]
        public void FailedStatusEndsTheSessionWithKernerCommandFailed()
        {
            // Setting a mode the collector refuses makes the session end by itself. The error is
            // an AggregateException with exactly one KernerCommandFailedException inside.
            _qlog5.WirelessMBusMode = QWirelessMBusModes.T1;   // the collector takes S and C only

            Assert.True(_finished.Wait(6000));
            Exception error;
            Assert.True(_errors.TryDequeue(out error));
            Assert.IsType<KernerCommandFailedException>(Assert.Single(((AggregateException)error).InnerExceptions));
        }
    }
}
