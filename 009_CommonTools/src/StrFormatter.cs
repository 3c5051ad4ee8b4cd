using System;
using System.Globalization;
using System.Threading;

namespace CommonTools
{
    /// <summary>
    /// String formatter that absorbs repeatitive formatting methods
    /// </summary>
    public static class StrFormatter
    {
        /// <summary>
        /// maximum number of allowed leading nulls.
        /// </summary>
        public const int MaxDigitPlaces = 30;

        /// <summary>
        /// Convert double to string, using the currently defined culture.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="decimalPlaces">number of decimal placed. If <= 0, no decimal separator is used</param>
        /// <returns>result string</returns>
        public static string Double(double value, int decimalPlaces)
        {
	        CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
	        NumberFormatInfo nfi = null;
	        if (ci != null)
	        {
		        if (ci.IsNeutralCulture)
		        {
			        // does only exist for neutral cultures (e.g. fr, de, en, ...), not for specific cultures like 'en-US'
			        CultureInfo[] ci2 = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
			        foreach (CultureInfo c in ci2)
			        {
				        if (c.Name.Contains(ci.Name))
				        {
					        ci = c;
					        break;
				        }
			        }
		        }

		        try
		        {
			        nfi = (NumberFormatInfo)ci.NumberFormat.Clone();
		        }
		        catch
		        {
			        ci = Thread.CurrentThread.CurrentCulture;
			        nfi = (NumberFormatInfo)ci.NumberFormat.Clone();
		        }
	        }

            return Double(value, decimalPlaces, nfi);
        }

        /// <summary>
        /// Convert double to string, using user defined NumericFormatProvider
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimalPlaces">number of decimal placed. If <= 0, no decimal separator is used</param>
        /// <param name="numericFormatProvider"></param>
        /// <returns></returns>
        public static string Double(double value, int decimalPlaces, NumberFormatInfo numericFormatProvider)
        {
	        string retString = "";

	        if (numericFormatProvider != null)
	        {
		        if (decimalPlaces >=0 && decimalPlaces <= 20)
		        {
			        string formatString = "";
			        for (int i = 0; i < decimalPlaces; i++)
			        {
				        formatString += "0";
			        }

			        string mask;

			        mask = string.Format("0{0}{1}", ".", formatString);

			        retString =  value.ToString(mask, numericFormatProvider);
		        }
		        else
		        {
			        retString = value.ToString();
			        retString = FillWithLeadingNull(retString, -1*decimalPlaces);
		        }
	        }

	        return retString;
        }

        /// <summary>
        /// prepend zero (0) as much as needed until the value has the desired digit places
        /// </summary>
        /// <param name="value">string, which should be filled</param>
        /// <param name="digitPlaces">number of digit places</param>
        /// <returns>filled string with leading nulls, if desired</returns>
        public static string FillWithLeadingNull(string value, int digitPlaces)
        {
	        string retValue = value;
	        if (value == null)
	        {
		        throw new ArgumentNullException("value");
	        }

	        if (digitPlaces > value.Length && digitPlaces < MaxDigitPlaces)
	        {
		        retValue = value.PadLeft(digitPlaces, '0');
	        }

	        return retValue;
        }

        /// <summary>
        /// static method, that converts a given meter value in a string, using default culture
        /// </summary>
        /// <param name="value">the meter value</param>
        /// <returns>result string</returns>
        public static string MeterValue(MeterValue value)
        {
            string retString = "";
	        if (value != null)
	        {
                retString = Double(value.Value, value.DecimalPlaces);
	        }

	        return retString;
        }

        /// <summary>
        /// static method, that converts a given meter value in a string, using specified
        /// culture
        /// </summary>
        /// <param name="value">the meter value</param>
        /// <param name="numericFormatProvider">the culture to be used</param>
        /// <returns>result string</returns>
        public static string MeterValue(MeterValue value, NumberFormatInfo numericFormatProvider)
        {
	        if (value == null)
	        {
		        throw new ArgumentNullException("value");
	        }
            if (numericFormatProvider == null)
            {
                throw new ArgumentNullException("numericFormatProvider");
            }

            return Double(value.Value, value.DecimalPlaces, numericFormatProvider); 
        }
    }
}
