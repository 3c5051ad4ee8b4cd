/*
 * Turns one M-Bus data record header into a typed value object. Parse reads the data information
 * block first. It then reads the value information block unless the data field type is NoData or
 * the DIF is 0x2F, and counts the bytes consumed in readLength. CreateValueObject must be called
 * after Parse on the same stream: it asks the VIB for a type code and multiplier code, reads the
 * record's data and switches on the code to build the matching MbusValue subclass. It then copies
 * validity, storage number and the function-field sub type onto that object. Data that cannot be
 * mapped yields MbusValueInvalid, while unknown VIF categories or type codes throw.
 */
using System;
using System.Text;
using System.IO;
using CommonTools;
using MbusLib.Table11;
using MbusLib.Table12;
using MbusLib.Table09;
using MbusLib.TableBravovo;
using MbusLib.Pridatec;


namespace MbusLib
{
	/// <summary>
	/// Holds the DIB and VIB of one data record; Parse resets readLength and parses into the same
	/// block objects each time.
	/// </summary>
	public class MbusDataRecordHeader : MbusReaderItemBase
	{
		/// <summary>
		/// Created once and refilled by each Parse; CreateValueObject reads its data field type,
		/// DIF, storage number and function field.
		/// </summary>
		MbusDataInformationBlock	dib		= new MbusDataInformationBlock();
		/// <summary>
		/// Parsed only when the record carries data; CreateValueObject asks it which VIF category
		/// applies and for the type code and multiplier code.
		/// </summary>
		MbusValueInformationBlock	vib		= new MbusValueInformationBlock();
		/// <summary>
		/// Bytes consumed for this record: Parse sets it to the DIB and VIB lengths, and
		/// CreateValueObject adds the data, plain-text length byte and text it reads.
		/// </summary>
		int							readLength		= 0;

			
		
		public	MbusDataRecordHeader	()
		{
		}


		/// <summary>
		/// Reads the DIB before the VIB, because the DIB decides whether a VIB follows. State 1 is
		/// cleared first and set again only after both reads succeed, so a null reader or an
		/// exception from either block leaves it cleared.
		/// </summary>
		public override void	Parse	(MbusStreamReader streamReader)
		{
			SetState(1, false);
			readLength		= 0;
			if (streamReader != null)
			{
				dib.Parse(streamReader);
				readLength	+= dib.ReadLength;
				// No VIB follows when the data field says NoData or the DIF is 0x2F; in that case
				// readLength covers the DIB alone.
				if (dib.DataFieldType != MbusDataInformationField.EDataFieldType.NoData && dib.Dif != 0x2F)
				{
					vib.Parse(streamReader);
					readLength	+= vib.ReadLength;
				}
			}
			else
			{
				throw new ArgumentNullException("streamReader");
			}
			SetState(1, true);
		}
		
		
		/// <summary>
		/// The header exposes no raw bytes of its own, so this is always null.
		/// </summary>
		public override byte[]	RawData	{ get { return null; } }
		
		
		/// <summary>
		/// Reads the data bytes that follow the VIB, so it must run after Parse at the same stream
		/// position. It picks a type code from the VIB category and reads the data, except for
		/// plain-text VIFs, whose text comes first. It then maps the code to a value class and
		/// finishes with validity, storage number and sub type. Cases that find no usable value
		/// yield MbusValueInvalid, so the method never returns null.
		/// </summary>
		public MbusValue	CreateValueObject	(ref MbusStreamReader streamReader)
		{
			MbusValue			retVal			= null;
			// Starts as the size the DIB announces; replaced by the size MbusRawData reports once
			// the data is read, and for plain text by data plus text size.
			byte				dataSize		= GetDataSize();
			bool				readContent		= true;
			MbusRawData			rawData			= null;
			int					mutiplierCode	= 0;
			// Stays -1 only until a VIF branch assigns it; the final branch throws, so the switch
			// always sees a code taken from the VIB.
			int					typeCode		= -1;
			
			if (vib.IsPrimaryVif)
			{
				
				typeCode	= vib.GetPrimaryVifType(out mutiplierCode);
				
			}
			else if (vib.IsPlainTextVif)
			{
				typeCode	= vib.GetPlainTextVifType(out mutiplierCode);
				// A plain-text VIF leaves the data unread here because its length byte and text
				// come before the data; case 0x87C reads them in that order.
				readContent	= false;
				
			}
			else if (vib.IsMainExtensionVif)
			{
				typeCode	= vib.GetMainExtensionVifType(out mutiplierCode);
				
			}
			else if (vib.IsAlternateExtensionVif)
			{
				typeCode	= vib.GetAlternateExtensionVifType(out mutiplierCode);
				
			}
			else if (vib.IsManufacturerSpecificVif)
			{
				typeCode	= vib.GetManufacturerSpecificVifType(out mutiplierCode);
				
			}
			else
			{
				// A VIF in none of the five categories cannot be decoded, so the record is
				// rejected with its VIF value shown in hex.
				throw new NotSupportedException(string.Format("vif type 0x{0}", vib.Value.ToString("X02")));
			}

			if (readContent)
			{
				rawData			= new MbusRawData(dib.DataFieldType);
				rawData.ReadData(streamReader);
				// The bytes consumed go into readLength, and dataSize then follows the size
				// actually read instead of the DIB's announced size.
				readLength		+= rawData.ReadDataSize;
				dataSize		= rawData.DataSize;
			}

			// The default's message lists 0x100, 0x200 and 0x400 as the FD, FB and FF extension
			// ranges, with primary codes below 0x100. Most cases build their class only when the
			// raw value is non-null and of the expected EValueType. Otherwise retVal stays null
			// and ends as MbusValueInvalid; for example, a Float value for code 0x010 does this.
			switch (typeCode)
			{
				// Energy accepts either an int, built as MbusValueEnergyWhx, or a long, built as
				// MbusValueEnergyWhBig; both take the multiplier code and copy the raw validity at
				// once.
				case 0x000:
					if (rawData.Value != null)
					{
						if (rawData.ValueType == MbusValue.EValueType.Integer)
						{
							retVal	= new MbusLib.Table09.MbusValueEnergyWhx((int)dataSize, (int)rawData.Value, dib.DataFieldType);
							retVal.MultiplierCode	= mutiplierCode;
							retVal.SetValid(rawData.Valid);
						}
						else if (rawData.ValueType == MbusValue.EValueType.BigInteger)
						{
							retVal	= new MbusValueEnergyWhBig(dataSize, (long)rawData.Value);
							retVal.MultiplierCode	= mutiplierCode;
							retVal.SetValid(rawData.Valid);
						}
					}
					break;
				case 0x008:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueEnergyJx((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x010:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueVolume((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x018:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueMass((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x020:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueOnTime(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x024:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueOperatingTime(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x028:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValuePower((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x030:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValuePowerPerHour((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x038:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueVolumeFlowPerHour((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x040:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueVolumeFlowPerMin((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x048:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueVolumeFlowPerSec((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x050:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueMassFlow((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x058:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueFlowTemperatureC((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x05C:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueReturnTemperatureC((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x060:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueTemperatureDifferenceK((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x064:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueExternalTemperatureC((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x068:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValuePressureBar((int)dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x06C:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						// convert int to short and create object
						int		tmpInt		= (int)rawData.Value;
						// The cast keeps only the low 16 bits, e.g. 0x12345 becomes 0x2345; the
						// date object is always sized 2 and marked invalid when the raw data was
						// not two bytes.
						short	tmp16		= (short) tmpInt;
						retVal				= new MbusValueDate(2, tmp16);
						if (rawData.DataSize != 2)
						{
							retVal.SetValid(false);
						}
					}
					break;
				case 0x06D:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						// The data size picks the form: 4 bytes give a date-time and 3 a time. A
						// size of 6 throws, and any other size falls through to the invalid
						// placeholder below.
						if (dataSize == 4)
						{
							retVal	= new MbusValueDateTime(dataSize, (int)rawData.Value);
						}
						else if (dataSize == 3)
						{
							retVal	= new MbusValueTime(dataSize, (int)rawData.Value);
						}
						else if (dataSize == 6)
						{
							throw new NotImplementedException("Datasize = 6 for vif " + typeCode.ToString("X02"));
						}
						if (retVal == null)
						{
							// Placeholder of size 2 and value 0, marked invalid, so an unexpected
							// size still yields an object for this code.
							retVal	= new MbusValueTime(2, 0);
							retVal.SetValid(false);
						}
					}
					break;
				case 0x06E:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						// HCA units take no multiplier code; the DIB's data field type goes to the
						// constructor instead.
						retVal	= new MbusValueUnitsHCA((int)dataSize, (int)rawData.Value, dib.DataFieldType);
					}
					break;
				case 0x070:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueAveragingDuration(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x074:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueActuallyDuration(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x078:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueFabricationNumber((int)dataSize, (int)rawData.Value, dib.DataFieldType);
					}
					break;
				case 0x079:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.BigInteger))
					{
						// A long raw value is passed as its raw byte array to the DR variant,
						// while an int goes to the plain enhanced identification class.
						retVal	= new MbusLib.Table09.MbusValueEnhancedIdentificationDR((byte[])rawData.RawData);
					}
					else if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusLib.Table09.MbusValueEnhancedIdentification((int)dataSize, (int)rawData.Value, dib.DataFieldType);
					}
					break;
				case 0x108:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueAccessNumber(dataSize, (int)rawData.Value);
					}
					break;
				case 0x109:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueDeviceType(dataSize, (int)rawData.Value);
					}
					break;
				case 0x10A:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueManufacturer(dataSize, (int)rawData.Value);
					}
					break;
				case 0x10B:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.BytesSequence))
					{
						retVal	= new MbusValueParameterSetIdent((byte[])rawData.Value);
					}
					break;
				case 0x10C:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.BigInteger))
					{
						retVal	= new MbusValueModelVersion(dataSize, (long)rawData.Value);
					}
					break;
				case 0x117:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueErrorFlag(dataSize, (int)rawData.Value);
					}
					break;
				case 0x11F:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueRemoteControl(dataSize, (int)rawData.Value);
					}
					break;
				case 0x122:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueSizeOfStorageBlock(dataSize, (int)rawData.Value);
					}
					break;
				case 0x128:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueStorageIntervalMonths(dataSize, (int)rawData.Value);
					}
					break;
				case 0x173:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueListeningWindowManagementDataTypeL(dataSize, (int)rawData.Value);
					}
					break;
				case 0x11C:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValuesBaudRate(dataSize, (int)rawData.Value);
					}
					break;
				case 0x12C:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						// The multiplier code is passed to the constructor here instead of being
						// set through the MultiplierCode property.
						retVal	= new MbusValuesDurationSinceLastReadout(dataSize, (int)rawData.Value, mutiplierCode);
					}
					break;
				case 0x171:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValuesWiFiQuality(dataSize, (int)rawData.Value);
					}
					break;
				case 0x110:
					if (rawData.ValueType == MbusValue.EValueType.Integer)
					{
						retVal	= new MbusValueCustomerLocation((int)dataSize, (int)rawData.Value, rawData.DataType);
					}
					break;
				case 0x166:
					if (rawData.ValueType == MbusValue.EValueType.Integer)
					{
						retVal	= new MbusValueMeterParameter((int)dataSize, (int)rawData.Value, rawData.DataType);
					}
					break;
				case 0x200:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueEnergyMWh(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x202:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueReactiveEnergyKVARh(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x208:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueEnergyGJ(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x210:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueVolumeKM3(dataSize, (int)rawData.Value, dib.DataFieldType);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x218:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueMassT(dataSize, (int)rawData.Value);
						retVal.MultiplierCode	= mutiplierCode;
					}
					break;
				case 0x221:
					if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
					{
						retVal	= new MbusValueVolumeFeet3(dataSize, (int)rawData.Value);
					}
					break;
				case 0x45F:
					if (rawData.ValueType == MbusValue.EValueType.BytesSequence)
					{
						retVal	= new MbusValuesWalkByDataSet((byte[])rawData.Value);
					}
					break;
				case 0x46E:
					if (rawData.ValueType == MbusValue.EValueType.Integer)
					{
						retVal	= new MbusValueKTier((int)dataSize, (int)rawData.Value, rawData.DataType);
					}
					break;
				case 0x87C:
					bool	endOfStream;
					// The plain-text layout is a length byte, that many text bytes, then the data
					// bytes, all read here in that order from the same stream.
					byte	textLength		= streamReader.GetByte(out endOfStream);
					if (endOfStream)
					{
						throw new MbusStreamEofFound();
					}
					// Counts the length byte itself.
					readLength++;
					// A zero length reads nothing more, so retVal stays null and the record
					// becomes MbusValueInvalid.
					if (textLength > 0)
					{
						byte[]	plainTextData	= new byte[textLength];
						// readLength grows by the count Read reports, which is also the text size
						// added to dataSize.
						int		plainTextSize	= streamReader.Read(plainTextData);
						readLength		+= plainTextSize;
						rawData			= new MbusRawData(dib.DataFieldType);
						rawData.ReadData(streamReader);
						readLength		+= rawData.ReadDataSize;
						// The byte cast wraps past 255, e.g. 4 data bytes plus 254 text bytes give
						// 2.
						dataSize		= (byte)(rawData.DataSize + plainTextSize);
						MbusValuePlainText	vifPlainText	= new MbusValuePlainText(plainTextData);
						if ((rawData.Value != null) && (rawData.ValueType == MbusValue.EValueType.Integer))
						{
							// Only four texts are recognised; any other text, or a value that is
							// not an int, leaves retVal null and yields MbusValueInvalid.
							switch (vifPlainText.PlainText)
							{
								case "% BATT":
									retVal	= new MbusValuePowerConcuptionMainBattery(plainTextData, (int)rawData.Value);
									break;
								case "#UI":
									// BitConverter uses the machine's byte order, so element 0 is
									// the lowest byte on little-endian machines: a value of 0x0105
									// gives a count of 5. The #FT and #AL counters are cut to one
									// byte the same way.
									byte[]	dismantleArr	= BitConverter.GetBytes((int)rawData.Value);
									retVal	= new MbusValuePlainTextDismantleCounter(plainTextData, (byte)Convert.ToByte(dismantleArr.GetValue(0)));
									break;
								case "#FT":
									byte[]	functenCounter	= BitConverter.GetBytes((int)rawData.Value);
									retVal	= new MbusValuePlainTextFunctenCounter(plainTextData, (byte)Convert.ToByte(functenCounter.GetValue(0)));
									break;
								case "#AL":
									byte[]	alertCounterArr	= BitConverter.GetBytes((int)rawData.Value);
									retVal	= new MbusValuePlainTextAlertCounter(plainTextData, (byte)Convert.ToByte(alertCounterArr.GetValue(0)));
									break;
							}
						}
					}
					break;
				default:
					// The type code is split into high and low parts for the message, e.g. 0x1FE
					// prints as [0x100, 0xFE]; the stream position shows where decoding stopped.
					throw new NotImplementedException (string.Format ("dif {0} vif Type [0x{1}, 0x{2}] : 00 - primary, 0x100 - ext FD, 0x200 - ext FB, 0x400 - ext FF, Stream last pos {3}",
					                                                                  dib.Dif.ToString ("X02"), (typeCode & 0xFF00).ToString ("X02"), (typeCode & 0x00FF).ToString ("X02"),
					                                                                  streamReader.Position));
			}
			if (retVal != null)
			{
				// Raw validity can only lower the value's validity, never raise it, so a value
				// already marked invalid by a size check stays invalid.
				if (retVal.Valid && !rawData.Valid)
				{
					retVal.SetValid(rawData.Valid);
				}
				// The storage number comes from the DIB for every value built here.
				retVal.StorageNumber	= dib.StorageNumber;
				
				MbusValue.EValueSubType	subType	= MbusValue.EValueSubType.Instant;
				// Only four function fields map to a sub type; any other value throws
				// ArgumentOutOfRangeException even though a value object was already built.
				switch (dib.FunctionField)
				{
					case MbusDataInformationBlock.EFunctionField.InstanteneousValue:
						subType	= MbusValue.EValueSubType.Instant;
						break;
					case MbusDataInformationBlock.EFunctionField.MaximumValue:
						subType	= MbusValue.EValueSubType.MaxValue;
						break;
					case MbusDataInformationBlock.EFunctionField.MinimumValue:
						subType	= MbusValue.EValueSubType.MinValue;
						break;
					case MbusDataInformationBlock.EFunctionField.ValueDuringErrorState:
						subType	= MbusValue.EValueSubType.ValueDuringError;
						break;
					default:
						throw new ArgumentOutOfRangeException();
	
				}
				retVal.SetSubType(subType);
				// Runs after the case above set MultiplierCode, because the prefix is derived from
				// the multiplier code in place at this moment.
				retVal.UpdateMeasurePrefix();
			}
			else
			{
				// Stands in for every case that built nothing, so the caller always receives an
				// object.
				retVal	= new MbusValueInvalid ();
			}
			return retVal;
		}
		
	
		/// <summary>
		/// The header is valid only when both the DIB and the VIB report valid.
		/// </summary>
		public override bool	Valid
		{	
			get 
			{
				bool	retVal 		= true;
				if (!dib.Valid)
				{
					retVal		= false;
				}
				if (!vib.Valid)
				{
					retVal		= false;
				}
				return retVal;
			} 
		}
		
	
		public override int	ItemId
		{	
			get 
			{
				return MBUS_DATA_HEADER;
			}
		}
		
	
		/// <summary>
		/// Size announced by the DIB; CreateValueObject uses it until the size actually read
		/// replaces it.
		/// </summary>
		public byte	GetDataSize	()
		{
			return dib.GetDataSize();
		}
		
	
		/// <summary>
		/// Total bytes consumed for the record; read it after CreateValueObject, since that call
		/// adds the data and plain-text bytes to what Parse counted.
		/// </summary>
		public int	ReadLength
		{
			get
			{
				return readLength;
			}
		}
	}
}
