/*
 * Holds the library's numeric codes: sub-type ids, export ids and EOBJECT_ID values. Each
 * EOBJECT_ID is a low code byte OR-ed with bit-flag constants for code table, value width, plain
 * text, actual, date and time prefixes and RWM date kinds. For example, ErrorFlag is CODE_TABLE11
 * | 0x17 = 0x117, and ErrorFlag2 adds PREFIX_ACTUAL to give 0x10117. A static constructor fills
 * two lookup sets, which IsValue and IsDate then test. IsMonthCode and GetMonth read a four-bit
 * range field in bits 20 to 23 of a code.
 */
using System;
using System.Collections.Generic;

namespace MbusLib {
    /// <summary>
    /// constant values for mbus tileds lib
    /// </summary>
    public static class MbusConst {

        /// <summary>
        /// In decimal these are 8, 26 and 55; two separate ids carry the smoke-detector label.
        /// </summary>
        public enum ESUB_TYPE_ID : uint {
            HKVE = 0x08,        // heat cost allocator
            RWM = 0x1a,         // smoke detector
            RWM_DEV = 0x37      // smoke detector
        }

        /// <summary>
        /// Property exports are PREFIX_PROPERTY (0x4000) plus an index. For example,
        /// UserData70Valid = 0x4001, UserData72Status = 0x400C, and the three RWM entries are
        /// 0x401E to 0x4020, with indexes 28 and 29 not used. The Actual entries add prefixes
        /// instead: ActualValue = 0x10000 + 0x20000 = 0x30000, ActualDate = 0x50000 and ActualTime
        /// = 0x90000. Because all property values stay below 0x10000, they never overlap the Actual
        /// ones.
        /// </summary>
        public enum EXPORT_ID : uint {
            /// <summary>
            /// The int constant sums are positive, so they convert to the uint underlying type at
            /// compile time.
            /// </summary>
            UserData70Valid = PREFIX_PROPERTY + 1
            , UserData70ApplicationErrorCode = PREFIX_PROPERTY + 2
            , UserData71Valid = PREFIX_PROPERTY + 3
            , UserData71AlarmState = PREFIX_PROPERTY + 4
            , UserData72Valid = PREFIX_PROPERTY + 5
            , UserData72Ident = PREFIX_PROPERTY + 6
            , UserData72ManufacturerId = PREFIX_PROPERTY + 7
            , UserData72Signature = PREFIX_PROPERTY + 8
            , UserData72Version = PREFIX_PROPERTY + 9
            , UserData72DeviceType = PREFIX_PROPERTY + 10
            , UserData72AccessNumber = PREFIX_PROPERTY + 11
            , UserData72Status = PREFIX_PROPERTY + 12
            , ShortFrameValid = PREFIX_PROPERTY + 13
            , ShortFrameCfield = PREFIX_PROPERTY + 14
            , ShortFrameAfield = PREFIX_PROPERTY + 15
            // Walk-by data set export start
            , WbdsValid = PREFIX_PROPERTY + 16
            , WbdsId = PREFIX_PROPERTY + 17
            , WbdsAccessNumber = PREFIX_PROPERTY + 18
            , WbdsStatus = PREFIX_PROPERTY + 19
            , WbdsTimeToNextSync = PREFIX_PROPERTY + 20
            , WbdsSemiSyncTxInterval = PREFIX_PROPERTY + 21
            , WbdsErrorDate = PREFIX_PROPERTY + 22
            , WbdsCutOffDate = PREFIX_PROPERTY + 23
            , WbdsValueCutOffDate = PREFIX_PROPERTY + 24
            , WbdsLastMonthEndDate = PREFIX_PROPERTY + 25
            , WbdsLastMonthEndValue = PREFIX_PROPERTY + 26
            , WbdsRawMonthValues = PREFIX_PROPERTY + 27
            // Walk-by data set export end
            , ActualValue = PREFIX_ACTUAL + PREFIX_VALUE
            , ActualDate = PREFIX_ACTUAL + PREFIX_DATE
            , ActualTime = PREFIX_ACTUAL + PREFIX_TIME
            , UserDataRWMDismantleCounter = PREFIX_PROPERTY + 30
            , UserDataRWMFunctenTestCounter = PREFIX_PROPERTY + 31
            , UserDataRWMAletCounter = PREFIX_PROPERTY + 32
        }

        /// <summary>
        /// Enum holds the object ids of the different mbus values
        /// </summary>
        public enum EOBJECT_ID : uint {
            // unknown field
            Default = uint.MaxValue
            // fields table 09
            , EnergyWhx = (CODE_TABLE09 | 0x00) // All energies < 100 kWh, i.e. Wh, kJ, J
            , EnergyWhBig = (VALUE_INT64 | CODE_TABLE09 | 0x00) // All energies > 999,9 Wh
            , EnergyJx = (CODE_TABLE09 | 0x08)
            , Volume = (CODE_TABLE09 | 0x10) // All <1m3 volumes
            , Mass = (CODE_TABLE09 | 0x18) // All masses < 1000 kg
            , Power = (CODE_TABLE09 | 0x28) // All powers < 100 kW
            , PowerPerHour = (CODE_TABLE09 | 0x30) // All powers per hour < 100 kW/h
            , VolumeFlowPerHour = (CODE_TABLE09 | 0x38) // All volume flows per hour < 1 m3/h
            , VolumeFlowPerMin = (CODE_TABLE09 | 0x40) // All volume flows per min < 1 m3/min
            , VolumeFlowPerSec = (CODE_TABLE09 | 0x48) // All volume flows per sec < 1 l/s
            , MassFlow = (CODE_TABLE09 | 0x50) // All mass flows < 1000 kg/h
            , FlowTemperatureC = (CODE_TABLE09 | 0x58) // Temperature flow in celsius < 1000 °C
            , ReturnTemperatureC = (CODE_TABLE09 | 0x5C) // Temperature return in celsius < 1000 °C
            , TemperatureDifferenceK = (CODE_TABLE09 | 0x60) // Temperature temperature in kelvin < 1000 °C
            , ExternalTemperatureC = (CODE_TABLE09 | 0x64) // External temperature in celsius < 1000 °C
            , PressureBar = (CODE_TABLE09 | 0x68) // Pressure < 1000 bar
            , Date = CODE_TABLE09 | 0x6C
            , DateTime = CODE_TABLE09 | 0x6D
            , Time = (VALUE_INT24 | CODE_TABLE09 | 0x6D) // Time in seconds
            , UnitsHCA = CODE_TABLE09 | 0x6E
            , FabricationNumber = CODE_TABLE09 | 0x78
            , FabricationNumberCALLENOR = (VALUE_INT64 | CODE_TABLE11 | 0x79)
            , EnhancedIdentification = CODE_TABLE09 | 0x79
            , OnTime = CODE_TABLE09 | 0x20
            , OperatingTime = CODE_TABLE09 | 0x24 // Hour counter in 3 bytes encoded as bcd
            , AveragingDuration = CODE_TABLE09 | 0x70
            , ActuallyDuration = CODE_TABLE09 | 0x74
            , AccessNumber = (CODE_TABLE11 | 0x08)
            , AccessNumber2 = (PREFIX_ACTUAL | CODE_TABLE11 | 0x08)
            , DeviceType = (CODE_TABLE11 | 0x09)
            , Manufacturer = (CODE_TABLE11 | 0x0A)
            , ParameterSetIdent = (CODE_TABLE11 | 0x0B) // Counter of CALLENOR
            , ModelVersion = (CODE_TABLE11 | 0x0C)
            , HardwareVersion = (CODE_TABLE11 | 0x0D)
            , BaudRate = (CODE_TABLE11 | 0x1C) // baud rate readout
            , ErrorFlag = (CODE_TABLE11 | 0x17) // Message error flags
            , ErrorFlag2 = (PREFIX_ACTUAL | CODE_TABLE11 | 0x17)
            , RemoteControl = (CODE_TABLE11 | 0x1F) // remote enable/disable readout
            , SizeOfStorageBlock = (CODE_TABLE11 | 0x22)
            , StorageIntervalMonths = (CODE_TABLE11 | 0x28)
            , DurationSinceLastReadout = (CODE_TABLE11 | 0x2C)
            , WiFiQuality = (CODE_TABLE11 | 0x71)
            , ListeningWindowManagementDataTypeL = (CODE_TABLE11 | 0x73)

            // fields table 11
            , EnergyMWh = (CODE_TABLE12 | 0x00)
            , ReactiveEnergyKVARh = (CODE_TABLE12 | 0x02)
            , EnergyGJ = (CODE_TABLE12 | 0x08)
            , VolumeKM3 = (CODE_TABLE12 | 0x10)
            , MassT = (CODE_TABLE12 | 0x18)
            , VolumeFeet3 = (CODE_TABLE12 | 0x21)
            
            // fields table 12
            , RWMErrorDate = (PREFIX_ERROR_TYPE | PREFIX_DATE | PREFIX_ACTUAL)
            , RWMDismantlementCounter = PREFIX_DATAPAINTEXT_RWM | 0x80
            , RWMFunctionTestCounter = PREFIX_DATAPAINTEXT_RWM | 0x100
            , RWMAlertCounter = PREFIX_DATAPAINTEXT_RWM | 0x200
            , RWMErrorInfo = (CODE_TABLEQUNDIS | PREFIX_PLAIN_TEXT | 0x7C)
            , RWMDismantleCounterDate = (PREFIX_RWM_DATE_DISM | PREFIX_RWM_DATE | PREFIX_ACTUAL)
            , RWMFunctenTestCounterDate = (PREFIX_RWM_DATE_FUNC | PREFIX_RWM_DATE | PREFIX_ACTUAL)
            , RWMAletCounterDate = (PREFIX_RWM_DATE_ALRT | PREFIX_RWM_DATE | PREFIX_ACTUAL)

            // fields code table bravovo
            , WbDSErrorDate = (CODE_TABLEQUNDIS | 0x70) // Creation date and time for frame
            , WbDSCutOffDate = (CODE_TABLEQUNDIS | 0x71) // Current cut off date and time (1st day of last month)
            , WbDSLastMonthEndDate = (CODE_TABLEQUNDIS | 0x72) // Month end date of last invoice month
            , PowerConsumptionMainBattery = (CODE_TABLEQUNDIS | 0x75)
            , ProductName = (CODE_TABLEQUNDIS | 0x76)
            , ErrorValue = (CODE_TABLEQUNDIS | 0x7F)
            , PlainText = (PREFIX_PLAIN_TEXT | 0x7C)
            , KTier = (CODE_TABLEQUNDIS | 0x6E)
            , CustomerLocation = (CODE_TABLE11 | 0x10)
            , WalkByDataSet = (CODE_TABLEQUNDIS | 0x5F)
            , BravovoMeterParameter = (CODE_TABLE11 | 0x66)
        }
        
        // code table 00
        public const int CODE_TABLE09 = 0x0000;
        // code table 01
        public const int CODE_TABLE11 = 0x0100;
        // code table 02
        public const int CODE_TABLE12 = 0x0200;
        // code table irrelevant
        public const int CODE_TABLEQUNDIS = 0x0400;
        
        // plain text
        public const int PREFIX_PLAIN_TEXT = 0x0800;
        // common int64 value
        public const int VALUE_INT64 = 0x1000;
        // common int24 value
        public const int VALUE_INT24 = 0x2000;
        
		// common property prefix
		public const int PREFIX_PROPERTY = 0x4000;
		// actual prefix
		public const int PREFIX_ACTUAL = 0x00010000;
		// actual value prefix
		public const int PREFIX_VALUE = 0x00020000;
		// actual date prefix
		public const int PREFIX_DATE = 0x00040000;
		// actual time prefix
		public const int PREFIX_TIME = 0x00080000;
		// actual rwm date prefix
		public const int PREFIX_RWM_DATE = 0x00100000;
        // actual rwm date dism prefix
		public const int PREFIX_RWM_DATE_DISM = 0x00200000;
		// actual rwm date func prefix
		public const int PREFIX_RWM_DATE_FUNC = 0x00400000;
		// actual rwm date alert prefix
		public const int PREFIX_RWM_DATE_ALRT = 0x00800000;
        // mbus error type
        public const int PREFIX_ERROR_TYPE = 0x01000000;
        // shift for range
        public const int PREFIX_RANGE_SHIFT = 20;
        // mask for range
        public const int PREFIX_RANGE_MASK = 0x00F00000;
        // prefix for user values
        public const int PREFIX_USER = 0x10000000;

        // prefix for rwm data package
        public const int PREFIX_DATAPAINTEXT_RWM = PREFIX_ACTUAL | PREFIX_PLAIN_TEXT | 0x7C;

        // item ids of GetList, as the device package reads them
        public const int LEVEL_1_DATA_ID = (int)EXPORT_ID.UserData72Ident;
        public const int MANUFACTURER_ID = (int)EXPORT_ID.UserData72ManufacturerId;
        public const int SIGNATURE = (int)EXPORT_ID.UserData72Signature;
        public const int VERSION_NUMBER = (int)EXPORT_ID.UserData72Version;
        public const int APPL_VER_SUB_TYPE_ID = (int)EXPORT_ID.UserData72DeviceType;
        public const int ACCESS_NUMBER = (int)EXPORT_ID.UserData72AccessNumber;
        public const int SEC_LVL_MFG_STATUS = (int)EXPORT_ID.UserData72Status;
        public const int FIELD_NUMBER_VALIDITY = (int)EXPORT_ID.ShortFrameValid;
        public const int APPL_VER_MANUFACTURER = (int)EOBJECT_ID.DeviceType;
        public const int APPL_VER_STATUS = (int)EOBJECT_ID.ErrorFlag;
        public const int ERROR_DATE = (int)EOBJECT_ID.WbDSErrorDate;
        public const int FIELD_INT_DATE_INTVL_K = (int)EOBJECT_ID.WbDSCutOffDate;
        public const int FIELD_EXT_DATE_INTVL_K = (int)EOBJECT_ID.WbDSLastMonthEndDate;
        public const int OFL_FIELD_ERROR_DATE = (int)EXPORT_ID.WbdsErrorDate;
        public const int OFL_FIELD_INT_DATE_INTVL_K = (int)EXPORT_ID.WbdsCutOffDate;
        public const int OFL_FIELD_EXT_DATE_INTVL_K = (int)EXPORT_ID.WbdsValueCutOffDate;
        public const int INT_STORING_DATE_INTR_HISTORY_K_FIRST_DATE = (int)EXPORT_ID.WbdsLastMonthEndDate;
        public const int FIELD_EXT_DATE_INTVL_K_LAST_MONTH = (int)EXPORT_ID.WbdsLastMonthEndValue;
        public const int FIELD_OPERATING_TIME = (int)EOBJECT_ID.OnTime | PREFIX_ACTUAL;
        public const int FACTORY_NR_SHORT = (int)EOBJECT_ID.FabricationNumber | PREFIX_ACTUAL;
        public const int JP_STATUS_PARAM_PARAMS_SET_IDENT = (int)EOBJECT_ID.ParameterSetIdent | PREFIX_ACTUAL;
        public const int JP_STATUS_PARAM_MODEL_VERSION = (int)EOBJECT_ID.ModelVersion | PREFIX_ACTUAL;
        public const int FIELD_ERROR_FLAGS = (int)EOBJECT_ID.ErrorFlag2;
        public const int JP_STATUS_PARAM_REMOTE_CONTROL = (int)EOBJECT_ID.RemoteControl | PREFIX_ACTUAL;
        public const int JP_SIG_QUAL_RX_LEV_LVL_RES0 = (int)EOBJECT_ID.WiFiQuality | PREFIX_ACTUAL;
        public const int FIELD_POWER_CONSUMPTION_MAIN_BATTERY = (int)EOBJECT_ID.PowerConsumptionMainBattery | PREFIX_ACTUAL;
        public const int JP_SPEC_LANG_OUTPUT = (int)EOBJECT_ID.PlainText | PREFIX_ACTUAL;
        public const int FIELD_EXT_VALUE_RAW = (int)EXPORT_ID.ActualValue;
        public const int DATE_RES_M = (int)EXPORT_ID.ActualDate;
        public const int JP_CURRENT_TIME_R = (int)EXPORT_ID.ActualTime;
        public const int DIFVIF_DESC_ERR_DATE_TIME_FIRST_CODE = (int)EOBJECT_ID.RWMErrorDate;
        public const int CATEGORY_FIELD_SUPPLIERINFORMATION = (int)EOBJECT_ID.RWMErrorInfo;
        public const int OL_FIELD_DISMANTLE_COUNTER = (int)EOBJECT_ID.RWMDismantlementCounter;
        public const int OL_FIELD_FUNCTION_TEST_COUNTER = (int)EOBJECT_ID.RWMFunctionTestCounter;
        public const int OL_FIELD_ALARMS_COUNTER = (int)EOBJECT_ID.RWMAlertCounter;
        public const int OL_FIELD_DISMANTLE_DATE = (int)EOBJECT_ID.RWMDismantleCounterDate;
        public const int OL_FIELD_FUNCTION_TEST_DATE = (int)EOBJECT_ID.RWMFunctenTestCounterDate;
        public const int OL_FIELD_ALARM_DATE = (int)EOBJECT_ID.RWMAletCounterDate;

		#region obj type collections
        /// <summary>
        /// value map with object id´s
        /// </summary>
        static private readonly Dictionary<EOBJECT_ID, bool> values;

        /// <summary>
        /// date map with object id´s
        /// </summary>
        static private Dictionary<EOBJECT_ID, bool> dates;
        #endregion

        /// <summary>
        /// static constructor to init date and value declaration
        /// </summary>
        static MbusConst() {
            // The static constructor runs once, before the first use of any static member, so
            // IsValue and IsDate always see filled maps. Only the presence of a key matters; every
            // stored bool is true.
            values = new Dictionary<EOBJECT_ID, bool>();
            dates = new Dictionary<EOBJECT_ID, bool>();

            // Indexer assignment rather than Add means a repeated key would overwrite instead of
            // throwing. Only measurement ids are listed, so Time, OperatingTime, AccessNumber,
            // ErrorFlag and the RWM counters are absent, and IsValue returns false for them.
            values[EOBJECT_ID.EnergyWhx] = true;
            values[EOBJECT_ID.EnergyWhBig] = true;
            values[EOBJECT_ID.EnergyJx] = true;
            values[EOBJECT_ID.Mass] = true;
            values[EOBJECT_ID.Power] = true;
            values[EOBJECT_ID.PowerPerHour] = true;
            values[EOBJECT_ID.VolumeFlowPerHour] = true;
            values[EOBJECT_ID.VolumeFlowPerMin] = true;
            values[EOBJECT_ID.VolumeFlowPerSec] = true;
            values[EOBJECT_ID.MassFlow] = true;
            values[EOBJECT_ID.FlowTemperatureC] = true;
            values[EOBJECT_ID.ReturnTemperatureC] = true;
            values[EOBJECT_ID.TemperatureDifferenceK] = true;
            values[EOBJECT_ID.ExternalTemperatureC] = true;
            values[EOBJECT_ID.PressureBar] = true;
            values[EOBJECT_ID.UnitsHCA] = true;
            values[EOBJECT_ID.EnergyMWh] = true;
            values[EOBJECT_ID.ReactiveEnergyKVARh] = true;
            values[EOBJECT_ID.EnergyGJ] = true;
            values[EOBJECT_ID.Volume] = true;
            values[EOBJECT_ID.VolumeKM3] = true;
            values[EOBJECT_ID.MassT] = true;
            values[EOBJECT_ID.VolumeFeet3] = true;

            // Only Date (0x6C) and DateTime (0x6D) are keys; Time (0x206D), RWMErrorDate and the
            // RWM counter-date ids are not, so IsDate is false for them, while IsCurrObjEqDate in
            // MbusCmdObj does accept Time.
            dates[EOBJECT_ID.Date] = true;
            dates[EOBJECT_ID.DateTime] = true;
        }

        /// <summary>
        /// test the given command object value, 
        /// if it contains a value
        /// </summary>
        /// <param name="objId">mbus command object id to test</param>
        /// <returns>state if value or not</returns>
        public static bool IsValue(EOBJECT_ID objId){
            // Default or any id not added in the static constructor returns false; an enum key
            // cannot be null, so this does not throw.
            return ( values.ContainsKey( objId ) );
        }

        /// <summary>
        /// test the given command object value, 
        /// if it contains a date
        /// </summary>
        /// <param name="objId">mbus command object id to test</param>
        /// <returns>state if value or not</returns>
        public static bool IsDate( EOBJECT_ID objId ) {
			// Same lookup as IsValue, against the dates map; for example IsDate(EOBJECT_ID.Time)
			// returns false.
			return ( dates.ContainsKey( objId ) );
        }

        /// <summary>
        /// check if it is monthscode
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool IsMonthCode(int code)
        {
            // The mask keeps bits 20 to 23 (0x00F00000), which fit inside a positive int, so > 0
            // is the same as "any range bit set". The RWM date prefixes lie in these bits:
            // RWMDismantleCounterDate = 0x200000 | 0x100000 | 0x10000 = 0x310000 gives true, while
            // ErrorFlag2 (0x10117) gives false.
            return ((code & PREFIX_RANGE_MASK) > 0);
        }

        /// <summary>
        /// get month from code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static int GetMonth(int code)
        {
            // Masks bits 20 to 23 and shifts them down, giving 0 to 15. Example: 0x310000 &
            // 0xF00000 = 0x300000, and shifted right by 20 that is 3; RWMFunctenTestCounterDate
            // gives 5, RWMAletCounterDate gives 9, and a code with no range bits gives 0.
            return ((code & PREFIX_RANGE_MASK) >> PREFIX_RANGE_SHIFT);
        }


        /// <summary>
        /// Takes the id as an int; ErrorFlag2 is 0x10117, well below int.MaxValue, so the cast in
        /// the comparison keeps its value.
        /// </summary>
        public static bool IsErrorFlag(int objectId_)
        {
            if (objectId_ == (int)MbusConst.EOBJECT_ID.ErrorFlag2)
                return true;

            // Plain ErrorFlag (0x117) lacks the PREFIX_ACTUAL bit and so ends up here, returning
            // false, as does every id other than ErrorFlag2.
            return false;
        }

    }
}
