namespace CommonTools
{
    /// <summary>
    /// Metric helper methods and definitions
    /// </summary>
    public static class Metric
    {
        /// <summary>
        /// Enumeration of available prefixes of the metric system.	
        /// </summary>
        public enum EMetricPrefix
        {
            /// <summary>
            /// 10^12
            /// </summary>
            Tera = 12,

            /// <summary>
            /// 10^9
            /// </summary>
            Giga = 9,

            /// <summary>
            /// 10^7
            /// </summary>
            MegaDeca = 7,

            /// <summary>
            /// 10^6
            /// </summary>
            Mega = 6,

            /// <summary>
            /// 10^4
            /// </summary>
            KiloDeca = 4,

            /// <summary>
            /// 10^3
            /// </summary>
            Kilo = 3,

            /// <summary>
            /// 10^2
            /// </summary>
            Hecto = 2,

            /// <summary>
            /// 10^1
            /// </summary>
            Deca = 1,

            /// <summary>
            /// 10^0
            /// </summary>
            None = 0,

            /// <summary>
            /// 10^-1
            /// </summary>
            Deci = -1,

            /// <summary>
            /// 10^-2
            /// </summary>
            Centi = -2,

            /// <summary>
            /// 10^-3
            /// </summary>
            Milli = -3,

            /// <summary>
            /// 10^-4
            /// </summary>
            MilliDeci = -4,

            /// <summary>
            /// 10^-6
            /// </summary>
            Micro = -6,

            /// <summary>
            /// 10^-7
            /// </summary>
            MicroDeci = -7,

            /// <summary>
            /// 10^-9
            /// </summary>
            Nano = -9,

            /// <summary>
            /// 10^-12
            /// </summary>
            Pico = -12,
        }

        public const int MetricPrefixModulo = 3;

        /// <summary>
        /// static method to return the short string, representing the metric prefix
        /// </summary>
        /// <param name="metricPrefix">the metric prefix to use</param>
        /// <returns>a string, referresing to the given metric prefix</returns>
        public static string GetShortMetricPrefix(EMetricPrefix metricPrefix)
        {
	        string retValue = string.Empty;

	        switch (metricPrefix)
	        {
	        case EMetricPrefix.Tera:
		        retValue = "T";
		        break;

	        case EMetricPrefix.Giga:
		        retValue = "G";
		        break;

	        case EMetricPrefix.Mega:
		        retValue = "M";
		        break;

	        case EMetricPrefix.Kilo:
		        retValue = "k";
		        break;

	        case EMetricPrefix.Hecto:
		        retValue = "h";
		        break;

	        case EMetricPrefix.Deca:
		        retValue = "da";
		        break;

	        case EMetricPrefix.None:
		        retValue = string.Empty;
		        break;

	        case EMetricPrefix.Deci:
		        retValue = "d";
		        break;

	        case EMetricPrefix.Centi:
		        retValue = "c";
		        break;

	        case EMetricPrefix.Milli:
		        retValue = "m";
		        break;

	        case EMetricPrefix.Micro:
		        retValue = "μ";
		        break;

	        case EMetricPrefix.Nano:
		        retValue = "n";
		        break;

	        case EMetricPrefix.Pico:
		        retValue = "p";
		        break;

	        default:
		        throw new System.ArgumentOutOfRangeException();
	        }

	        return retValue;
        }

        /// <summary>
        /// static method to return the long string, representing the metric prefix
        /// </summary>
        /// <param name="metricPrefix">the metric prefix to use</param>
        /// <returns>a string, referresing to the given metric prefix</returns>
        public static string GetLongMetricPrefix(EMetricPrefix metricPrefix)
        {
	        string retValue = string.Empty;

	        switch (metricPrefix)
	        {
	        case EMetricPrefix.Tera:
		        retValue = "tera";
		        break;

	        case EMetricPrefix.Giga:
		        retValue = "giga";
		        break;

	        case EMetricPrefix.Mega:
		        retValue = "mega";
		        break;

	        case EMetricPrefix.Kilo:
		        retValue = "kilo";
		        break;

	        case EMetricPrefix.Hecto:
		        retValue = "hecto";
		        break;

	        case EMetricPrefix.Deca:
		        retValue = "deca";
		        break;

	        case EMetricPrefix.None:
		        retValue = string.Empty;
		        break;

	        case EMetricPrefix.Deci:
		        retValue = "deci";
		        break;

	        case EMetricPrefix.Centi:
		        retValue = "centi";
		        break;

	        case EMetricPrefix.Milli:
		        retValue = "milli";
		        break;

	        case EMetricPrefix.Micro:
		        retValue = "micro";
		        break;

	        case EMetricPrefix.Nano:
		        retValue = "nano";
		        break;

	        case EMetricPrefix.Pico:
		        retValue = "pico";
		        break;

	        default:
		        throw new System.ArgumentOutOfRangeException();
	        }
	        return retValue;
        }
    }
}
