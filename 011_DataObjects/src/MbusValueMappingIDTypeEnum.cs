namespace DataObjects
{
    /// <summary>
    /// Ids of the MBUS_VALUE_MAPPING rows: the M-Bus object ids (MbusLib.MbusConst) that the MOB_Daten rows
    /// carry in Object_ID, named as in DevicePackage.GetFieldDisplayName.
    /// </summary>
    public enum MbusValueMappingIDTypeEnum
    {
        FabricationNumber = 65656,          // FACTORY_NR_SHORT
        OperatingTime = 65568,              // FIELD_OPERATING_TIME
        DeviceTypeAle = 65801,              // 0x10109 device type
        ModelVersionAle = 65804,            // JP_STATUS_PARAM_MODEL_VERSION
        ErrorFlag = 65815,                  // FIELD_ERROR_FLAGS
        WiFiQualityAle = 65905,             // JP_SIG_QUAL_RX_LEV_LVL_RES0
        // Werte im Stichtagsblock
        ErrorDate = 1136,                   // ERROR_DATE
        CutOffDate = 1137,                  // FIELD_INT_DATE_INTVL_K
        CutOffMeterReading = 1138,          // FIELD_EXT_DATE_INTVL_K
        BatteryStatusAle = 66677,           // FIELD_POWER_CONSUMPTION_MAIN_BATTERY
        // AHWFixDataTypeEnum
        Ident = 16390,                      // LEVEL_1_DATA_ID
        Manufacturer = 16391,               // MANUFACTURER_ID
        Signatur = 16392,                   // SIGNATURE
        Version = 16393,                    // VERSION_NUMBER
        DeviceType = 65803,                 // JP_STATUS_PARAM_PARAMS_SET_IDENT
        Medium = 16394,                     // APPL_VER_SUB_TYPE_ID
        AccessNumber = 16395,               // ACCESS_NUMBER
        Status = 16396,                     // SEC_LVL_MFG_STATUS
        Userdata72Valid = 16397,            // FIELD_NUMBER_VALIDITY
        // AHWMonthDataTypeEnum
        MonthErrorDate = 16406,             // OFL_FIELD_ERROR_DATE
        MonthCutOffDate = 16407,            // OFL_FIELD_INT_DATE_INTVL_K
        MonthCutOffMeterReading = 16408,    // OFL_FIELD_EXT_DATE_INTVL_K
        MonthCutOffDateMeterReading = 16409, // INT_STORING_DATE_INTR_HISTORY_K_FIRST_DATE
        MonthCutOffValueMeterReading = 16410, // FIELD_EXT_DATE_INTVL_K_LAST_MONTH
        // month codes: the month in bits 20 to 23 of the actual value id (MbusConst.IsMonthCode/GetMonth)
        MonthMeterReading1 = ActualValue | (1 << 20),
        MonthMeterReading2 = ActualValue | (2 << 20),
        MonthMeterReading3 = ActualValue | (3 << 20),
        MonthMeterReading4 = ActualValue | (4 << 20),
        MonthMeterReading5 = ActualValue | (5 << 20),
        MonthMeterReading6 = ActualValue | (6 << 20),
        MonthMeterReading7 = ActualValue | (7 << 20),
        MonthMeterReading8 = ActualValue | (8 << 20),
        MonthMeterReading9 = ActualValue | (9 << 20),
        MonthMeterReading10 = ActualValue | (10 << 20),
        MonthMeterReading11 = ActualValue | (11 << 20),
        MonthMeterReading12 = ActualValue | (12 << 20),
        // HWDatenTypen
        ActualValue = 196608,               // FIELD_EXT_VALUE_RAW
        ActualDate = 327680,                // DATE_RES_M
        RemoteControl = 65823,              // JP_STATUS_PARAM_REMOTE_CONTROL
        EmStatus = 279,                     // APPL_VER_STATUS
        ActualTime = 589824,                // JP_CURRENT_TIME_R
    }
}
