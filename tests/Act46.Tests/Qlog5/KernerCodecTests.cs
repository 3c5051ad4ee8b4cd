/*
 * Tests the SLIP and Kerner codecs. A SLIP round trip through a memory stream must escape and
 * restore END and ESC bytes. A frame split across two TCP writes must be read as one frame. The
 * Kerner transcoder must return null for unknown or short messages.
 */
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
            // Splits on single spaces and parses each token as hex, so a double space or an empty
            // string makes Convert.ToByte throw.
            return hex_.Split(' ').Select(b_ => Convert.ToByte(b_, 16)).ToArray();
        }

        [Fact]
        public void SlipEscapesEndAndEscAndReadsThemBack()
        {
            var wire = new MemoryStream();
            new SlipTranscoder(wire).Write(new MemoryStream(Hex("01 C0 DB 02")));
            // SLIP as in RFC 1055: END C0 becomes DB DC, ESC DB becomes DB DD, and END marks both
            // ends of the frame.
            Assert.Equal(Hex("C0 01 DB DC DB DD 02 C0"), wire.ToArray());

            wire.Position = 0;
            var reader = new SlipTranscoder(wire);
            reader.ReadNextFrame(CancellationToken.None, true);
            Assert.Equal(Hex("01 C0 DB 02"), reader.Frame.ToArray());
            // The decoded frame is rewound to position 0, ready to be read from the start.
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
                    // The leading C0 C0 holds an empty frame, which is skipped. The write ends on
                    // a bare ESC, whose DC follows only in the second write.
                    pair.Device.Write(Hex("C0 C0 02 0F DB"), 0, 5);
                    // The pause makes the second half arrive in a later read, so ReadNextFrame has
                    // to join the two parts.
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
        [InlineData("02 0B 01")]          // no parameter of this id registered
        [InlineData("02 0E 01")]          // shorter than the parameter
        [InlineData("02 0A 03")]          // unknown wireless M-Bus mode
        [InlineData("07 01")]             // unknown message type
        public void KernerIgnoresUnknownOrShortMessages(string frame_)
        {
            Assert.Null(new KernerTranscoder(new Qlog5Parameters().ParameterTranscoder).Read(new MemoryStream(Hex(frame_))));
        }
    }
}
