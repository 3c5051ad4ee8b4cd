using System;

namespace CommonTools
{
    /// <summary>
    /// markers for values, that are not defined, when data is exchanged
    /// </summary>
    public static class DataExchange
    {
        /// <summary>
        /// a date, that is not defined
        /// </summary>
        public static readonly DateTime NotDefinedDate = DateTime.MinValue;

        /// <summary>
        /// the date a meter sends, when its error date is not set: every year, every month, day 31
        /// (all bits set in M-Bus type G), i.e. 0001-01-31 as DateTime
        /// </summary>
        public static readonly DateTime InvalidErrorDate = new DateTime(1, 1, 31);

        /// <summary>
        /// a time of day, that is not defined: the same instance as TimeOfDay.ErrorTime
        /// </summary>
        public static readonly TimeOfDay NotDefinedTime = TimeOfDay.ErrorTime;
    }
}
