using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace CommonTools
{
    /// <summary>
    /// conversions of M-Bus data: BCD, hex text, structs, manufacturer ids and the text form
    /// (ToExString) of values, that is read back by ToInt, ToLong, ToDouble and ToMbusDateTime
    /// </summary>
    public static class Convertor
    {
        /// <summary>
        /// two BCD digits to a number. Signed: a high nibble 0xF is the minus sign (M-Bus).
        /// returns sbyte.MaxValue, if a digit is not BCD
        /// </summary>
        public static sbyte Bcd2ToByte(byte value, bool signed)
        {
            long result = BcdToInt64(new byte[] { value }, signed);
            return result == long.MaxValue ? sbyte.MaxValue : (sbyte)result;
        }

        /// <summary>
        /// eight BCD digits to a number. returns int.MaxValue, if a digit is not BCD
        /// </summary>
        public static int Bcd8ToDWord(int value, bool signed)
        {
            long result = BcdToInt64(BitConverter.GetBytes(value), signed);
            return result == long.MaxValue ? int.MaxValue : (int)result;
        }

        /// <summary>
        /// BCD bytes, lowest byte first (M-Bus order), to a number. Signed: a high nibble 0xF of the
        /// last byte is the minus sign. returns long.MaxValue, if a digit is not BCD
        /// </summary>
        public static long BcdToInt64(byte[] data, bool signed)
        {
            long result = 0;
            bool negative = false;
            for (int i = data.Length - 1; i >= 0; i--)
            {
                int high = data[i] >> 4;
                int low = data[i] & 0x0f;
                if (signed && i == data.Length - 1 && high == 0x0f)
                {
                    negative = true;
                    high = 0;
                }
                if (high > 9 || low > 9)
                {
                    return long.MaxValue;
                }
                result = result * 100 + high * 10 + low;
            }
            return negative ? -result : result;
        }

        /// <summary>
        /// the biggest value, that BCD with the given number of digits can hold
        /// </summary>
        public static uint GetMaxBcdValue(int digits)
        {
            uint result = 0;
            for (int i = 0; i < digits; i++)
            {
                result = result * 10 + 9;
            }
            return result;
        }

        /// <summary>
        /// bytes to a struct with fixed layout
        /// </summary>
        public static T CopyBytesToStruct<T>(byte[] data)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                byte[] bytes = new byte[size];
                Array.Copy(data, bytes, Math.Min(size, data.Length));
                Marshal.Copy(bytes, 0, buffer, size);
                return (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// a struct with fixed layout to bytes
        /// </summary>
        public static byte[] CopyStructToBytes<T>(T data)
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] bytes = new byte[size];
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(data, buffer, false);
                Marshal.Copy(buffer, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }

        /// <summary>
        /// the first length bytes as hex text ("680B"), with a space after each byte, if withSpaces
        /// </summary>
        public static string BytesToHexString(byte[] data, int length, bool withSpaces)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < length && i < data.Length; i++)
            {
                if (withSpaces && i > 0)
                {
                    text.Append(' ');
                }
                text.Append(data[i].ToString("X2"));
            }
            return text.ToString();
        }

        /// <summary>
        /// hex text without spaces to bytes, two digits per byte
        /// </summary>
        public static byte[] HexStringToBytes(string text)
        {
            byte[] data = new byte[text.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = byte.Parse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return data;
        }

        /// <summary>
        /// the text without white space
        /// </summary>
        public static string RemoveSpaces(string text)
        {
            return Regex.Replace(text ?? string.Empty, @"\s", string.Empty);
        }

        /// <summary>
        /// M-Bus manufacturer id to its three letters: 5 bits each, 'A' = 1
        /// </summary>
        public static string ToManufactureId(short id)
        {
            char[] letters = new char[3];
            for (int i = 0; i < 3; i++)
            {
                letters[2 - i] = (char)('@' + ((id >> (5 * i)) & 0x1f));
            }
            return new string(letters);
        }

        /// <summary>
        /// three letters to the M-Bus manufacturer id, the inverse of ToManufactureId
        /// </summary>
        public static int ToManufacturerId(string id)
        {
            int result = 0;
            foreach (char letter in (id ?? string.Empty).ToUpperInvariant())
            {
                result = (result << 5) | ((letter - '@') & 0x1f);
            }
            return result;
        }

        public static string ToExString(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static string ToExString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// a meter value with its decimal places; metric prefix and additional multiplier are
        /// already part of the value and its measure unit
        /// </summary>
        public static string ToExString(double value, int decimalPlaces, Metric.EMetricPrefix metricPrefix, int multiplierAdditional, uint maxValue)
        {
            return value.ToString("F" + Math.Max(decimalPlaces, 0), CultureInfo.InvariantCulture);
        }

        public static string ToExString(MbusDateTime value, bool date)
        {
            return ToExString(value, date, false);
        }

        /// <summary>
        /// date as yyyy-MM-dd and / or time as HH:mm[:ss]; parts sent as "every" follow as letters
        /// after '@' (y, m, d, h, i, s), e.g. "0001-01-31 @ym"
        /// </summary>
        public static string ToExString(MbusDateTime value, bool date, bool time)
        {
            if (value == null || !value.Valid)
            {
                return string.Empty;
            }
            MbusDateTime.EPartsIncluded parts = value.PartsIncluded | value.EveryParts;
            StringBuilder text = new StringBuilder();
            StringBuilder every = new StringBuilder();
            if (date && (parts & MbusDateTime.EPartsIncluded.DayMonthYear) != 0)
            {
                text.Append(value.ValueDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                AppendEvery(every, value.EveryParts, MbusDateTime.EPartsIncluded.Year, 'y');
                AppendEvery(every, value.EveryParts, MbusDateTime.EPartsIncluded.Month, 'm');
                AppendEvery(every, value.EveryParts, MbusDateTime.EPartsIncluded.Day, 'd');
            }
            if (time && (parts & MbusDateTime.EPartsIncluded.HourMinuteSecond) != 0)
            {
                if (text.Length > 0)
                {
                    text.Append(' ');
                }
                bool seconds = (parts & MbusDateTime.EPartsIncluded.Second) != 0;
                text.Append(value.ValueDateTime.ToString(seconds ? "HH:mm:ss" : "HH:mm", CultureInfo.InvariantCulture));
                AppendEvery(every, value.EveryParts, MbusDateTime.EPartsIncluded.Hour, 'h');
                AppendEvery(every, value.EveryParts, MbusDateTime.EPartsIncluded.Minute, 'i');
                AppendEvery(every, value.EveryParts, MbusDateTime.EPartsIncluded.Second, 's');
            }
            if (every.Length > 0)
            {
                text.Append(" @").Append(every);
            }
            return text.ToString();
        }

        static void AppendEvery(StringBuilder every, MbusDateTime.EPartsIncluded everyParts, MbusDateTime.EPartsIncluded part, char letter)
        {
            if ((everyParts & part) != 0)
            {
                every.Append(letter);
            }
        }

        /// <summary>
        /// reads the text of ToExString(MbusDateTime, ...) back; null, if it is no date / time
        /// </summary>
        public static MbusDateTime ToMbusDateTime(string text)
        {
            Match match = Regex.Match(text ?? string.Empty,
                @"^\s*(?:(\d{4})-(\d{2})-(\d{2}))?\s*(?:(\d{2}):(\d{2})(?::(\d{2}))?)?\s*(?:@([ymdhis]+))?\s*$");
            if (!match.Success || (!match.Groups[1].Success && !match.Groups[4].Success))
            {
                return null;
            }
            int year = 1, month = 1, day = 1, hours = 0, minutes = 0, seconds = 0;
            MbusDateTime.EPartsIncluded parts = MbusDateTime.EPartsIncluded.NONE;
            if (match.Groups[1].Success)
            {
                year = int.Parse(match.Groups[1].Value);
                month = int.Parse(match.Groups[2].Value);
                day = int.Parse(match.Groups[3].Value);
                parts |= MbusDateTime.EPartsIncluded.DayMonthYear;
            }
            if (match.Groups[4].Success)
            {
                hours = int.Parse(match.Groups[4].Value);
                minutes = int.Parse(match.Groups[5].Value);
                parts |= MbusDateTime.EPartsIncluded.Hour | MbusDateTime.EPartsIncluded.Minute;
                if (match.Groups[6].Success)
                {
                    seconds = int.Parse(match.Groups[6].Value);
                    parts |= MbusDateTime.EPartsIncluded.Second;
                }
            }
            if (year < 1 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month)
                || hours > 23 || minutes > 59 || seconds > 59)
            {
                return null;
            }
            MbusDateTime.EPartsIncluded every = MbusDateTime.EPartsIncluded.NONE;
            foreach (char letter in match.Groups[7].Value)
            {
                every |= (MbusDateTime.EPartsIncluded)(1 << "ymdhis".IndexOf(letter));
            }
            return new MbusDateTime(new DateTime(year, month, day, hours, minutes, seconds), parts & ~every, every & parts);
        }

        /// <summary>
        /// text to int; int.MinValue, if it is no number
        /// </summary>
        public static int ToInt(string text)
        {
            int result;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            double value = ToDouble(text);
            return value == MeterValue.Default.Value || value < int.MinValue || value > int.MaxValue ? int.MinValue : (int)value;
        }

        /// <summary>
        /// text to long; digits gets the number of digits read. 0, if it is no number
        /// </summary>
        public static long ToLong(string text, out uint digits)
        {
            long result;
            text = (text ?? string.Empty).Trim();
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                digits = (uint)text.TrimStart('-', '+').Length;
                return result;
            }
            digits = 0;
            return 0;
        }

        /// <summary>
        /// text to double; the undefined value of MeterValue (-2e+31), if it is no number
        /// </summary>
        public static double ToDouble(string text)
        {
            double result;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return MeterValue.Default.Value;
        }
    }
}
