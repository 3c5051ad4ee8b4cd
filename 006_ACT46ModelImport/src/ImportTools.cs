/*
 * Static helpers that test raw text as a date, number, integer or fixed-pattern user number, and
 * that cut strings to a length. Most of them report a failed test through a Tracer event before
 * returning false, so callers need only the boolean. CheckDateTime with a culture instead turns a
 * format error into an ApplicationException. CheckNumericFormat combines IsNumeric and IsInteger
 * with separator-position checks, and the column decimal checks rely on it.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;
using EventManager;

namespace ACT46ModelImport
{
    public static class ImportTools
    {
        /// <summary>
        /// Parses with the current culture; any exception yields false, and nothing is traced.
        /// </summary>
        public static bool CheckDateTime(string value)
        {
            try
            {
                var date = Convert.ToDateTime(value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true or throws: a FormatException becomes an ApplicationException whose message
        /// carries the value, the culture name and the parser's message, while other exceptions
        /// pass through unchanged.
        /// </summary>
        public static bool CheckDateTime(string value, CultureInfo culture)
        {
            try
            {
                var date = Convert.ToDateTime(value, culture);
                return true;
            }
            catch (FormatException e)
            {
                throw new ApplicationException(string.Format(MultiLang.ml.ml_string(19, "Falsches Datums- oder Zeitformat: {0} Culture: {1} {2}"), value, culture.Name, e.Message));
            }
        }

        /// <summary>
        /// Truncates to predefinedLength and traces how many characters were dropped: "abcdef" with
        /// 4 gives "abcd" and a note of 2. Null comes back as null, and a failure such as a
        /// negative length returns an empty string.
        /// </summary>
        public static string CutLongerAs(string s, int predefinedLength)
        {
            try
            {
                if (s == null)
                {
                    return s;
                }
                int actualTextLenght = s.Length;
                if (actualTextLenght > predefinedLength)
                {
                    string strTemp = s.Remove(predefinedLength, actualTextLenght - predefinedLength);
                    Tracer.OnTypACutInfo(MethodInfo.GetCurrentMethod(), new TracerEventArgs("Der String wurde um " + (actualTextLenght - predefinedLength) + " Zeichen gekürzt."));
                    return strTemp;
                }
                return s;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Matches four, ten, two, four and one digits joined by hyphens across the whole string,
        /// where \Z still allows one trailing newline. A null argument raises
        /// ArgumentNullException, which the ArgumentException catch traces before returning false.
        /// </summary>
        public static bool CheckNutzerNummerWmd(string s)
        {
            Match nutzerNummer = null;

            try
            {
                nutzerNummer = Regex.Match(s, @"\A\d{4}-\d{10}-\d{2}-\d{4}-\d\Z");

                if (nutzerNummer.Success)
                {
                    return true;
                }
                Tracer.OnNutzernummerError(MethodBase.GetCurrentMethod(), new TracerEventArgs(s));
                return false;
            }
            catch (ArgumentException e)
            {
                Tracer.OnNutzernummerError(MethodBase.GetCurrentMethod(), new TracerEventArgs(s + e.Message));
                return false;
            }
        }

        //Prüft, ob der entsprechende String eine Zahl enthält und gibt im Erfolgsfall true, sonst false zurück
        public static bool IsNumeric(object ausdruck, NumberFormatInfo info)
        {
            double puffer;
            // NumberStyles.Number allows surrounding white space, a leading or trailing sign, and
            // the decimal and group separators of info; a null info falls back to the current
            // culture.
            bool istZahl = double.TryParse(Convert.ToString(ausdruck), NumberStyles.Number, info, out puffer);
            if (!istZahl)
            {
                Tracer.OnNumericError(MethodBase.GetCurrentMethod(), new TracerEventArgs("Falsche Nummer: " + ausdruck));
            }
            return istZahl;
        }

        //Prüfung auf Integer, alle anderen Falls return false
        public static bool IsInteger(object ausdruck)
        {
            int puffer;
            // NumberStyles.None accepts digits only, so a sign, space or separator fails, as does
            // a value beyond the int range.
            bool istZahl = int.TryParse(Convert.ToString(ausdruck), NumberStyles.None, NumberFormatInfo.InvariantInfo, out puffer);
            if (!istZahl)
            {
                Tracer.OnIntegerError(MethodBase.GetCurrentMethod(), new TracerEventArgs("Kein Integer Wert : " + ausdruck));
            }
            return istZahl;
        }

        //Prüft, ob der entsprechende String ein gültige(s) Datum oder Zeitangabe enthält
        //Ja: true und Nein: false
        public static bool IsDateTime(object ausdruck, DateTimeFormatInfo info)
        {
            DateTime puffer;
            // Uses the patterns of info, or of the current culture when info is null; the parsed
            // value itself is discarded.
            bool istZahl = DateTime.TryParse(Convert.ToString(ausdruck), info, DateTimeStyles.None, out puffer);
            if (!istZahl)
            {
                Tracer.OnDateError(MethodBase.GetCurrentMethod(), new TracerEventArgs("Dies ist kein gültige(s) Datum oder Zeitangabe : " + ausdruck));
            }
            return istZahl;
        }

        //for placesBeforeDecimalPoint the value should be of type 7,2 
        public static bool CheckNumericFormat(string s, int placesBeforeDecimalPoint, int placesAfterDecimalPoint,
                                              NumberFormatInfo formatinfo)
        {
            if (s == null || formatinfo == null)
            {
                return false;
            }

            int stringLength = s.Length;

            string strDecPoint = formatinfo.NumberDecimalSeparator;
            // The separator position counts every character before it, so a sign or a group
            // separator uses up integer places.
            int decPoint = s.IndexOf(strDecPoint, 0);

            if (!IsNumeric(s, formatinfo))
            {
                return false;
            }

            // With no fraction places the text must be plain digits and at most
            // placesBeforeDecimalPoint long: with 5 places "12345" passes, while "123456" and
            // "12,5" fail.
            if (placesAfterDecimalPoint == 0 && !IsInteger(s))
            {
                return false;
            }

            if (placesAfterDecimalPoint <= 0) //wenn kein DecimalPoint eingesetzt wurde
            {
                if (stringLength > placesBeforeDecimalPoint)
                    return false;
            }

            if (placesAfterDecimalPoint > 0)
            {
                // With 7 and 2 places and a comma separator, "1234567,12" passes, "12345678,1"
                // fails here, and "1,123" fails below on its three fraction digits.
                if ((decPoint < 0 ? stringLength : decPoint) > placesBeforeDecimalPoint) //..dann soll hier die int prüfung eingesetzt werden
                {
                    return false;
                }

                if (decPoint >= 0)
                {
                    if (stringLength - (decPoint + 1) > placesAfterDecimalPoint)
                    {
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Schneideauf nach der letzten Ortsangabe
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        private static string GetExceptionType(Exception ex)
        {
            string s = ex.GetType().ToString();

            return s.Substring(s.LastIndexOf('.') + 1);
        }
    }
}
