/*
 * Decodes the variable user data that follows a CI 0x72 telegram header and turns it into a flat
 * list of description items. Parse reads a fixed header (ident, manufacturer, version, device
 * type, access number, status, signature), converts ident and manufacturer through Convertor, then
 * ParsePayload walks the remaining bytes record by record through the inherited dataRecordHeader,
 * appending one value object per record to valuesList. GetList later reads valuesList and the
 * header fields and maps each value to a DescriptionItem whose id encodes storage and kind, adding
 * derived entries such as the current value, current date and time, and a product name. Parse has
 * to run before GetList, Valid or the header properties return parsed data.
 */
using CommonTools;
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text.RegularExpressions;
using MultiLang;



namespace MbusLib
{
    public class MbusTelegramUserData72ReadStream : MbusTelegramUserData
    {
        /// <summary>
        /// Raw header fields as read from the stream; Version, DeviceType, AccessNumber and Status
        /// return them unchanged.
        /// </summary>
        MbusTelegramUserData72HeaderStruct userData72Header;
        protected int ident = 0;
        /// <summary>
        /// Starts empty, which keeps Valid false until Parse has decoded a manufacturer id.
        /// </summary>
        protected string manufacturerId = string.Empty;
        protected ushort signature = 0;




        public MbusTelegramUserData72ReadStream(byte length)
            : base(length)
        {
        }

        /// <summary>
        /// True only for a MbusValueSmokeCounter whose Id is one of the three counter ids; the same
        /// ids on other value types return false. GetList uses this to show such values with their
        /// own name and date.
        /// </summary>
        public static bool IsValueSmokeCounter(MbusValue mbusValue)
        {
            if (mbusValue is MbusValueSmokeCounter)
            {
                switch (mbusValue.Id)
                {
                    case MbusConst.EOBJECT_ID.RWMDismantlementCounter:
                    case MbusConst.EOBJECT_ID.RWMFunctionTestCounter:
                    case MbusConst.EOBJECT_ID.RWMAlertCounter:
                        return true;
                    default:
                        break;
                }

            }
            return false;
        }

        /// <summary>
        /// Maps the four date ids to a fixed label and returns String.Empty for any other id;
        /// GetList treats the empty result as no match.
        /// </summary>
        public static string CheckValueSmokeCounterDate(MbusValue mbusValue)
        {
            string DateValue = String.Empty;

            switch (mbusValue.Id)
            {
                case MbusConst.EOBJECT_ID.RWMErrorDate:
                    DateValue = "ErrorDate";
                    break;
                case MbusConst.EOBJECT_ID.RWMDismantleCounterDate:
                    DateValue = "Abbaudatum";
                    break;
                case MbusConst.EOBJECT_ID.RWMFunctenTestCounterDate:
                    DateValue = "Testdatum";
                    break;
                case MbusConst.EOBJECT_ID.RWMAletCounterDate:
                    DateValue = "Alarmdatum";
                    break;
                default:
                    break;
            }

            return DateValue;
        }

        public override void Parse(MbusStreamReader streamReader)
        {
            // Read flag cleared first so a failure anywhere below leaves the object marked not
            // read.
            SetState(STATE_WAS_READ, false);
            Type userData72HeaderType = userData72Header.GetType();
            int userData72HeaderSize = Marshal.SizeOf(userData72HeaderType);

            if (streamReader == null)
            {
                throw new ArgumentNullException("streamReader");
            }

            if (length < userData72HeaderSize)
            {
                throw new MbusWrongItemFormatLengthTooSmall();
            }
            RawData = streamReader.RawData;

            byte restLength = 0;

            // Only the part after the header, length minus header size, is compared with the bytes
            // left; e.g. length 40 with a header struct of 12 bytes needs 28 bytes left.
            if ((length - userData72HeaderSize) > streamReader.RestLength)
            {
                throw new MbusStreamTooSmall();
            }

            restLength = (byte)(length - userData72HeaderSize);


            // Fields are read in the order ident, manufacturer, version, device type, access
            // number, status, signature; changing this order shifts how every later byte is
            // interpreted.
            userData72Header.Ident = streamReader.GetDWord();
            userData72Header.ManufactureId = streamReader.GetWord();
            bool eof;
            userData72Header.Version = streamReader.GetByte(out eof);
            userData72Header.DeviceType = streamReader.GetByte(out eof);
            userData72Header.AccessNumber = streamReader.GetByte(out eof);
            userData72Header.Status = streamReader.GetByte(out eof);
            userData72Header.Signature = streamReader.GetWord();

            if (eof)
            {
                throw new MbusStreamEofFound();
            }

            // The decoded values are cached for the Ident, ManufacturerId and Signature
            // properties; ident and manufacturerId also feed Valid.
            ident = Convertor.Bcd8ToDWord(userData72Header.Ident, false);
            manufacturerId = Convertor.ToManufactureId(userData72Header.ManufactureId);
            signature = (ushort)userData72Header.Signature;

            // Payload parsing starts right after the header and must consume exactly restLength
            // bytes.
            ParsePayload(streamReader, restLength);

            SetState(STATE_WAS_READ, true);
        }

        /// <summary>
        /// Reads data records until payloadLength bytes are consumed; each record header decides
        /// the value type and its ReadLength is added to a running total. Example: payloadLength 20
        /// with records of 6, 6 and 8 bytes stops at 20 and succeeds; records of 6, 6 and 10 reach
        /// 22 and throw MbusWrongDataSize. A payload length of 0 or less reads nothing.
        /// </summary>
        public void ParsePayload(MbusStreamReader streamReader, int payloadLength)
        {
            if (payloadLength > 0)
            {
                int readLength = 0;
                // Set from byte 7 of an EnhancedIdentification record; it stays -1 until such a
                // record has been read, so records before it are judged by DeviceType alone.
                int subDeviceType = -1;

                MbusCmdObj smartCmdObj = null;

                do
                {
                    dataRecordHeader.Parse(streamReader);

                    if (dataRecordHeader.Valid)
                    {
                        if (dataRecordHeader.GetDataSize() > 0)
                        {
                            MbusValue createdValueObj = null;

                            try
                            {
                                createdValueObj = dataRecordHeader.CreateValueObject(ref streamReader);

                                // The id is compared by its enum name, so renaming that enum
                                // member would stop sub-device detection.
                                if (createdValueObj.Id.ToString().Equals("EnhancedIdentification"))
                                {
                                    byte[] valArr = createdValueObj.DataValue as byte[];
                                    // Index 7 is only read when the array holds at least 8 bytes.
                                    if (valArr != null && valArr.GetLength(0) > 7)
                                        subDeviceType = valArr[7];
                                }

                                // Values go to one command object when the device type is 0x1a, or
                                // 0x37 with sub-device 0x1a; the first value creates it and later
                                // values are passed to SetAndCheckMember.
                                if (((DeviceType == 0x37) && subDeviceType == 0x1a) || DeviceType == 0x1a)
                                {
                                    if (smartCmdObj == null)
                                    {
                                        smartCmdObj = new MbusCmdObj(ref createdValueObj);
                                    }
                                    else
                                    {
                                        smartCmdObj.SetAndCheckMember(ref createdValueObj);
                                    }
                                }
                            }
                            catch (System.Exception)
                            {
                                // A failing record does not abort the payload: an already created
                                // value is kept but marked invalid, otherwise an MbusValueInvalid
                                // is added in its place, so the list still holds one entry per
                                // record.
                                if (createdValueObj != null)
                                {
                                    createdValueObj.SetValid(false);
                                }
                                else
                                {
                                    createdValueObj = new MbusValueInvalid();
                                }
                            }

                            if (createdValueObj != null)
                            {
                                valuesList.Add(createdValueObj);
                            }

                            // Once the running total passes 234 the payload is rejected regardless
                            // of payloadLength.
                            readLength += dataRecordHeader.ReadLength;

                            if (readLength > 234)
                            {
                                throw new MbusDataSizeTooBig();
                            }
                        }
                        else
                        {
                            // Records with no data still advance the total by their ReadLength but
                            // add no value.
                            readLength += dataRecordHeader.ReadLength;
                        }
                    }
                }
                while (dataRecordHeader.Valid && readLength < payloadLength);
                if (readLength != payloadLength)
                {
                    throw new MbusWrongDataSize(readLength);
                }
            }
        }

        public override void Write(MbusStreamWriter streamWriter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds the list for this user data: eight header items with ids 16389 to 16396 come
        /// first, then one item per value in valuesList in parse order, then a derived product name
        /// and, if needed, a fallback current value. Value item ids are the value's Id with flag
        /// bits: 0x10000 for storage number 0 and 0x20000 for ids MbusConst.IsValue accepts.
        /// </summary>
        public override IList GetList()
        {
            // insert all collected information
            // to collection

            List<DescriptionItem> descriptionItemList = new List<DescriptionItem>();
            DescriptionItem descriptionItem = null;

            // Meter Infos 
            // temporäre ID 16389 - 16399
            descriptionItem = new DescriptionItem(16389, "Valid", Valid.ToString(), Valid);
            descriptionItemList.Add(descriptionItem);

            descriptionItem = new DescriptionItem(16390, "Ident", Ident.ToString());
            descriptionItemList.Add(descriptionItem);

            descriptionItem = new DescriptionItem(16391, "ManufacturerId", ManufacturerId);
            descriptionItemList.Add(descriptionItem);

            descriptionItem = new DescriptionItem(16392, "Signature", Signature.ToString());
            descriptionItemList.Add(descriptionItem);

            descriptionItem = new DescriptionItem(16393, "Version", Version);
            descriptionItemList.Add(descriptionItem);

            descriptionItem = new DescriptionItem(16394, "DeviceType", DeviceType);
            descriptionItemList.Add(descriptionItem);

            descriptionItem = new DescriptionItem(16395, "AccessNumber", AccessNumber);
            descriptionItemList.Add(descriptionItem);

            descriptionItem = new DescriptionItem(16396, "Status", Status);
            descriptionItemList.Add(descriptionItem);

            // VARIABLE USR DATA
            MbusValue actualMbusValue = null;
            MbusValue actualDateMbusValue = null;
            // Filled inside the loop so that both identification texts can be combined into the
            // product name entry after it.
            string wtt665BdDesc100Value = null;
            string productNameValue = null;

            foreach (MbusValue mbusValue in valuesList)
            {
                descriptionItem = null;

                if (mbusValue != null)
                {
                    // Data containers become expandable items whose children come from their own
                    // IListSource list; a container without IListSource throws and ends the whole
                    // listing.
                    if (mbusValue.IsDataContainer)
                    {
                        descriptionItem = new DescriptionItem((int)mbusValue.Id, mbusValue.Name, mbusValue, mbusValue.Valid);
                        descriptionItem.Expandable = true;

                        if (mbusValue is IListSource)
                        {
                            descriptionItem.Children = (mbusValue as IListSource).GetList();
                        }
                        else
                        {
                            throw new NotSupportedException(ml.ml_string(149, "Das Datacontainer object muss IListSource implementieren"));
                        }
                    }
                    else
                    {
                        int nrR = (int)mbusValue.Id;
                        bool IsCurrntVal1 = false;


                        // Storage number 0 marks the current reading; e.g. Id 0x10C at storage 0
                        // becomes 0x1010C.
                        if (mbusValue.StorageNumber == 0)
                        {
                            nrR |= 0x00010000;
                            IsCurrntVal1 = true;
                        }

                        if (MbusConst.IsValue(mbusValue.Id))
                        {
                            nrR |= 0x00020000;

                            // A current value is listed under the fixed id 0x30000 as ActualValue
                            // instead of its own id, so later code finds it by that id; several
                            // such values each get 0x30000.
                            if (IsCurrntVal1)
                            {
                                actualMbusValue = mbusValue;
                                descriptionItem = new DescriptionItem(0x30000, "ActualValue", actualMbusValue, actualMbusValue.Valid, actualMbusValue.MeasureUnit);
                            }
                            else
                            {
                                descriptionItem = new DescriptionItem(nrR, mbusValue.Name, mbusValue, mbusValue.Valid, mbusValue.MeasureUnit);
                            }
                        }
                        else if (IsCurrntVal1 && MbusConst.IsDate(mbusValue.Id))
                        {

                            // Current dates get the fixed id 0x50000; a date carrying an interval
                            // setting is still listed but marked invalid.
                            MbusValueDateTimeBase mbusDateValue = mbusValue as MbusValueDateTimeBase;
                            bool valid = mbusValue.Valid;

                            if (mbusDateValue != null && mbusDateValue.DateIntervals != MbusDateTime.EDateIntervals.NoInterval)
                            {
                                valid = false;
                            }

                            // When the id has all bits of 0x6D set, e.g. Id 0x6D giving nrR
                            // 0x1006D, the date is split into separate date and time strings under
                            // 0x50000 and 0x90000; both are added here and descriptionItem is
                            // reset to null so the common add below does not add a third item.
                            if (mbusDateValue != null && ((nrR & 0x6D) == 0x6D))
                            {
                                string dateStr = Convertor.ToExString(mbusDateValue.ValueDateTime, true);
                                descriptionItem = new DescriptionItem(0x50000, "ActualDate", dateStr, valid);
                                descriptionItemList.Add(descriptionItem);

                                string timeStr = Convertor.ToExString(mbusDateValue.ValueDateTime, false, true);
                                descriptionItem = new DescriptionItem(0x90000, "ActualTime", timeStr, valid);
                                descriptionItemList.Add(descriptionItem);
                                descriptionItem = null;
                            }
                            else
                            {
                                nrR |= 0x00040000;
                                actualDateMbusValue = mbusValue;
                                descriptionItem = new DescriptionItem(0x50000, "ActualDate", actualDateMbusValue, valid, actualDateMbusValue.MeasureUnit);
                            }
                        }
                        else
                        {
                            var Description = mbusValue.Name;
                            var DateStr = String.Empty;
                            var ValueStr = String.Empty;
                            bool IsValueSmokeCounter = false;


                            // Applies only to device type 0x37. The condition assigns as it tests:
                            // Description receives the date label, and only when that label is
                            // empty is IsValueSmokeCounter evaluated, so a date id never counts as
                            // a counter. If neither matches, the item goes to the generic branch
                            // with the value's Name.
                            if (IsDeviceTypeEqRWM() && (((Description = CheckValueSmokeCounterDate(mbusValue)) != String.Empty) || (IsValueSmokeCounter = MbusTelegramUserData72ReadStream.IsValueSmokeCounter(mbusValue))))
                            {
                                if (IsValueSmokeCounter)
                                {
                                    var mbusSmokeCounter = mbusValue as MbusValueSmokeCounter;
                                    Description = mbusSmokeCounter.DataName;
                                    DateStr = mbusSmokeCounter.DateValue;
                                    ValueStr = mbusValue.DataValue.ToString();
                                }
                                else // other SmokeCounter
                                {
                                    var mbusDate = mbusValue as MbusValueDateTimeBase;
                                    DateStr = Convertor.ToExString(mbusDate.ValueDateTime, true);

                                    // The formatted date is compared with a fixed text and
                                    // replaced by a dashed placeholder on a match; otherwise the
                                    // value's own ToString is shown.
                                    if (DateStr.Equals("0001-01-31 @ym"))
                                    {
                                        DateStr = "--.--.--";
                                    }
                                    else
                                    {
                                        DateStr = mbusValue.ToString();
                                    }


                                    ValueStr = DateStr;
                                }


                                // These items use the plain Id without the storage or value flag
                                // bits.
                                nrR = (int)mbusValue.Id;
                                descriptionItem = new DescriptionItem(nrR, mbusValue.Valid, Description, ValueStr, mbusValue.MeasureUnit, DateStr);
                            }
                            else
                            {
                                descriptionItem = new DescriptionItem(nrR, mbusValue.Name, mbusValue, mbusValue.Valid, mbusValue.MeasureUnit);
                            }
                        }
                    }

                    if (descriptionItem != null)
                    {
                        descriptionItemList.Add(descriptionItem);

                        // Two identification texts are captured by their final ids, which include
                        // the storage-0 bit 0x10000, for building the product name below.
                        switch (descriptionItem.Id)
                        {
                            case 0x1010C: // Werteliste -> "Identifikation:0813.0001.0099.5.1 WTT665-BD5000"
                                wtt665BdDesc100Value = descriptionItem.Value;
                                break;
                            case 0x1010B: // Werteliste -> "Software-Version 0"
                                productNameValue = descriptionItem.Value;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // A product name item (id 0x10476) is added only when both texts were found. If the
            // identification text matches the pattern, the name is a localized text chosen by the
            // company attribute of the entry assembly, or of this assembly when there is no entry
            // assembly, with a fixed name when the attribute is absent; otherwise the second
            // captured text is used unchanged.
            if (wtt665BdDesc100Value != null && productNameValue != null)
            {
                String strTemp;

                if (Regex.IsMatch(wtt665BdDesc100Value, @"0813\.0001\.0\d\d\d"))
                {
                    var assemblyAttr = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                    var attr = assemblyAttr.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
                    AssemblyCompanyAttribute company = null;
                    strTemp = "Q log 5.5";

                    if (attr.Length != 0)
                    {
                        company = attr[0] as AssemblyCompanyAttribute;
                        String COMPANY_SIEMENSSCHWEIZ = company.Company;
                        if (COMPANY_SIEMENSSCHWEIZ == "Siemens Switzerland Ltd")
                        {
                            strTemp = ml.ml_string(224, "WTT665-BD5000");
                        }
                        else
                        {
                            strTemp = ml.ml_string(225,"Q log 5.5");
                        }
                    }
                }
                else
                {
                    strTemp = productNameValue;
                }
    
  
                descriptionItemList.Add(new DescriptionItem(0x10476, true, "ProductName", strTemp, String.Empty));
            }
            
            // If no current value was listed under 0x30000, the first MbusValuesWalkByDataSet in
            // valuesList supplies its CurrentValue as ActualValue; nothing is added when there is
            // none or its CurrentValue is null.
            if (!descriptionItemList.Exists(item_ => (item_.Id == 0x030000)))
            {
                MbusLib.TableBravovo.MbusValuesWalkByDataSet mbusValueWalkByDataSet = valuesList.OfType<MbusLib.TableBravovo.MbusValuesWalkByDataSet>().FirstOrDefault();
                if (mbusValueWalkByDataSet != null)
                {

                    MbusValueIntOverflow currentMbusValue = mbusValueWalkByDataSet.CurrentValue;
                    if (currentMbusValue != null)
                    {
                        descriptionItemList.Add(new DescriptionItem(0x30000, "ActualValue", currentMbusValue, currentMbusValue.Valid, currentMbusValue.MeasureUnit));

                    }
                }
            }
            IList dataList = descriptionItemList;
            return dataList;
        }
        /// <summary>
        /// Device type 0x37 selects the RWM handling in GetList.
        /// </summary>
        private bool IsDeviceTypeEqRWM()
        {
            return (DeviceType == 0x37);
        }

        public override bool ContainsListCollection
        {
            get { throw new NotImplementedException(); }
        }

        public override string ToString()
        {
            string result = "User Data 72";
            return result;
        }

        public override bool Valid
        {
            get
            {
                // Invalid when ident is negative, no manufacturer id was decoded, or IsState(8) is
                // true; the validity of individual payload values is not part of this check.
                bool result = true;

                if (ident < 0)
                {
                    result = false;
                }

                if (ManufacturerId.Length == 0)
                {
                    result = false;
                }

                if (IsState(8))
                {
                    result = false;
                }

                return result;
            }
        }

        public override int ItemId
        {
            get
            {
                return MBUS_USER_DATA72R;
            }
        }

        public int Ident
        {
            get
            {
                return ident;
            }
        }

        public string ManufacturerId
        {
            get
            {
                return manufacturerId;
            }
        }

        public ushort Signature
        {
            get
            {
                return signature;
            }
        }

        /// <summary>
        /// MbusTelegram.UserData copies the low byte of this Id into the telegram's CI field.
        /// </summary>
        public override int Id
        {
            get
            {
                return 0x72;
            }
        }

        public virtual byte Version
        {
            get
            {
                return userData72Header.Version;
            }
        }

        public virtual byte DeviceType
        {
            get
            {
                return userData72Header.DeviceType;
            }
        }

        public virtual byte AccessNumber
        {
            get
            {
                return userData72Header.AccessNumber;
            }
        }

        public virtual byte Status
        {
            get
            {
                return userData72Header.Status;
            }
        }
    }
} // MbusLib
