/*
 * Holds the column indices of the AHW layout as integer constants numbered 0 to 31 with no gaps.
 * Each AHW column class returns its constant from both Id and Position. AhwColumnsDefinition adds
 * the columns in this same order, so the numbering here fixes where every field sits.
 */
namespace ACT46ModelImport.Ahw
{
    public class AhwColumns
    {
        #region Public Constructors

        /// <summary>
        /// The constructor does nothing, because the values are consts and are read through the
        /// type name.
        /// </summary>
        public AhwColumns()
        {
        }

        #endregion Public Constructors

        #region Public Fields

        /// <summary>
        /// A new column needs a new constant here and a matching Add in AhwColumnsDefinition.
        /// Reusing a value would give two columns the same Id and Position.
        /// </summary>
        public const int USER_NUMBER = 0;
        public const int CUSTOMER_NUMBER = 1;
        public const int HIRER_NAME = 2;
        public const int STREET_NAME = 3;
        public const int CITY_NAME = 4;
        public const int TELEPHONE_NUMBER = 5;
        public const int PLACE_NAME = 6;
        public const int ROOM_DESCRIPTION = 7;
        public const int DEVICE_NUMBER = 8;
        public const int SEQUENTIAL_NUMBER = 9;
        public const int DEVICE_KIND = 10;
        public const int LAST_METER_READING = 11;
        public const int ESTIMATED_MARK = 12;
        public const int DEVICE_MULTIPLIER = 13;
        public const int AGENT_NAME = 14;
        public const int METER_READING_DATE = 15;
        public const int METER_READING_START_TIME = 16;
        public const int METER_READING_END_TIME = 17;
        public const int NOTIFICATION_DATE = 18;
        public const int HEAT_COST_ALLOCATOR_ID = 19;
        public const int PLACE_NOTE = 20;
        public const int DEVICE_NOTE = 21;
        public const int METER_READING_TYPE = 22;
        public const int LONG_DEVICE_NUMBER = 23;
        public const int DEVICE_TYPE = 24;
        public const int BILLING_ID = 25;
        public const int METER_READING_VALUE = 26;
        public const int CONSUMPTION_VALUE = 27;
        public const int DISMOUNTING_DATE = 28;
        public const int DISMOUNTING_STATE = 29;
        public const int MOUNTING_DATE = 30;
        public const int MOUNTING_STATE = 31;

        #endregion Public Fields
    }
}
