/*
 * Tests identification of a collector on a SerialLine. DeviceIdentification.Identify talks on the
 * host end while a DataCollector answers on the device end, and DeviceFinder.GetConfiguration then
 * turns the DataCollectorId it found into modes and an identification string. Further cases cover
 * a collector that misses the first wake-up message, a token cancelled before IdentifyDevice
 * starts, and, in a class of its own, a collector that never answers.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using Qlog5Device;
using Xunit;

namespace Act46.Tests.WalkBy
{
    // Identification of a collector on its line (DeviceFinder.Identify hands DeviceIdentification the connected stream).
    public class IdentificationTests
    {
        /// <summary>
        /// Both controllers get a null constructor argument, since the finder is only asked for
        /// configurations and identification here, never a readout; giving it both lets either kind
        /// of collector id be matched.
        /// </summary>
        private static DeviceFinder CreateFinder()
        {
            return new DeviceFinder(new ReadoutController[] { new Qlog5ReadoutController(null), new WTZReadoutController(null) });
        }

        [Fact]
        public void Qlog5IsIdentifiedAndConfigured()
        {
            using (var line = new SerialLine())
            {
                // The DataCollector answers with serial number 12345678; its third argument is
                // null here, while Qlog5ReadoutTests passes a telegram file path.
                new DataCollector(line.Device, 12345678, null).Start();

                var identification = new DeviceIdentification();
                // Error is the assertion's message, so a failed identification reports why it
                // failed.
                Assert.True(identification.Identify(line.Host, CancellationToken.None), identification.Error.ToString());

                var id = identification.DataCollectorId;
                Assert.Equal("Q log 5.5", id.Name);
                Assert.Equal(12345678, id.SerialNumber);
                Assert.Equal("0813.0001.0020", id.AlbatrosId);

                var configuration = CreateFinder().GetConfiguration(id);
                // This albatros id offers S1, C1 and alternating S1xC1, and the collector is
                // identified by its serial number as text.
                Assert.Equal(new[] { WirelessMBusModes.S1, WirelessMBusModes.C1, WirelessMBusModes.S1xC1 }, configuration.AvailableMBusModes);
                Assert.Equal("12345678", configuration.DataCollectorIdentification);
            }
        }

        /// <summary>
        /// Each row gives an albatros id, a serial number, the expected identification string (null
        /// when no configuration comes back) and the expected count of modes.
        /// </summary>
        [Theory]
        [InlineData("0813.0001.0010", 11000255, "00FF", 3)]     // V0.5: the primary address
        [InlineData("0813.0001.0010", 12000255, "12000255", 3)]
        [InlineData("0813.0001.0020", 11000255, "11000255", 3)]
        [InlineData("0811.0001.0010", 4711, "4711", 1)]         // WTZ.MB: S1 only
        [InlineData("0815.0001.0010", 4711, null, 0)]           // unsupported
        public void ConfigurationFollowsTheCollector(string albatrosId_, int serialNumber_, string identification_, int modes_)
        {
            // The name is "x" in every row, so any difference in the result comes from the
            // albatros id and the serial number.
            var configuration = CreateFinder().GetConfiguration(new DataCollectorId("x", serialNumber_, albatrosId_));

            // A null configuration marks an unsupported collector; both assertions map it to null
            // and 0 instead of dereferencing it.
            Assert.Equal(identification_, configuration == null ? null : configuration.DataCollectorIdentification);
            Assert.Equal(modes_, configuration == null ? 0 : configuration.AvailableMBusModes.Length);
        }

        [Fact]
        public async Task CollectorWakingUpLateIsIdentifiedOnARetry()
        {
            using (var line = new SerialLine())
            {
                // The first SND_NKE only wakes the collector up
                var task = Task.Factory.StartNew(() => new DeviceIdentification().Identify(line.Host, CancellationToken.None));
                // The test answers in place of the collector here: it reads exactly five bytes
                // from the device end, looping because Read may return fewer, while no
                // DataCollector is listening, so that first message goes unanswered.
                var wakeUp = new byte[5];
                for (var read = 0; read < wakeUp.Length; )
                    read += line.Device.Read(wakeUp, read, wakeUp.Length - read);
                Assert.Equal(new byte[] { 0x10, 0x40, 0xFE, 0x3E, 0x16 }, wakeUp);
                // Only now does a DataCollector start answering, so Identify can succeed only by
                // sending again.
                new DataCollector(line.Device, 12345678, null).Start();

                // WhenAny with a 15 s delay bounds the wait, so a hanging identification fails the
                // test instead of blocking it.
                Assert.Same(task, await Task.WhenAny(task, Task.Delay(15000)));
                Assert.True(await task);
            }
        }

        [Fact]
        public async Task CancelledBeforeTheStartIsNoSuccess()
        {
            // The token is created already cancelled, so IdentifyDevice is expected to give up
            // before identifying anything on COM7.
            var connectionData = new ConnectionData(new ComPortSearcher()) { Name = "COM7" };
            var result = await CreateFinder().IdentifyDevice(connectionData, new CancellationToken(true));

            Assert.Equal(DeviceIdentificationResult.UnableToIdentify, result.IdentificationResult);
            Assert.Equal(DeviceIdentificationErrors.Canceled, result.IdentificationError);
            // On cancellation the result carries no collector id in its connection parameters.
            Assert.Null(result.ConnectionParameters.DataCollectorId);
        }
    }

    // A class of its own, so that it runs alongside the others: the wake-up takes the code's 10 tries, 4.5 s apart.
    public class SilentCollectorIdentificationTests
    {
        [Fact]
        public void SilentCollectorGivesATimeoutAfterTheRetries()
        {
            using (var line = new SerialLine())
            {
                var watch = Stopwatch.StartNew();
                var identification = new DeviceIdentification();

                Assert.False(identification.Identify(line.Host, CancellationToken.None));
                Assert.Equal(DeviceIdentificationErrors.Timeout, identification.Error);
                // Ten tries 4.5 s apart come to about 45 s, hence the range of 40 to 50 s.
                Assert.InRange(watch.ElapsedMilliseconds, 40000, 50000);
            }
        }
    }
}
