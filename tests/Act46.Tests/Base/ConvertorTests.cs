/*
 * Checks CommonTools.Convertor on M-Bus data forms, both ways where it can: packed BCD numbers,
 * hex text, three-letter manufacturer codes and meter value text.
 */
using CommonTools;
using Xunit;

namespace Act46.Tests.Base
{
    public class ConvertorTests
    {
        /// <summary>
        /// Bytes are read low byte first, so 34 12 90 gives 901234. When signed, an F high nibble
        /// makes the value negative (34 12 F0 gives -1234). A nibble that is not a digit, such as
        /// A, gives long.MaxValue instead of an exception.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x42 }, false, 42L)]
        [InlineData(new byte[] { 0x34, 0x12, 0x90 }, false, 901234L)]
        [InlineData(new byte[] { 0x34, 0x12, 0xF0 }, true, -1234L)]
        [InlineData(new byte[] { 0x3A, 0x12 }, false, long.MaxValue)]
        [InlineData(new byte[] { 0x34, 0xF2 }, false, long.MaxValue)]
        public void BcdToInt64_ReadsDigitsLowByteFirst(byte[] bcd, bool signed, long expected)
        {
            Assert.Equal(expected, Convertor.BcdToInt64(bcd, signed));
        }

        [Fact]
        public void HexString_RoundTrip()
        {
            byte[] bytes = Convertor.HexStringToBytes(Convertor.RemoveSpaces("68 0b 0B 68\r\n08 FF"));
            Assert.Equal(new byte[] { 0x68, 0x0B, 0x0B, 0x68, 0x08, 0xFF }, bytes);
            Assert.Equal("68 0B 0B 68", Convertor.BytesToHexString(bytes, 4, true));
            Assert.Equal("680B0B6808FF", Convertor.BytesToHexString(bytes, bytes.Length, false));
        }

        /// <summary>
        /// Each letter is stored as its code minus 64 in 5 bits, first letter highest: S=19, I=9,
        /// E=5 gives 19*1024 + 9*32 + 5 = 0x4D25.
        /// </summary>
        [Theory]
        [InlineData(0x4D25, "SIE")]
        [InlineData(0x0442, "ABB")]
        [InlineData(0x686C, "ZCL")]
        public void ManufacturerId_RoundTrip(int id, string letters)
        {
            Assert.Equal(letters, Convertor.ToManufactureId((short)id));
            Assert.Equal(id, Convertor.ToManufacturerId(letters));
        }

        [Fact]
        public void MeterValueText_ReadBack()
        {
            string text = Convertor.ToExString(12.5, 3, Metric.EMetricPrefix.Kilo, 0, 99999999);
            MeterValue value = Convertor.ToDouble(text);
            Assert.Equal("12.500", text);
            Assert.Equal(12.5, value.Value);
            Assert.False(((MeterValue)Convertor.ToDouble("--")).IsDefined);
        }
    }
}
