/*
 * Parses a walk-by data set of at least 47 bytes into header fields, dates and a history of meter
 * values. The constructor checks the length, and InitData wraps the bytes in an MbusStreamReader
 * that Parse reads strictly in order. That order is: header bytes, DRB, VIF, error date, current
 * value for type 2 only, cut-off date and value, last-month-end date and value, then twelve 16-bit
 * month values. The DRB and VIF are parsed before any value because ReadDataValue and
 * CreateDataValue depend on them. Month values also depend on the already-read last-month-end
 * value. GetAbsoluteValueXMonthAgo and GetList then work from valuesMonthList to give absolute
 * readings and display rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using CommonTools;

namespace MbusLib.TableBravovo
{
    /// <summary>
    /// Any failure during parsing marks the whole data set invalid. Fields read before the failure
    /// keep their values.
    /// </summary>
    public class MbusValuesWalkByDataSet : MbusValue, IListSource
    {
        /// <summary>
        /// Capacity of valuesMonthList: slot 0 holds the last-month-end value and slots 1 to 12
        /// hold the values read after it.
        /// </summary>
        public const int MAX_MONTH_VALUE_COUNT = 13;
        /// <summary>
        /// Minimum accepted length. Longer arrays are still parsed, and trailing bytes are ignored.
        /// </summary>
        protected const int WbDS_SIZE = 47;

        private byte[] data = null;
        private byte wbdsId =0;
        private byte accessNumber = 0;
        private byte status =0;
        private short timeToNextSync =0;
        private byte semiSyncTxInterval =0;

        /// <summary>
        /// Parsed before any value is read; its DataFieldType decides how value fields are read and
        /// whether a padding byte follows them.
        /// </summary>
        private readonly MbusWbDSDimensionResolutionByte drb = new MbusWbDSDimensionResolutionByte();
        // value information field - Wbds.Abs
        private MbusWbDSValueInformationFileld vif = new MbusWbDSValueInformationFileld();

        // error date
        private MbusValueWbDSErrorDate errorDate = null;
        // Date of last reference value
        private MbusValueWbDSCutOffDate cutOffDate = null;
        // Value at last reference value - value with resolution 1 Wh
        private MbusValueIntOverflow valueCutOffDate = null;
        // Date of MonthEnd: value coded as in EN13757-3) 
        private MbusValueWbDSLastMonthEndDate lastMonthEndDate =  null;
        // Value of LastMonthEnd
        private MbusValueIntOverflow valueAtLastMonthEnd= null;

        // monthly values
        private readonly List<MbusValueIntOverflow> valuesMonthList = new List<MbusValueIntOverflow>(MAX_MONTH_VALUE_COUNT);

        public MbusValuesWalkByDataSet(byte[] data)
            : base(data != null ? data.Length : 0)
        {
            this.data = data;
            // Null data gives size 0 and fails here. Shorter input is rejected without being
            // parsed.
            if (SizeInBytes < WbDS_SIZE)
            {
                SetValid(false);
                return;
            }
            InitData();
        }

        private void InitData()
        {
            if (data == null)
                return;
            // The stream covers the whole array, so Parse starts at byte 0.
            MemoryStream memStream = new MemoryStream(data);
            using (MbusStreamReader streamReader  = new MbusStreamReader(memStream))
                Parse(streamReader);
        }

        private MbusValue ReadDataValue(MbusStreamReader streamReader)
        {
            // Uses the data field type from the DRB, so drb must already be parsed.
            MbusRawData rawData = new MbusRawData(drb.DataFieldType);
            rawData.ReadData(streamReader);
            // Passing maxValue 0 makes CreateDataValue derive the limit from the data field type;
            // false leaves the DRB ratio off.
            return CreateDataValue(rawData, 0, false);
        }

        /// <summary>
        /// Maps the VIF type to a concrete value class and always returns a non-null value.
        /// Unsupported or failed cases become MbusValueInvalid. maxValue 0 means the limit comes
        /// from the data field type. useDrbRatio applies drb.Ratio as the additional multiplier.
        /// </summary>
        private MbusValue CreateDataValue(MbusRawData rawData, uint maxValue, bool useDrbRatio)
        {
            MbusDataInformationField.EDataFieldType dataFieldType = rawData.DataType;
            int dataSize = rawData.DataSize;
            int valueType = -1;
            int multiplier = 0;
            MbusValue value = null;
            // This throw sits outside the try below, so a non-primary VIF reaches Parse's catch
            // and invalidates the whole data set.
            if (vif.IsPrimaryVif)
                valueType = vif.GetPrimaryVifType(out multiplier);
            else
                throw new NotSupportedException("WbDS vif type");

            // With data field type 0 no limit can be derived: maxValue stays 0 and the whole data
            // set, not just this value, is marked invalid.
            if (maxValue == 0)
            {
                if ((int)dataFieldType != 0)
                    maxValue = MbusDataInformationField.GetMaxValue(dataFieldType);
                else
                {
                    SetValid(false);
                }
            }

            // 050 901  0101 xxxx
            // <= 0101 1111 => VIF-Code  0-100
            //0x00 - 0x0F Energy mWh 10(n-3)
            //               0.001Wh to 10000Wh
            //0x10 - 0x17 Energy J 10(n)
            //               1J to 10 000 000J
            //0x18 - 0x1F Volume 10(n-6)
            //               0.001l to 10000l
            //0x20 - 0x27 Mass 10 (n-3)
            //               0.001kg to 10000kg
            //0x28 - 0x2B On Time seconds, minutes, hours, days
            //               Resolution: 1 Second
            //0x2C - 0x2F Operating Time: seconds, minutes, hours, days
            //               Resolution: 1 Second
            //0x30 - 0x37 Power 10 (n-3) W
            //               0.001W to 10000W
            //0x38 - 0x3F Power 10 (n-3) J/h
            //               0.001W to 10000W
            //0x40 - 0x47 Volume Flow 10 (n-6) m3/h
            //              0.001l/h to 10000l/h
            //0x48 - 0x4F Volume Flow ext. 10(n-7) m3/min
            //              0.0001l/min to 1000l/min
            //0x50 - 0x57 Volume Flow ext. 10(n-9) m3/s
            //              0.000 001l/s to 10001/s
            //0x58 - 0x5F Mass flow kg/h
            //              0.001kg/h to 10000kg/h
            //0x60 - 0x67 FLOW TEMPERATURE:  10(n-3)  Â°C  0.001 Â°C to 1 Â°C
            //0x68 - 0x6F RETURN TEMPERATURE:
            //             10(n-3)  Â°C               0.001 Â°C to 1 Â°C
            //0x70 - 0x77 TEMPERATURE DIFFERENCE:
            //             10(n-3) K (Kelvin)        1 mK to  1 K
            //0x78 - 0x7F EXTERNAL TEMPERATURE:
            //             10(n-3)  Â°C               0.001 Â°C to  1 Â°C
            //0x80 - 0x87 PRESSURE: 10(n-3)  bar     1 mbar to 1 bar
            //0x88 - 0x8D Hour Counter
            //0x8E - 0x8F reserved


            try
            {
                // The case labels are the type values returned by GetPrimaryVifType. Each case
                // builds a value only when the raw value is present and of integer type; any other
                // combination leaves value null.
                switch (valueType)
                {
                    case 0: //energy  // 0b000: E<sub>mWh</sub>
                        if (rawData.Value != null)
                        {
                            // Energy is the only case that also accepts BigInteger raw data, which
                            // gives MbusValueEnergyWhBig.
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueEnergyWhx(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                            else if (rawData.ValueType == MbusValue.EValueType.BigInteger)
                            {
                                value = new MbusValueEnergyWhBig(dataSize, (long)rawData.Value);
                                value.MultiplierCode = multiplier;
                            }
                            // Only this case copies the raw validity here; the other cases rely on
                            // the shared check after the switch.
                            if (value != null)
                                value.SetValid(rawData.Valid);
                        }
                        break;
                    case 8: //  0b001:  E<sub>J</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueEnergyJx(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 16: //  0b010:  V<sub>l</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueVolume(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 24: //  0b011:  M<sub>kg</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueMass(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 32: //  0b100: On Time
                        // No value is built for this type, so the caller receives
                        // MbusValueInvalid.
                        break;
                    case 36: //  0b101: Operating Time
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusValueOperatingTime(dataSize, (int)rawData.Value);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 40: //  0b110:  P<sub>W</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValuePower(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }

                        break;
                    case 48: //  0b111:  P<sub>J</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValuePowerPerHour(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 56: //  0b000:  Vh<sub>l</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueVolumeFlowPerHour(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 64: //  0b001:  Vm<sub>l</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueVolumeFlowPerMin(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 72: //  0b010:  Vs<sub>l</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueVolumeFlowPerSec(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 80: //  0b011:  M<sub>th</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueMassFlow(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 88: //  0b100:   t<sub>flow</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueFlowTemperatureC(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 92: //  0b101:   t<sub>return</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueReturnTemperatureC(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 96: //  0b110:   DELTA TEMPERATURE:  Î”t  K(kelvin)
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueTemperatureDifferenceK(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 100: //  0b111:   t<sub>amb</sub>
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueExternalTemperatureC(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 104: //  0b000:  pressure  bar
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValuePressureBar(dataSize, (int)rawData.Value, maxValue);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 110: //  0b000:  Unitless: QUANTITY IN HCA
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusValueUnitsHCA(dataSize, (int)rawData.Value, maxValue);
                                // The multiplier is applied here only when useDrbRatio is set, so
                                // month values take it and values read through ReadDataValue do
                                // not.
                                if (useDrbRatio)
                                    value.MultiplierCode = multiplier;
                            }
                        break;
                    case 112: //  0b001:   Averaging Duration
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusValueAveragingDuration(dataSize, (int)rawData.Value);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 116: //  0b010:   Actuality Duration
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusValueActuallyDuration(dataSize, (int)rawData.Value);
                                value.MultiplierCode = multiplier;
                            }
                        break;
                    case 120: //  0b1110 1000:   Fabrication No
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                // Unlike the other cases, no MultiplierCode is set.
                                value = new MbusLib.Table09.MbusValueFabricationNumber(dataSize, (int)rawData.Value, maxValue);
                            }
                        break;
                    case 121: //  0b1110 1001:   (Enhanced) Identification
                        if (rawData.Value != null)
                            if (rawData.ValueType == MbusValue.EValueType.Integer)
                            {
                                value = new MbusLib.Table09.MbusValueEnhancedIdentification(dataSize, (int)rawData.Value, maxValue);
                            }
                        break;
                    default:
                        // Thrown inside the try, so an unknown type becomes MbusValueInvalid
                        // instead of aborting the parse.
                        throw new NotSupportedException(string.Format("WbDS vif type 0x{0}", valueType.ToString("X02")));
                }
            }
            catch (Exception)
            {
                // Constructor failures and the default-case throw both end here, giving the
                // invalid fallback below.
                value = null;
            }

            if (value != null)
            {
                // Only ever lowers validity: an invalid raw read makes the value invalid, but a
                // valid raw read never revives it.
                if (value.Valid && !rawData.Valid)
                    value.SetValid(rawData.Valid);
                // Runs after the multiplier code is set.
                value.UpdateMeasurePrefix();

                if (useDrbRatio)
                    value.MultiplierAdditional = drb.Ratio;
            }
            else
            {
                // The fallback result; the Parse callers convert it with "as
                // MbusValueIntOverflow".
                value = new MbusValueInvalid();
            }

            return value;
        }

        /// <summary>
        /// Month values are always read as 16-bit integers, whatever type the DRB gives. The
        /// current ratio and limit come from the last-month-end value, so valueAtLastMonthEnd must
        /// be parsed first.
        /// </summary>
        private MbusValue ReadMonthDataValue(MbusStreamReader streamReader)
        {
            MbusRawData rawData = new MbusRawData(MbusDataInformationField.EDataFieldType.Integer16);
            rawData.ReadData(streamReader);
            int dataSize = rawData.DataSize;
            int multiplier = 0;
            MbusValue value = null;
            uint maxValue = 0;

            // Without a valid last-month-end value the two bytes are still consumed, so the stream
            // stays aligned, but no value is built.
            if (valueAtLastMonthEnd != null && valueAtLastMonthEnd.Valid)
            {
                maxValue = valueAtLastMonthEnd.MaxValue;
                multiplier = drb.Ratio;
                if (rawData.Value != null && rawData.ValueType == MbusValue.EValueType.Integer)
                    value = CreateDataValue(rawData, maxValue, true);
            }

            if (value != null)
            {
                if (value.Valid)
                {
                    if (!rawData.Valid)
                        value.SetValid(rawData.Valid);
                    // The raw 16-bit pattern 0x8000 marks the month value as invalid even when the
                    // read itself succeeded.
                    if ((UInt16)(int)rawData.Value == (UInt16)0x8000)
                        value.SetValid(false);
                }
            }
            else
            {
                // The default value used when nothing could be built. Parse later forces it
                // invalid when the last-month-end value is invalid.
                value = new MbusValueUnitsHCA();
            }

            return value;
        }

        /// <summary>
        /// The read order must match the byte layout exactly, because each field starts where the
        /// previous one ended. Any exception, including end of stream and unsupported VIF, is
        /// caught below and marks the set invalid.
        /// </summary>
        protected void Parse(MbusStreamReader streamReader)
        {
            try
            {
                bool eof;
                // The first byte is consumed without being stored; wbdsId is the second byte.
                byte id = streamReader.GetByte(out eof);
                wbdsId = streamReader.GetByte(out eof);

                WalkByDataSetType type = GetWalkByDataSetType(wbdsId);
                accessNumber = streamReader.GetByte(out eof);

                status = streamReader.GetByte(out eof);
                // Type 2 carries an extra reset-flags byte here; type 1 does not.
                if(type == WalkByDataSetType.Type2)
                {
                    //ResetFlags
                    byte resetFlags = streamReader.GetByte(out eof);
                    // Non-zero reset flags stop parsing, leaving dates and values null.
                    if (resetFlags != 0)
                    {
                        SetValid(false);
                        return;
                    }
                }

                timeToNextSync = streamReader.GetWord();

                semiSyncTxInterval = streamReader.GetByte(out eof);

                // An unknown type id still lets parsing continue, but the result stays invalid.
                if (type == WalkByDataSetType.Invalid)
                {
                    SetValid(false);
                }
                // eof holds only the result of the most recent GetByte call.
                if (eof)
                    throw new MbusStreamEofFound();

                // parse drb
                drb.Parse(streamReader);

                // parse vif: value type (i.e. absolute(h) or relative ( T/12 + Ù)h)
                vif.Parse(streamReader);

                // parse Error Date
                short errorDateInt = streamReader.GetWord();
                // A raw 0xFFFF means no error date, so errorDate stays null. For example, a short
                // of -1 masks to 0xFFFF and is skipped.
                if ((errorDateInt & 0xffff) != 0xffff)
                {
                    errorDate = new MbusValueWbDSErrorDate(2, errorDateInt);
                    // The date stays valid only when it includes day, month and year.
                    if (errorDate.Valid && errorDate.PartsIncluded != MbusDateTime.EPartsIncluded.DayMonthYear)
                        errorDate.SetValid(false);
                }

                if (type == WalkByDataSetType.Type2)
                {
                    // Only type 2 has a current value at this position; for type 1 CurrentValue
                    // remains null.
                    CurrentValue = ReadDataValue(streamReader) as MbusValueIntOverflow;
                    SkipOneByteIfBcd6(streamReader, CurrentValue);
                }

                // parse Cut Off Date
                short cutOffDateInt = streamReader.GetWord();
                cutOffDate = new MbusValueWbDSCutOffDate(2, cutOffDateInt);

                // parse Value at Cut Off
                valueCutOffDate = ReadDataValue(streamReader) as MbusValueIntOverflow;
                // Each value read through ReadDataValue may be followed by a padding byte that
                // must be skipped before the next field.
                SkipOneByteIfBcd6(streamReader, valueCutOffDate);

                // parse LastMonthEnd
                short lastMonthEndDateInt = streamReader.GetWord();

                lastMonthEndDate = new MbusValueWbDSLastMonthEndDate(2, lastMonthEndDateInt);
                // Gets the same day-month-year rule as the error date.
                if (lastMonthEndDate.Valid && lastMonthEndDate.PartsIncluded != MbusDateTime.EPartsIncluded.DayMonthYear)
                    lastMonthEndDate.SetValid(false);

                // parse value of month end
                valuesMonthList.Clear();
                valueAtLastMonthEnd = ReadDataValue(streamReader) as MbusValueIntOverflow;
                SkipOneByteIfBcd6(streamReader, valueAtLastMonthEnd);
                // Added even when the conversion gives null, so index 0 always refers to this
                // value.
                valuesMonthList.Add(valueAtLastMonthEnd);

                //read values of past months
                MbusValueIntOverflow monthValue = null;
                // Reads 12 values, MAX_MONTH_VALUE_COUNT minus 1, after the last-month-end slot.
                for (int index = 0; index < MbusValuesWalkByDataSet.MAX_MONTH_VALUE_COUNT - 1; index++)
                {
                    monthValue = ReadMonthDataValue(streamReader) as MbusValueIntOverflow;
                    if (monthValue != null)
                    {
                        // With an invalid last-month-end value no month difference can be trusted,
                        // so each one is forced invalid.
                        if (valueAtLastMonthEnd != null && !valueAtLastMonthEnd.Valid)
                            monthValue.SetValid(false);
                    }
                    // A null result is inserted too, so the list keeps 13 entries after a full
                    // parse.
                    valuesMonthList.Insert(1, monthValue);
                }
            }
            catch (Exception)
            {
                // Whatever was parsed before the exception stays in the fields. MonthValueCount
                // can be below 13 when the exception came during the month loop.
                SetValid(false);
            }
        }

        /// <summary>
        /// When the DRB type is Bcd6, one extra byte follows the value. It must be zero; otherwise
        /// the value is invalidated. An end of stream here throws, which aborts Parse.
        /// </summary>
        private void SkipOneByteIfBcd6(MbusStreamReader streamReader, MbusValueIntOverflow value)
        {
            if (drb.DataFieldType == MbusDataInformationField.EDataFieldType.Bcd6)
            {
                bool eof;
                byte dummy = streamReader.GetByte(out eof);
                if (eof)
                    throw new MbusStreamEofFound();
                if (dummy != 0)
                {
                    //disable
                    if (value != null)
                    {
                        value.SetValid(false);
                    }
                }
            }
        }


        /// <summary>
        /// Maps the second header byte: 0x01 gives Type1, 0x82 gives Type2, and any other value
        /// gives Invalid.
        /// </summary>
        public static WalkByDataSetType GetWalkByDataSetType(int wbdsId)
        {
            switch (wbdsId)
            {
                case 0x01:
                    return WalkByDataSetType.Type1;
                case 0x82:
                    return WalkByDataSetType.Type2;
                default:
                    return WalkByDataSetType.Invalid;
            }
        }

        /// <summary>
        /// Rebuilds the absolute reading for a given number of months back. It starts from a copy
        /// of the last-month-end value and subtracts list entries 1 through month in turn. For
        /// example, with a last-month-end value of 1000, index 1 at 30 and index 2 at 20, month 2
        /// gives 950. Month 0 returns the unchanged copy.
        /// </summary>
        public MbusValueIntOverflow GetAbsoluteValueXMonthAgo(int month)
        {
            int absolute = -1;
            // An invalid placeholder, returned for a missing last-month-end value, an out-of-range
            // month or an invalid last-month-end value.
            MbusValueIntOverflow absVal = new MbusValueUnitsHCA(0, 0, 0u);
            absVal.SetValid(false);

            if (valueAtLastMonthEnd == null || valuesMonthList == null)
                return absVal;
            if (month < 0 || month >= valuesMonthList.Count)
                return absVal;
            if (valuesMonthList.Count <= 0)
                return absVal;

            if (valueAtLastMonthEnd.Valid && valueAtLastMonthEnd != null)
            {
                //copy -> this == valueAtLastMobthEnd;
                absVal = valueAtLastMonthEnd.Clone() as MbusValueIntOverflow;
                // This exception is not caught here, so it reaches the caller, including GetList.
                if (absVal == null)
                    throw new InvalidCastException(MultiLang.ml.ml_string(126, "Value LME must be inherited from MbusValueIntOverflow"));
                // Works on the clone, so the stored last-month-end value is never changed.
                for (int i = 1; i <= month; i++)
                {
                    MbusValueIntOverflow val = valuesMonthList[i];
                    // A null or invalid entry anywhere in the range makes the whole result
                    // invalid; later months are not subtracted.
                    if (val != null && val.Valid)
                        absVal.Subtract(val);
                    else
                    {
                        absolute = -1;
                        absVal.SetValid(false);
                        break;
                    }
                }
                if (absVal.Valid)
                    absolute = (int)absVal.NumericValue;
            }
            return absVal;
        }

        // Overrides
		#region protected override

		public override string Name { get { return MultiLang.ml.ml_string(127, "WalkByDataSet"); } }
		public override string MeasureUnit { get { return MultiLang.ml.ml_string(79, "WbDS"); } }
		public override string MeasureUnitLong { get { return MultiLang.ml.ml_string(80, "Walk by Data Set"); } }

		public override MbusValue.EValueType ValueType { get { return MbusValue.EValueType.BytesSequence; } }
		public override object DataValue { get { return data;  } }

		public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.WalkByDataSet; } }
        public override bool IsDataContainer { get { return true; } }
		#endregion

		// IListSource Members
        #region public
		public System.Collections.IList GetList()
        {
            // Builds flat rows for the header, the optional dates and values, and one expandable
            // row of raw month values, followed by one absolute value for each past month.
            List<DescriptionItem> list = new List<DescriptionItem>();
			DescriptionItem item = null;

            item = new DescriptionItem(0x4010, MultiLang.ml.ml_string(84, "Valid"), Valid.ToString(), "");
            list.Add(item);
            item = new DescriptionItem(0x4011, MultiLang.ml.ml_string(128, "WbDSId"), WbDSId);
            list.Add(item);
            item = new DescriptionItem(0x4012, MultiLang.ml.ml_string(111, "AccessNumber"), AccessNumber);
            list.Add(item);
            item = new DescriptionItem(0x4013, MultiLang.ml.ml_string(129, "Status"), Status);
            list.Add(item);
            item = new DescriptionItem(0x4014, MultiLang.ml.ml_string(130, "TimeToNextSync"), TimeToNextSync.ToString(), MultiLang.ml.ml_string(131, "Second"));
            list.Add(item);
            // The raw byte is shown divided by 16, using integer division. For example, 0x50 (80)
            // shows as 5 seconds and 0x1F shows as 1.
            item = new DescriptionItem(0x4015, MultiLang.ml.ml_string(132, "SemiSyncTxInterval"), (SemiSyncTxInterval / 16).ToString(), MultiLang.ml.ml_string(131, "Second"));
            list.Add(item);
            // The date and value rows appear only for fields that parse set, so a parse that
            // stopped early produces fewer rows.
            if (ErrorDate != null)
            {
                item = new DescriptionItem(0x4016, MultiLang.ml.ml_string(133, "ErrorDate"), ErrorDate, ErrorDate.Valid);
                list.Add(item);
            }
            if (CutOffDate != null)
            {
                item = new DescriptionItem(0x4017, MultiLang.ml.ml_string(134, "CutOffDate"), CutOffDate, CutOffDate.Valid);
                list.Add(item);
            }
            if (ValueCutOffDate != null)
            {					
                item = new DescriptionItem(0x4018, MultiLang.ml.ml_string(135, "ValueCutOffDate"), ValueCutOffDate, ValueCutOffDate.Valid, ValueCutOffDate.MeasureUnit);
                list.Add(item);
            }
            if (LastMonthEndDate != null)
            {
                item = new DescriptionItem(0x4019, MultiLang.ml.ml_string(136, "LastMonthEndDate"), LastMonthEndDate, LastMonthEndDate.Valid);
                list.Add(item);
            }
            if (LastMonthEndValue != null)
            {						
                item = new DescriptionItem(0x401A, MultiLang.ml.ml_string(137, "LastMonthEndValue"), LastMonthEndValue, LastMonthEndValue.Valid, LastMonthEndValue.MeasureUnit);
                list.Add(item);
            }

            // The children of this row hold the raw month values from index 1 upward; the index 0
            // value already appears as LastMonthEndValue.
            item = new DescriptionItem(0x401B, "WbdsRawMonthValues", (byte)0);
            item.Expandable = true;
            List<DescriptionItem> valueList = new List<DescriptionItem>();
            item.Children = valueList;
            list.Add(item);

            for (int i = 1; i < MonthValueCount; i++)
            {
                MbusValueIntOverflow value = this[i];
                if (value != null)
                {
                    int tagMonthValue = (int)value.Id;
                    // Places the month index in bits 20 to 23 of the tag. For example, i = 3 adds
                    // 0x300000 to the value Id. Indexes of up to 12 fit in those four bits.
                    tagMonthValue |= (i << 20) & 0xF00000;
                    if (value != null)
                    {
                        item = new DescriptionItem(tagMonthValue, MultiLang.ml.ml_string(138, "Wert für Monat") + i.ToString(), value, value.Valid, value.MeasureUnit);
                        valueList.Add(item);
                    }
                }
            }
            // Adds absolute readings directly to the top-level list. The tags come from the
            // clone's or placeholder's Id plus the month index, built as above.
            for (int ii = 1; ii < MonthValueCount; ii++)
            {
                // Each call repeats the subtraction from the start, so row ii costs ii
                // subtractions.
                MbusValueIntOverflow value = GetAbsoluteValueXMonthAgo(ii);
                if (value != null)
                {
                    int tagMonthValue = (int)value.Id;
                    tagMonthValue |= (ii << 20) & 0xF00000;
                    if (value != null)
                    {
                        item = new DescriptionItem(tagMonthValue, MultiLang.ml.ml_string(138, "Wert für Monat") + ii.ToString(), value, value.Valid, value.MeasureUnit);
                        list.Add(item);
                    }
                }
            }
			return list;
        }

        public bool ContainsListCollection { get { return false; } }

        public override string ToString()
        {
            // Always empty, whatever the parsed content.
            return "";
        }

		#endregion

		#region public properties
            public byte WbDSId { get { return wbdsId; } }
            public byte AccessNumber { get { return accessNumber; } }
            public byte Status { get { return status; } }
            public ushort TimeToNextSync
            {
                // The stored short is read back as unsigned, so a raw -1 reports 65535.
                get { return (ushort)timeToNextSync; }
            }
            public byte SemiSyncTxInterval { get { return semiSyncTxInterval; } }

            public MbusValueWbDSErrorDate ErrorDate { get { return errorDate; } }
            public MbusValueWbDSCutOffDate CutOffDate { get { return cutOffDate; } }
            public MbusValueIntOverflow ValueCutOffDate { get { return valueCutOffDate; } }
            public MbusValueWbDSLastMonthEndDate LastMonthEndDate { get { return lastMonthEndDate; } }
            public MbusValueIntOverflow LastMonthEndValue { get { return valueAtLastMonthEnd; } }
            /// <summary>
            /// 13 after a full parse; it can be less when parsing stopped early and 0 when parsing
            /// never reached the month values.
            /// </summary>
            public int MonthValueCount { get { return valuesMonthList.Count; } }
            public MbusValueIntOverflow this[int index]
            {
				// Index 0 is the last-month-end value and index 1 is the month value read last. An
				// index outside 0 to MonthValueCount-1 throws, as List indexing does.
				get { return valuesMonthList[index];  }
            }
            /// <summary>
            /// Set only for type 2 data sets; it is null for type 1, or when the value read is not
            /// an MbusValueIntOverflow.
            /// </summary>
            public MbusValueIntOverflow CurrentValue
            {
                get;
                private set;
            }
		#endregion
    }
}
