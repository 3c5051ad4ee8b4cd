using System;
using System.IO;
using System.Linq;
using System.Threading;
using Bravovo.Device.Qlog5.Parameters;
using Bravovo.Protocol.Kerner;
using Bravovo.Protocol.Kerner.Slip;
using Xunit;

namespace Act46.Tests.Qlog5
{
    public class KernerCodecTests
    {
        private static byte[] Hex(string hex_)
        {
            return hex_.Split(' ').Select(b_ => Convert.ToByte(b_, 16)).ToArray();
        }

        [Fact]
        public void SlipEscapesEndAndEscAndReadsThemBack()
        {
            var wire = new MemoryStream();
            new SlipTranscoder(wire).Write(new MemoryStream(Hex("01 C0 DB 02")));
            Assert.Equal(Hex("C0 01 DB DC DB DD 02 C0"), wire.ToArray());

            wire.Position = 0;
            var reader = new SlipTranscoder(wire);
            reader.ReadNextFrame(CancellationToken.None, true);
            Assert.Equal(Hex("01 C0 DB 02"), reader.Frame.ToArray());
            Assert.Equal(0, reader.Frame.Position);
        }

        [Fact]
        public void SlipFrameSplitAcrossReadsIsJoined()
        {
            using (var pair = new LoopbackPair())
            {
                var reader = new SlipTranscoder(pair.Host);
                var writer = new Thread(() =>
                {
                    pair.Device.Write(Hex("C0 C0 02 0F DB"), 0, 5);
                    Thread.Sleep(200);
                    pair.Device.Write(Hex("DC 07 C0"), 0, 3);
                });
                writer.Start();

                reader.ReadNextFrame(CancellationToken.None, true);
                writer.Join();

                Assert.Equal(Hex("02 0F C0 07"), reader.Frame.ToArray());
            }
        }

        [Theory]
        [InlineData("02 0F 55", typeof(BatteryChargeLevelInPercentParameter))]
        [InlineData("02 0B 01", null)]          // no parameter of this id registered
        [InlineData("02 0E 01", null)]          // shorter than the parameter
        [InlineData("02 0A 03", null)]          // unknown wireless M-Bus mode
        [InlineData("02 FF 00 00", typeof(StatusMessage))]
        [InlineData("03 C4 44 43 04 78 56 34 12 01 07 7A 2A 00 00 00", typeof(MBusMessage))]
        [InlineData("07 01", null)]             // unknown message type
        public void KernerReadsKnownMessagesOnly(string frame_, Type expected_)
        {
            var message = new KernerTranscoder(new Qlog5Parameters().ParameterTranscoder).Read(new MemoryStream(Hex(frame_)));

            Assert.Equal(expected_, message == null ? null : message.GetType());
        }

        [Fact]
        public void KernerMBusMessageFields()
        {
            var message = (MBusMessage)new KernerTranscoder(new Qlog5Parameters().ParameterTranscoder).Read(new MemoryStream(Hex("03 C4 44 43 04 78 56 34 12 01 07 7A 2A 00")));

            Assert.Equal(-60, message.ReceivedSignalStrength);
            Assert.Equal(0x44, message.Control);
            Assert.Equal(0x0443, message.ManufacturerId);
            Assert.Equal(0x12345678u, message.Address);
            Assert.Equal(0x01, message.Version);
            Assert.Equal(0x07, message.DeviceType);
            Assert.Equal(0x7A, message.ControlInformation);
            Assert.Equal(Hex("2A 00"), message.Payload);
        }
    }
}
