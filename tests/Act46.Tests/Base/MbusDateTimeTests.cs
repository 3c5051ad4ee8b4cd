/*
 * Checks MbusDateTime validity and its text form through Convertor: a full date, a date whose year
 * and month are M-Bus "every" markers, impossible dates and a time of day. Parsing the text back
 * shows which parts the value holds and its repeat interval.
 */
using System;
using CommonTools;
using Xunit;

namespace Act46.Tests.Base
{
    public class MbusDateTimeTests
    {
        [Fact]
        public void Date_DayResolution_RoundTrip()
        {
            MbusDateTime date = new MbusDateTime(2024, 5, 31);
            // Printed this way, the date is plain yyyy-MM-dd; parsing it restores DayMonthYear
            // with a daily interval.
            string text = Convertor.ToExString(date, true, true);
            MbusDateTime read = Convertor.ToMbusDateTime(text);

            Assert.Equal("2024-05-31", text);
            Assert.Equal(MbusDateTime.EPartsIncluded.DayMonthYear, read.PartsIncluded);
            Assert.Equal(MbusDateTime.EDateIntervals.Day, read.DateIntervals);
            Assert.Equal(new DateTime(2024, 5, 31), read.ValueDateTime);
        }

        [Fact]
        public void EveryYearAndMonth_IsMonthlyInterval()
        {
            // M-Bus type G 0xFFFF: day 31, every month, every year (a date the meter has not set)
            MbusDateTime date = new MbusDateTime(2127, 15, 31);
            // Year 2127 and month 15 are the "every" markers. The text then shows year 1, month 1
            // and the suffix "@ym", only the day counts as included, and the parsed value carries
            // InvalidErrorDate instead of a real date.
            string text = Convertor.ToExString(date, true);

            Assert.True(date.Valid);
            Assert.Equal("0001-01-31 @ym", text);
            Assert.Equal(MbusDateTime.EPartsIncluded.Day, date.PartsIncluded);
            Assert.Equal(MbusDateTime.EDateIntervals.Month, Convertor.ToMbusDateTime(text).DateIntervals);
            Assert.Equal(DataExchange.InvalidErrorDate, Convertor.ToMbusDateTime(text).ValueDateTime);
        }

        /// <summary>
        /// 2023 is not a leap year, 13 is not a month and April has 30 days. Each case gives Valid
        /// false with no interval, and the same date as text parses to null.
        /// </summary>
        [Theory]
        [InlineData(2023, 2, 29)]
        [InlineData(2024, 13, 1)]
        [InlineData(2024, 4, 31)]
        public void Date_OutOfRange_IsInvalid(int year, int month, int day)
        {
            MbusDateTime date = new MbusDateTime(year, month, day);

            Assert.False(date.Valid);
            Assert.Equal(MbusDateTime.EDateIntervals.None, date.DateIntervals);
            Assert.Null(Convertor.ToMbusDateTime(string.Format("{0:0000}-{1:00}-{2:00}", year, month, day)));
        }

        [Fact]
        public void Time_HoursMinutesSeconds()
        {
            MbusDateTime time = new MbusDateTime(23, 59, 58, 0);
            string text = Convertor.ToExString(time, true, true);

            Assert.Equal("23:59:58", text);
            Assert.Equal(new DateTime(1, 1, 1, 23, 59, 58), Convertor.ToMbusDateTime(text).ValueDateTime);
            Assert.False(new MbusDateTime(24, 0, 0, 0).Valid);
        }
    }
}
