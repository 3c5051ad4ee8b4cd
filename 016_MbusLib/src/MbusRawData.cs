/*
 * Decodes one record data field from the stream according to a data field type. The constructor
 * fixes the byte count from the type. ReadData reads that many bytes and converts them into an
 * int, long, float or byte array, and Value returns whichever of these the resulting value type
 * selects. A variable-length type first consumes one length byte that replaces both type and size,
 * so DataType and DataSize after ReadData can differ from what the constructor set. Negative BCD
 * encodings flip the sign of the stored result after conversion.
 */
using System;
using System.Linq;
using CommonTools;

namespace MbusLib
{
    internal class MbusRawData
    {
        /// <summary>
        /// Exclusive upper bound on a size ReadData will process. A variable-length byte of at most
        /// 0xBF gives at most 191 bytes, which stays below it.
        /// </summary>
        internal const int MAX_DATA_SIZE = 234;
        /// <summary>
        /// Number of bytes to read for the value. It is 0 for NoData and SpecialFunctions, and then
        /// ReadData reads nothing and leaves valid false.
        /// </summary>
        byte dataSize = 0;
        
        byte[] rawData = null;
        /// <summary>
        /// Starts as the constructor's type. ReadVariableLengthType overwrites it with the concrete
        /// type its length byte selects.
        /// </summary>
        MbusDataInformationField.EDataFieldType dataType;
        /// <summary>
        /// Selects which backing field Value returns; NoData until a conversion succeeds.
        /// </summary>
        MbusValue.EValueType valueType = MbusValue.EValueType.NoData;
        int intData = 0;
        long bigIntData = 0;
        float real32Value = 0.0f;
        /// <summary>
        /// Used as the signed flag for fixed BCD types and can be changed through SignedBcd before
        /// ReadData. Variable-length fields ignore it.
        /// </summary>
        bool signedBcd = true;
        /// <summary>
        /// Set when a length byte in the negative BCD range is read. Nothing here resets it, so it
        /// also applies to any later ReadData on the same instance.
        /// </summary>
        bool negativeBcd = false;
        bool valid = false;
        /// <summary>
        /// Bytes consumed by the last ReadData, the variable-length byte included.
        /// </summary>
        int readDataSize = 0;

        internal MbusRawData(MbusDataInformationField.EDataFieldType dataType)
        {
            this.dataType = dataType;
            // Example: Bcd8 gives 4. VariableLength gives 1, which marks that the length byte has
            // not been read yet.
            this.dataSize = this.GetDataSize();
        }

        /// <summary>
        /// Maps each fixed type to its byte width. Any type without a case throws, BytesSequence
        /// included, so a new enum member needs a case here before it can be constructed.
        /// </summary>
        byte GetDataSize()
        {
            byte dataSize = 0;
            switch (dataType)
            {
                case MbusDataInformationField.EDataFieldType.NoData:
                    break;

                case MbusDataInformationField.EDataFieldType.Integer8:
                    dataSize = 1;
                    break;

                case MbusDataInformationField.EDataFieldType.Integer16:
                    dataSize = 2;
                    break;

                case MbusDataInformationField.EDataFieldType.Integer24:
                    dataSize = 3;
                    break;

                case MbusDataInformationField.EDataFieldType.Integer32:
                    dataSize = 4;
                    break;

                case MbusDataInformationField.EDataFieldType.Integer48:
                    dataSize = 6;
                    break;

                case MbusDataInformationField.EDataFieldType.Integer64:
                    dataSize = 8;
                    break;

                case MbusDataInformationField.EDataFieldType.Bcd2:
                    dataSize = 1;
                    break;

                case MbusDataInformationField.EDataFieldType.Bcd4:
                    dataSize = 2;
                    break;

                case MbusDataInformationField.EDataFieldType.Bcd6:
                    dataSize = 3;
                    break;

                case MbusDataInformationField.EDataFieldType.Bcd8:
                    dataSize = 4;
                    break;

                case MbusDataInformationField.EDataFieldType.Bcd12:
                    dataSize = 6;
                    break;

                case MbusDataInformationField.EDataFieldType.Real32:
                    dataSize = 4;
                    break;

                case MbusDataInformationField.EDataFieldType.VariableLength:
                    dataSize = 1;
                    break;

                case MbusDataInformationField.EDataFieldType.SpecialFunctions:
                    dataSize = 0;
                    break;

                default:
                    throw new NotImplementedException("MbusRawData " + dataType.ToString());
            }
            return dataSize;
        }

        /// <summary>
        /// Reads the length byte of a variable-length field and rewrites dataType and dataSize to
        /// the concrete encoding. It returns the signed flag for BCD conversion: false for both BCD
        /// ranges and true otherwise. It acts only while the type is still VariableLength with size
        /// 1, so once converted it reads nothing and returns true.
        /// </summary>
        bool ReadVariableLengthType(MbusStreamReader streamReader)
        {
            bool signedBcd = true;
            if ((dataType == MbusDataInformationField.EDataFieldType.VariableLength) &&
                (dataSize == 1))
            {
                bool eofFound;
                byte lVar = streamReader.GetByte(out eofFound);
                if (eofFound)
                    throw new MbusStreamEofFound();
                // Counts the length byte so ReadDataSize covers every byte taken from the stream.
                readDataSize++;

                // Example: 0x0A yields a ten-byte BytesSequence. 0x00 yields size 0, so ReadData
                // reads nothing and valid stays false.
                if (lVar <= 0xBF) // ASCII String with LVAR characters
                {                
                    dataSize = lVar;
                    dataType = MbusDataInformationField.EDataFieldType.BytesSequence;
                }
                else if ((lVar >= 0xC0) && (lVar <= 0xC9))  // positive BCD number coded with 0, 2, 4, 6, 8 and 12 BCD digits
                {
                    // The low nibble is the byte count; for example, 0xC4 gives four bytes as
                    // Bcd8. Nibbles 0, 5 and 7 to 9 fall to the default and throw.
                    signedBcd = false;
                    switch (lVar)
                    {
                        case 0xC1:
                            dataSize = 1;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd2;
                            break;

                        case 0xC2:
                            dataSize = 2;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd4;
                            break;

                        case 0xC3:
                            dataSize = 3;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd6;
                            break;

                        case 0xC4:
                            dataSize = 4;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd8;
                            break;

                        case 0xC6:
                            dataSize = 6;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd12;
                            break;

                        default:
                            // The reported digit count is the low nibble doubled, so 0xC5 reports
                            // 10.
                            throw new System.NotImplementedException(String.Format(MultiLang.ml.ml_string(15, "Variable length Positive BCD{0}"), ((lVar & 0xF) * 2)));                            
                    }
                }
                else if ((lVar >= 0xD0) && (lVar <= 0xD9))  // negative BCD number coded with 0, 2, 4, 6, 8 and 12 BCD digits
                {
                    signedBcd = false;
                    // The sign is not given to the converter; ReadData negates the result at its
                    // end.
                    negativeBcd = true;
                    switch (lVar)
                    {
                        case 0xD1:
                            dataSize = 1;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd2;
                            break;

                        case 0xD2:
                            dataSize = 2;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd4;
                            break;

                        case 0xD3:
                            dataSize = 3;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd6;
                            break;

                        case 0xD4:
                            dataSize = 4;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd8;
                            break;

                        case 0xD6:
                            dataSize = 6;
                            dataType = MbusDataInformationField.EDataFieldType.Bcd12;
                            break;

                        default:
                            throw new System.NotImplementedException(String.Format(MultiLang.ml.ml_string(16, "Variable length Negative BCD{0}"), ((lVar & 0xF) * 2)));
                    }
                }
                else if ((lVar >= 0xE0) && (lVar <= 0xEF))  // binary number with 0 to 12 significant BCD digits
                {
                    // The low nibble is the byte count; for example, 0xE6 gives a six-byte
                    // Integer48. Binary values return the signed flag as true, but the integer
                    // cases below do not use it.
                    switch (lVar)
                    {
                        case 0xE1:
                            dataSize = 1;
                            dataType = MbusDataInformationField.EDataFieldType.Integer8;
                            break;

                        case 0xE2:
                            dataSize = 2;
                            dataType = MbusDataInformationField.EDataFieldType.Integer16;
                            break;

                        case 0xE3:
                            dataSize = 3;
                            dataType = MbusDataInformationField.EDataFieldType.Integer24;
                            break;

                        case 0xE4:
                            dataSize = 4;
                            dataType = MbusDataInformationField.EDataFieldType.Integer32;
                            break;

                        case 0xE6:
                            dataSize = 6;
                            dataType = MbusDataInformationField.EDataFieldType.Integer48;
                            break;

                        case 0xE8:
                            dataSize = 8;
                            dataType = MbusDataInformationField.EDataFieldType.Integer64;
                            break;

                        default:
                            throw new System.NotImplementedException(String.Format(MultiLang.ml.ml_string(17, "Variable length Binary number with {0} bytes"), (lVar & 0xF)));
                    }
                }
                else if (lVar == 0xF8)  // Floating point number with IEEE 754 format
                {
                    throw new System.NotImplementedException(string.Format(MultiLang.ml.ml_string(18, "Variable length: floating point IEEE 754")));
                }
                else
                {
                    // Reached for 0xCA–0xCF, 0xDA–0xDF, 0xF0–0xF7 and 0xF9–0xFF.
                    throw new System.NotImplementedException(string.Format(MultiLang.ml.ml_string(19, "Variable length: wrong LVAR value {0}"), lVar.ToString("X02")));
                }
            }
            return signedBcd;
        }

        /// <summary>
        /// Sets a fixed integer result of 11 without reading the stream. ReadDataSize is 0
        /// afterwards.
        /// </summary>
        internal void TestReadData(MbusStreamReader streamReader)
        {
            // Rempli des valeur grosierement
            this.intData = 11;
            this.valueType = MbusValue.EValueType.Integer;
            valid = true;
            readDataSize = 0;
        }

        /// <summary>
        /// Clears validity, resolves a variable-length type, reads dataSize bytes and converts them
        /// by type, and sets valid only when conversion succeeds. A null reader or a size of 0 or
        /// at least MAX_DATA_SIZE skips reading and conversion and leaves valid false. A short read
        /// throws rather than keeping partial data.
        /// </summary>
        internal void ReadData(MbusStreamReader streamReader)
        {
            readDataSize = 0;
            // Taken before the variable-length step so that fixed BCD types use the SignedBcd
            // setting.
            var initBool = signedBcd;

            this.valid = false;

            if ((dataType == MbusDataInformationField.EDataFieldType.VariableLength) &&
                (dataSize == 1))
            {
                // This may change dataType and dataSize, so the size test and the switch below see
                // the concrete encoding.
                initBool = ReadVariableLengthType(streamReader);
            }

            if ((streamReader != null) && (dataSize > 0) && (dataSize < MAX_DATA_SIZE))
            {
                // Read the RawData
                if (dataType != MbusDataInformationField.EDataFieldType.NoData)
                {
                    rawData = new byte[dataSize];
                    // This local shadows the field of the same name; the field is updated by
                    // adding this count below.
                    int readDataSize = streamReader.Read(rawData);
                    if (readDataSize != dataSize)
                        throw new MbusDataReadError();
                    this.readDataSize += readDataSize;
                }

                switch (dataType)
                {
                    case MbusDataInformationField.EDataFieldType.NoData:
                        valueType = MbusValue.EValueType.NoData;
                        valid = true;
                        break;

                    case MbusDataInformationField.EDataFieldType.VariableLength:
                        break;

                    case MbusDataInformationField.EDataFieldType.BytesSequence:
                        valid = true;
                        valueType = MbusValue.EValueType.BytesSequence;
                        break;

                    case MbusDataInformationField.EDataFieldType.Integer8:
                        {
                            DataUnion dataUnion = new DataUnion();
                            // Each integer case copies the raw bytes into a DataUnion and reads
                            // the member named for its width.
                            dataUnion = CommonTools.Convertor.CopyBytesToStruct<DataUnion>(rawData);
                            intData = dataUnion.int08Value;
                            valueType = MbusValue.EValueType.Integer;
                            valid = true;
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Integer16:
                        {
                            DataUnion dataUnion = new DataUnion();
                            dataUnion = CommonTools.Convertor.CopyBytesToStruct<DataUnion>(rawData);
                            // With bit 15 clear the value is masked to 16 bits; with bit 15 set,
                            // int16Value is taken as is.
                            if ((dataUnion.int16Value & 0x00008000) == 0) 
                            {
                                intData = dataUnion.int16Value & 0x0000FFFF;
                            }
                            else
                            {
                                intData = dataUnion.int16Value;
                            }
                            valueType = MbusValue.EValueType.Integer;
                            valid = true;
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Integer24:
                        {
                            DataUnion dataUnion = new DataUnion();
                            dataUnion = CommonTools.Convertor.CopyBytesToStruct<DataUnion>(rawData);
                            // Sign extension for three bytes: shifting left by 8 moves bit 23 into
                            // the sign bit, and dividing by 256 moves it back. Example: 0x00FFFFFF
                            // becomes 0xFFFFFF00, which is -256, and -256 / 256 gives -1.
                            if ((dataUnion.int32Value & 0x00800000) != 0)
                            {
                                intData = (dataUnion.int32Value << 8) / 256;
                            }
                            else
                            {
                                intData = dataUnion.int32Value;
                            }
                            valueType = MbusValue.EValueType.Integer;
                            valid = true;
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Integer32:
                        {
                            DataUnion dataUnion = new DataUnion();
                            dataUnion = CommonTools.Convertor.CopyBytesToStruct<DataUnion>(rawData);
                            intData = dataUnion.int32Value;
                            valueType = MbusValue.EValueType.Integer;
                            valid = true;
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Integer48:
                        {
                            DataUnion dataUnion = new DataUnion();
                            dataUnion = CommonTools.Convertor.CopyBytesToStruct<DataUnion>(rawData);
                            bigIntData = dataUnion.int64Value & 0x0000FFFFFFFFFFFF;
                            // Same sign extension for six bytes using a 16-bit shift and division
                            // by 65536. Example: 0x0000FFFFFFFFFFFF becomes -65536 after the shift
                            // and -1 after the division.
                            bigIntData = ((dataUnion.int64Value << 16) / 65536);
                            valueType = MbusValue.EValueType.BigInteger;
                            valid = true;
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Integer64:
                        {
                            DataUnion dataUnion = new DataUnion();
                            dataUnion = CommonTools.Convertor.CopyBytesToStruct<DataUnion>(rawData);
                            bigIntData = dataUnion.int64Value;
                            valueType = MbusValue.EValueType.BigInteger;
                            valid = true;
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Bcd2:
                        {
                            // The code treats long.MaxValue from the converter as a failed
                            // conversion. initBool is the signed flag chosen above.
                            long bcdValue = CommonTools.Convertor.BcdToInt64(rawData, initBool);
                            valueType = MbusValue.EValueType.Integer;

                            if (bcdValue != long.MaxValue)
                            {
                                intData = (int)bcdValue;
                                valid = true;
                            }
                            else
                            {
                                // A saturated placeholder is stored, but valid stays false, so
                                // Valid reports false.
                                intData = 0x7F;
                                valid = false;
                            }

                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Bcd4:
                        {
                            long bcdValue = CommonTools.Convertor.BcdToInt64(rawData, initBool);
                            valueType = MbusValue.EValueType.Integer;

                            if (bcdValue != long.MaxValue)
                            {
                                intData = (int)bcdValue;
                                valid = true;
                            }
                            else
                            {
                                intData = 0x7FFF;
                                valid = false;
                            }

                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Bcd6:
                        {
                            long bcdValue = CommonTools.Convertor.BcdToInt64(rawData, initBool);
                            valueType = MbusValue.EValueType.Integer;

                            if (bcdValue != long.MaxValue)
                            {
                                intData = (int)bcdValue;
                                valid = true;
                            }
                            else
                            {
                                intData = 0x7FFFFFFF;
                                valid = false;
                            }
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Bcd8:
                        {
                            long bcdValue = CommonTools.Convertor.BcdToInt64(rawData, initBool);
                            valueType = MbusValue.EValueType.Integer;

                            if (bcdValue != long.MaxValue)
                            {
                                intData = (int)bcdValue;
                                valid = true;
                            }
                            else
                            {
                                intData = 0x7FFFFFFF;
                                valid = false;
                            }
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Bcd12:
                        {
                            long bcdValue = CommonTools.Convertor.BcdToInt64(rawData, initBool);
                            // Twelve BCD digits can exceed int range, so this case stores into
                            // bigIntData as BigInteger.
                            valueType = MbusValue.EValueType.BigInteger;

                            if (bcdValue != long.MaxValue)
                            {
                                bigIntData = bcdValue;
                                valid = true;
                            }
                            else
                            {
                                bigIntData = long.MaxValue;
                                valid = false;
                            }
                        }
                        break;

                    case MbusDataInformationField.EDataFieldType.Real32:
                        {
                            DataUnion dataUnion = new DataUnion();
                            dataUnion = CommonTools.Convertor.CopyBytesToStruct<DataUnion>(rawData);
                            // The four raw bytes are read back through the float member of
                            // DataUnion.
                            real32Value = dataUnion.floatValue;
                            valueType = MbusValue.EValueType.Float;
                            valid = true;
                        }
                        break;

                    default:
                        throw new System.NotImplementedException(dataType.ToString());
                }

                // Negation runs only on a valid result and flips both backing fields; Value shows
                // only the field that ValueType selects. Example: after a 0xD2 length byte, a Bcd4
                // result of 1234 becomes -1234.
                if (negativeBcd && valid)
                {
                    intData = -intData;
                    bigIntData = -bigIntData;
                }
            }

        }

        /// <summary>
        /// The total number of data contained in the RawData
        /// </summary>
        internal byte DataSize
        {
            get
            {
                return dataSize;
            }
        }


        /// <summary>
        /// Stays 0 when ReadData skipped reading because of a null reader or an out-of-range size.
        /// </summary>
        internal int ReadDataSize
        {
            get
            {
                return readDataSize;
            }
        }

        /// <summary>
        /// Type of data
        ///  read from the telegram
        /// </summary>
        public MbusDataInformationField.EDataFieldType DataType
        {
            get
            {
                return dataType;
            }
        }

        /// <summary>
        /// Type of value
        /// converted  to float/16bits Integer ....
        /// </summary>
        public MbusValue.EValueType ValueType
        {
            get
            {
                return valueType;
            }
        }

        /// <summary>
        /// Requires both a successful conversion and a non-null Value, so a NoData result is never
        /// reported valid.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (this.valid) && (this.Value != null);
            }
        }

        /// <summary>
        /// Affects only fixed BCD types. For variable-length fields the length byte decides
        /// signedness.
        /// </summary>
        public bool SignedBcd
        {
            set
            {
                signedBcd = value;
            }

            get
            {
                return signedBcd;
            }
        }

        /// <summary>
        /// Bytes of the last read, or null before any read. For BytesSequence the same array is
        /// also returned as Value.
        /// </summary>
        public object RawData
        {
            get
            {
                return rawData;
            }
        }

        /// <summary>
        /// Boxes the field that ValueType selects. It returns null for NoData, which is also the
        /// state before any ReadData.
        /// </summary>
        public object Value
        {
            get
            {
                object value = null;
                switch (this.ValueType)
                {
                    case MbusValue.EValueType.NoData:
                        break;
                    case MbusValue.EValueType.Integer:
                        value = intData;
                        break;
                    case MbusValue.EValueType.BigInteger:
                        value = bigIntData;
                        break;
                    case MbusValue.EValueType.Float:
                        value = (float)real32Value;
                        break;
                    case MbusValue.EValueType.BytesSequence:
                        value = rawData;
                        break;
                    default:
                        throw new System.NotImplementedException("Value type" + this.ValueType.ToString());
                }
                return value;
            }
        }

    }
}
