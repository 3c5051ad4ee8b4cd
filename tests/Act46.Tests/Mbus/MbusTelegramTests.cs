/*
 * Parses M-Bus long frames into DescriptionItem lists, writes short and long frames back to bytes,
 * and checks both against hex telegrams. The CI 72 case gives only the user data to
 * MbusTelegramUserData72ReadStream. The LongFrame theory hands whole frames to MbusLongFrame. Both
 * results are searched by item id through the Find helper. The write theory builds each frame
 * type, writes it through MbusStreamWriter into a memory stream and compares the bytes as spaced
 * hex.
 */
using System;
using System.IO;
using System.Linq;
using CommonTools;
using MbusLib;
using Xunit;

namespace Act46.Tests.Mbus
{
    public class MbusTelegramTests
    {
        // RSP_UD, CI 72: ident 12345678, "ABC", heat; energy 123456 kWh, volume 12345.678 m3,
        // date/time 2025-12-31 14:30, fabrication number 87654321, energy 118899 kWh in storage 2
        const string MeterFrame = "68 2E 2E 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 0C 06 56 34 12 00 0C 13 78 56 34 12 04 6D 1E 0E 3F 3C 0C 78 21 43 65 87 8C 01 06 99 88 11 00 9B 16";

        /// <summary>
        /// Casts the non-generic list and returns the one item with that id. Single throws when no
        /// item or more than one item matches, so each lookup also asserts that the id is unique in
        /// the parse result.
        /// </summary>
        static DescriptionItem Find(System.Collections.IList list, int id)
        {
            return list.Cast<DescriptionItem>().Single(item_ => item_.Id == id);
        }

        [Fact]
        public void RspUd72_ParsesIntoDescriptionItems()
        {
            // as DeviceIdentification reads the user data behind C, A and CI
            byte[] frame = Convertor.HexStringToBytes(MeterFrame.Replace(" ", ""));
            // Strips the 68 L L 68 header, C, A and CI (7 bytes) and the checksum and stop byte
            // (2). Here L is 0x2E = 46, so the frame is 52 bytes and the user data is 52 - 9 = 43
            // bytes, starting at offset 7.
            int length = frame.Length - 9;
            var userData = new MbusTelegramUserData72ReadStream((byte)length);
            userData.Parse(new MbusStreamReader(frame, 7, length));

            Assert.True(userData.Valid);
            var list = userData.GetList();
            Assert.Equal("12345678", Find(list, MbusConst.LEVEL_1_DATA_ID).Value);
            Assert.Equal("ABC", Find(list, MbusConst.MANUFACTURER_ID).Value);
            Assert.Equal("4", Find(list, MbusConst.APPL_VER_SUB_TYPE_ID).Value);
            // The two actual values share FIELD_EXT_VALUE_RAW, so they are collected in telegram
            // order instead of through Find.
            var actual = list.Cast<DescriptionItem>().Where(item_ => item_.Id == MbusConst.FIELD_EXT_VALUE_RAW)
                .Select(item_ => item_.Value + " " + item_.MeasureUnit).ToArray();
            Assert.Equal(new[] { "123456 kWh", "12345.678 m3" }, actual);
            Assert.Equal("2025-12-31", Find(list, MbusConst.DATE_RES_M).Value);
            Assert.Equal("14:30", Find(list, MbusConst.JP_CURRENT_TIME_R).Value);
            Assert.True(Find(list, MbusConst.DATE_RES_M).Valid);
            Assert.Equal("87654321", Find(list, MbusConst.FACTORY_NR_SHORT).Value);
            // The storage 2 energy has its own id: the energy object id with PREFIX_VALUE ORed in.
            // Its storage number is read from the MbusValue behind the item.
            DescriptionItem historic = Find(list, (int)MbusConst.EOBJECT_ID.EnergyWhx | MbusConst.PREFIX_VALUE);
            Assert.Equal("118899", historic.Value);
            Assert.Equal(2, ((MbusValue)historic.Item).StorageNumber);
        }

        [Theory]
        // storage number 2 in the DIFE: a historic volume, not the actual value
        [InlineData("68 16 16 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 8C 01 13 22 22 00 00 ED 16", 0x20010, "2.222", "m3")]
        // one trailing idle filler 2F
        [InlineData("68 16 16 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 0C 13 78 56 34 12 2F 6B 16", 0x4005, "True", "")]
        // LVAR D2: negative BCD
        [InlineData("68 14 14 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 0D 13 D2 34 12 41 16", 0x30000, "-1.234", "m3")]
        // enhanced identification as BCD8
        [InlineData("68 15 15 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 0C 79 78 56 34 12 A2 16", 0x10079, "12345678", null)]
        // VIFE FB 11: 10^3 m3
        [InlineData("68 16 16 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 0C FB 11 05 00 00 00 26 16", 0x30000, "5000", "m3")]
        // CI 70 with its application error byte
        [InlineData("68 04 04 68 08 05 70 05 82 16", 0x4002, "5", "")]
        // VIFE FD 1C: baud rate, not the WiFi quality
        [InlineData("68 14 14 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 02 FD 1C 60 09 8D 16", 0x1011C, "2400", "Baud")]
        // VIF 39: 10^-5 m3/h, shown in litres per hour in both units
        [InlineData("68 12 12 68 08 05 72 78 56 34 12 43 04 01 04 2A 00 00 00 01 39 05 48 16", 0x30000, "0.05", "l/h", "liter per hour")]
        public void LongFrame_ItemHasValue(string hex, int id, string value, string unit, string longUnit = null)
        {
            var frame = new MbusLongFrame();
            frame.Parse(new MbusStreamReader(hex.Replace(" ", "")));

            DescriptionItem item = Find(frame.GetList(), id);
            Assert.Equal(value, item.Value);
            Assert.True(item.Valid);
            // A null unit, as in the enhanced identification case, skips the unit check. longUnit
            // defaults to null, so only the case that passes it checks MeasureUnitLong.
            if (unit != null)
                Assert.Equal(unit, item.MeasureUnit);
            if (longUnit != null)
                Assert.Equal(longUnit, ((MbusValue)item.Item).MeasureUnitLong);
        }

        [Theory]
        [InlineData("SND_NKE", "10 40 FE 3E 16")]
        [InlineData("REQ_UD2", "10 7B FE 79 16")]
        [InlineData("SND_UD_APR", "68 03 03 68 53 FE 50 A1 16")]
        [InlineData("RSP_UD_LONG", "68 04 04 68 08 05 71 A1 1F 16")]
        public void Frame_IsWrittenByteExact(string name, string hex)
        {
            MbusRWItemBase frame;
            switch (name)
            {
                case "SND_NKE": frame = new MbusSndNke(0xFE); break;
                case "REQ_UD2": frame = new MbusReqUd2(0xFE, true); break;
                case "SND_UD_APR": frame = new MbusSndUdApr(0xFE, false); break;
                // The default branch builds the RSP_UD long frame.
                default: frame = new MbusRspUdLong(5); break;
            }
            var stream = new MemoryStream();
            using (var writer = new MbusStreamWriter(stream))
            {
                frame.Write(writer);
            }
            // The bytes are read after the writer's using block, which works because
            // MemoryStream.ToArray still returns the data of a closed stream.
            // BitConverter.ToString gives dash-separated text such as 10-7B-FE-79-16, and
            // replacing the dashes matches the spaced InlineData.
            Assert.Equal(hex, BitConverter.ToString(stream.ToArray()).Replace('-', ' '));
        }
    }
}
