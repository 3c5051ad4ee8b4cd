/*
 * Turns a device's readout, a tree of data items, into one flat list of MobMapping rows and at the
 * same time picks the known fields out of them into typed members. Either Load overload walks the
 * tree, builds a row for each item and hands it to Add, which appends the row and parses its value
 * by object id. Month codes are kept aside as monthly history. After the last item, AddFinished
 * fills in the serial number and clears cut-off and history values whose dates never arrived, so
 * it must run after all Add calls. Static helpers give localized field names and work out the
 * dates shown beside the monthly values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CommonTools;
using MbusLib;
using MbusLib.TableBravovo;

namespace BusinessObjects
{
	public class DevicePackage : BusinessObject
	{
		protected const string NotValidDoubleStr = "--";
		protected const string NotValidDateStr = "--.--.--";

		#region Attributes
		/// <summary>
		/// Every item passed to Add, valid or not, in the order received; the typed fields below
		/// hold the values parsed from them.
		/// </summary>
		protected IList<MobMapping> deviceItems = new List<MobMapping>();
		private int objectPackageId = 0;
		/// <summary>
		/// int.MinValue marks an integer field as not yet read; date fields use
		/// DataExchange.NotDefinedDate for the same purpose, and MeterValue fields stay null until
		/// a value arrives.
		/// </summary>
		private int deviceNumber = int.MinValue;
		private int deviceSubType = 0;
		private DateTime actualDate = DataExchange.NotDefinedDate;
		private DateTime cutOffDate = DataExchange.NotDefinedDate;
		private DateTime lastMonthEndDate = DataExchange.NotDefinedDate;
		private TimeOfDay actualTime = DataExchange.NotDefinedTime;
		private MeterValue meterReadingValue = null;
		private string meterReadingValueMeasureUnit = "";
		private string manufacturerId = "";
		private int serialNumber = int.MinValue;
		private int softwareVersion = int.MinValue;
		private int operatingHours = int.MinValue;
		private int errorFlag = int.MinValue;
		private DateTime errorDate = DataExchange.NotDefinedDate;
		/// <summary>
		/// Set only after a day-resolution error date, or a defined first-code error date, has been
		/// parsed.
		/// </summary>
		private bool errorDatePresented = false;
		private bool cutOffDatePresented = false;
		private MeterValue actualValue = null;
		private string actualValueMeasureUnit = "";
		private string statisticMeasureUnit = "";
		private int accessNumber = int.MinValue;
		private int status = int.MinValue;
		private int signature = int.MinValue;
		private string modelVersion = "";
		private int powerConsumptionMainBattery = int.MinValue;
		private int remoteControl = int.MinValue;
		private string parameterSetIdent = "";
		private MeterValue lastMonthEndValue = null;
		private string lastMonthEndValueMeasureUnit = "";
		private bool packageValid = true;
		private readonly EDeviceType deviceType = EDeviceType.NotInitialized;

		private DateTime dateDuringError = DataExchange.NotDefinedDate;

		private MeterValue dismantleCounter = null;
		private string dismantleCounterMeasureUnit = "";
		private DateTime dismantleDate = DataExchange.NotDefinedDate;

		private MeterValue functionTestCounter = null;
		private string functionTestCounterMeasureUnit = "";
		private DateTime functionTestDate = DataExchange.NotDefinedDate;

		private MeterValue alertCounter = null;
		private string alertCounterMeasureUnit = "";
		private DateTime alertDate = DataExchange.NotDefinedDate;

		private int position = 0;

		public enum EDeviceType
		{
			NotInitialized = 0,
			CollectorDevice,
			StandardDevice,
			SmokeDetector,
		}

		/// <summary>
		/// Display dates for history slots 0 to 12, filled by GetMonthValues when the first history
		/// date arrives; monthsValue keeps the raw row for each month code, so a later row for the
		/// same month replaces the earlier one.
		/// </summary>
		private Dictionary<int, string> monthsText = new Dictionary<int, string>();
		private Dictionary<int, MobMapping> monthsValue = new Dictionary<int, MobMapping>();
		#endregion

		public DevicePackage(EDeviceType deviceType)
		{
			this.deviceType = deviceType;
		}

		/// <summary>
		/// A number given here is overwritten if Add later receives a valid LEVEL_1_DATA_ID item.
		/// </summary>
		public DevicePackage(int deviceNumber, EDeviceType deviceType)
		{
			this.deviceNumber = deviceNumber;
			this.deviceType = deviceType;
		}

		private MbusConst.ESUB_TYPE_ID DeviceSubtypHkve = MbusConst.ESUB_TYPE_ID.HKVE;
		private MbusConst.ESUB_TYPE_ID DeviceSubtypRWM = MbusConst.ESUB_TYPE_ID.RWM;

		#region Properties
		public MbusConst.ESUB_TYPE_ID GetDeviceType
		{
			get
			{
				// Casts whatever was read as the subtype; a value with no matching enum member
				// still casts without error, and an unread subtype gives 0.
				return (MbusConst.ESUB_TYPE_ID)DeviceSubType;
			}
		}

		public EDeviceType DeviceType
		{
			get
			{
				return deviceType;
			}
		}

		public int DeviceGroupIndex
		{
			get;
			set;
		}
		#endregion

		/// <summary>
		/// Turns each DescriptionItem into a MobMapping tagged with devicecounter and passes it to
		/// Add, so rows are parsed as they arrive. Child lists are loaded by recursion with the
		/// device flag set to false, which flattens the tree depth-first with each parent before
		/// its children. A null list adds nothing, and elements that are not DescriptionItem make
		/// the foreach cast throw.
		/// </summary>
		public void Load(bool mobdata, int devicecounter, IList dataList)
		{
			if (dataList == null)
			{
			}
			else
			{
				foreach (DescriptionItem di in dataList)
				{
					// Rows built here always get AHW_ID 1 and an empty Object_Storage.
					MobMapping res = new MobMapping();

					res.AHW_ID = 1;
					res.Object_Package_ID = devicecounter;
					// Object_Typ is false when the item wraps an MbusValue and true for any other
					// payload, including null.
					MbusLib.MbusValue mbusValue = di.Item as MbusLib.MbusValue;
					if (mbusValue != null)
					{
						res.Object_Typ = false;
					}
					else
					{
						res.Object_Typ = true;
					}
					res.Object_ID = di.Id.ToString();
					res.Device_Typ = mobdata;
					res.Value = di.Value;
					res.ValueName = di.Name;
					res.Valid = di.Valid;

					// The row records the name of the current UI culture, with a fixed locale used
					// if none is set.
					System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
					if (ci != null)
					{
						res.Locale = ci.Name;
					}
					else
					{
						res.Locale = "de_DE";
					}
					res.Measure_Unit = di.MeasureUnit;
					res.Object_Storage = "";
					res.Listen_Name = "Lindenweg 7";

					Add(res);
					
					// enter childlist (recursive)
					if (di.Expandable && di.Id != 16411)
					{
						// Items with id 16411 are added themselves, but their children are never
						// loaded; an expandable item with null children adds nothing more.
						IList children = di.Children;
						if (children != null)
						{
							Load(false, devicecounter, children);
						}
					}
				}
			}
		}

		/// <summary>
		/// Flattens readout items in the same way: every item becomes a row for Add, and children
		/// are loaded by recursion with the flag false, except under id 16411.
		/// </summary>
		public void Load(bool isDongleData, int devicecounter, IEnumerable<ACT46Lib.Readout.MBusItem> dataList)
		{
			if (dataList == null)
			{
			}
			else
			{
				foreach (ACT46Lib.Readout.MBusItem ei in dataList)
				{
					MobMapping res = new MobMapping();

					res.AHW_ID = 1;
					res.Object_Package_ID = devicecounter;
					res.Object_ID = ei.Id.ToString();
					res.Device_Typ = isDongleData;
					res.Value = ei.Value;
					// Only the JP_SPEC_LANG_OUTPUT item keeps its own name, and only when that
					// name is not empty; every other row is named after the item's Type value as
					// text.
					if (ei.Id == MbusConst.JP_SPEC_LANG_OUTPUT && !string.IsNullOrEmpty(ei.Name))
					{
						res.ValueName = ei.Name;
					}
					else
					{
						res.ValueName = ei.Type.ToString();
					}
					res.Valid = ei.IsValid;

					System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
					if (ci != null)
					{
						res.Locale = ci.Name;
					}
					else
					{
						res.Locale = "de_DE";
					}
					res.Measure_Unit = ei.Unit;
					res.Object_Storage = "";
					res.Listen_Name = "Lindenweg 7";

					Add(res);

					if (ei.Children != null && ei.Id != 16411)
					{
						Load(false, devicecounter, ei.Children);
					}
				}
			}
		}

		/// <summary>
		/// Returns the converted value of the first valid item with id 16401 in the list, or -1
		/// when the list is null or has no such item.
		/// </summary>
		private int GetWbdsId(IList dataList)
		{
			int res = -1;
			if (dataList != null)
			{
				foreach (DescriptionItem di in dataList)
				{
					if (di.Id == 16401 && di.Valid)
					{
						res = Convertor.ToInt(di.Value);
						break;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Returns true only when a valid item with id 1119 exists and the id that GetWbdsId finds
		/// among its children maps to a walk-by data set type other than Invalid. With no
		/// such item, -1 is looked up and the result stays false. dataList must not be null,
		/// because the foreach throws on null.
		/// </summary>
		public bool GetWbdsfound(IList dataList)
		{
			bool res = false;
			int convVal = -1;

			foreach (DescriptionItem di in dataList)
			{
				if (di.Id == 1119 && di.Valid)
				{
					convVal = GetWbdsId(di.Children);
					res = true;
					break;
				}
			}
			if (MbusValuesWalkByDataSet.GetWalkByDataSetType(convVal) == MbusLib.TableBravovo.WalkByDataSetType.Invalid)
			{
				res = false;
			}
			return res;
		}

		/// <summary>
		/// Must run once after the last Add, because values whose meaning depends on a date are
		/// kept only if that date arrived, whatever order the items came in.
		/// </summary>
		public void AddFinished()
		{
			// With no serial number read, the device number is copied in, and that number may
			// itself still be int.MinValue.
			if (SerialNumber == int.MinValue)
			{
				SerialNumber = DeviceNumber;
			}

			// The cut-off value is kept only when a valid day-resolution cut-off date was parsed;
			// for example, a cut-off value read with no such date ends as MeterReadingValue null.
			if (!cutOffDatePresented || cutOffDate == DataExchange.NotDefinedDate)
			{
				meterReadingValue = null;
				meterReadingValueMeasureUnit = "";
			}

			// Without a first history date, the monthly values have no dates to go with them, so
			// the last-month value, all month rows and their unit are dropped; monthsText is left
			// as it is.
			if (lastMonthEndDate == DataExchange.NotDefinedDate)
			{
				lastMonthEndValue = null;
				lastMonthEndValueMeasureUnit = "";
				monthsValue.Clear();
				statisticMeasureUnit = "";
			}
		}

		/// <summary>
		/// Appends the row, then parses it. The package id follows the last row added, and only a
		/// valid row with a non-null value updates the typed fields, so a later valid row for the
		/// same id overwrites an earlier one. Object_ID must be integer text, because
		/// Convert.ToInt32 throws on any other text.
		/// </summary>
		public void Add(MobMapping item)
		{
			deviceItems.Add(item);
			objectPackageId = item.Object_Package_ID;

			int objectId = Convert.ToInt32(item.Object_ID);

			if (item.Value != null && item.Valid)
			{
				switch (objectId)
				{
					case MbusConst.LEVEL_1_DATA_ID:
						deviceNumber = Convertor.ToInt(item.Value);
						break;
					case MbusConst.MANUFACTURER_ID:
						manufacturerId = item.Value;
						break;
					case MbusConst.SIGNATURE:
						// The casts to ushort and byte keep only the low 16 or 8 bits in an
						// unchecked context; for example, 300 read as the access number becomes
						// 44.
						signature = (ushort)Convertor.ToInt(item.Value);
						break;
					case MbusConst.VERSION_NUMBER:
						softwareVersion = (byte)Convertor.ToInt(item.Value);
						break;
					case MbusConst.APPL_VER_SUB_TYPE_ID:
						deviceSubType = Convertor.ToInt(item.Value);
						break;
					case MbusConst.ACCESS_NUMBER:
						accessNumber = (byte)Convertor.ToInt(item.Value);
						break;
					case MbusConst.SEC_LVL_MFG_STATUS:
						status = (byte)Convertor.ToInt(item.Value);
						break;
					case MbusConst.OFL_FIELD_ERROR_DATE:
						// Error, cut-off and first history dates are accepted only at day
						// resolution. Any other date marks the caller's row itself as invalid, so
						// anything reading DeviceItems later sees it as invalid.
						MbusDateTime meDate = Convertor.ToMbusDateTime(item.Value);
						if (meDate != null && meDate.DateIntervals == MbusDateTime.EDateIntervals.Day)
						{
							errorDate = meDate.ValueDateTime;
							errorDatePresented = true;
						}
						else
						{
							item.Valid = false;
						}
						break;
					case MbusConst.OFL_FIELD_INT_DATE_INTVL_K:
						MbusDateTime scoDate = Convertor.ToMbusDateTime(item.Value);
						if (scoDate != null && scoDate.DateIntervals == MbusDateTime.EDateIntervals.Day)
						{
							cutOffDate = scoDate.ValueDateTime;
							cutOffDatePresented = true;
						}
						else
						{
							item.Valid = false;
						}
						break;
					case MbusConst.OFL_FIELD_EXT_DATE_INTVL_K:
						meterReadingValue = Convertor.ToDouble(item.Value);
						meterReadingValueMeasureUnit = item.Measure_Unit;
						break;
					case MbusConst.INT_STORING_DATE_INTR_HISTORY_K_FIRST_DATE:
						MbusDateTime leoDate = Convertor.ToMbusDateTime(item.Value);
						if (leoDate != null && leoDate.DateIntervals == MbusDateTime.EDateIntervals.Day)
						{
							// GetMonthValues fills monthsText in place and returns it, so this
							// assignment keeps the same dictionary.
							monthsText = GetMonthValues(leoDate.ValueDateTime);
							lastMonthEndDate = leoDate.ValueDateTime;
						}
						else
						{
							item.Valid = false;
						}
						break;
					case MbusConst.FIELD_EXT_DATE_INTVL_K_LAST_MONTH:
						lastMonthEndValue = Convertor.ToDouble(item.Value);
						lastMonthEndValueMeasureUnit = item.Measure_Unit;
						break;
					case 4473:
						uint temp16;
						serialNumber = (int)Convertor.ToLong(item.Value, out temp16);
						break;
					case MbusConst.FACTORY_NR_SHORT:
						uint temp32;
						serialNumber = (int)Convertor.ToLong(item.Value, out temp32);
						break;
					case MbusConst.FIELD_OPERATING_TIME:
						operatingHours = Convertor.ToInt(item.Value);
						break;
					case MbusConst.FIELD_POWER_CONSUMPTION_MAIN_BATTERY:
						powerConsumptionMainBattery = Convertor.ToInt(item.Value);
						break;
					case MbusConst.JP_STATUS_PARAM_PARAMS_SET_IDENT:
						parameterSetIdent = item.Value;
						break;
					case MbusConst.JP_STATUS_PARAM_MODEL_VERSION:
						modelVersion = item.Value;
						break;
					case MbusConst.FIELD_ERROR_FLAGS:
						errorFlag = Convertor.ToInt(item.Value);
						break;
					case MbusConst.JP_STATUS_PARAM_REMOTE_CONTROL:
						remoteControl = Convertor.ToInt(item.Value);
						break;
					case MbusConst.FIELD_EXT_VALUE_RAW:
						actualValue = Convertor.ToDouble(item.Value);
						actualValueMeasureUnit = item.Measure_Unit;
						break;
					case MbusConst.DATE_RES_M:
						// Unlike the dates above, the current date and time accept any resolution,
						// and a null conversion resets them to the not-defined values.
						MbusDateTime dateM = Convertor.ToMbusDateTime(item.Value);
						if (dateM != null)
						{
							actualDate = dateM.ValueDateTime;
						}
						else
						{
							actualDate = DataExchange.NotDefinedDate;
						}
						break;
					case MbusConst.JP_CURRENT_TIME_R:
						MbusDateTime currTime = Convertor.ToMbusDateTime(item.Value);
						if (currTime != null)
						{
							actualTime = new TimeOfDay(currTime.ValueDateTime);
						}
						else
						{
							actualTime = DataExchange.NotDefinedTime;
						}
						break;
					// Ids 16414, 16415 and 16416 share the branches of the dismantle, function
					// test and alarm counters.
					case 16414:
					case MbusConst.OL_FIELD_DISMANTLE_COUNTER:
						// Only the first byte of the integer is kept. BitConverter.GetBytes
						// returns bytes in machine order, which on little-endian machines puts the
						// lowest byte first, so 261 (0x0105) gives a count of 5.
						byte[] dismantleByte = BitConverter.GetBytes(Convertor.ToInt(item.Value));
						dismantleCounter = Convertor.ToDouble(Convertor.ToExString((int)Convert.ToByte(dismantleByte[0]))); //at this age the Rwm value is only the first byte so we convert it so
						dismantleCounterMeasureUnit = item.Measure_Unit;
						break;
					case 16415:
					case MbusConst.OL_FIELD_FUNCTION_TEST_COUNTER:
						functionTestCounter = Convertor.ToDouble(item.Value);
						functionTestCounterMeasureUnit = item.Measure_Unit;
						break;
					case 16416:
					case MbusConst.OL_FIELD_ALARMS_COUNTER:
						alertCounter = Convertor.ToDouble(item.Value);
						alertCounterMeasureUnit = item.Measure_Unit;
						break;
					// Four date ids share one parse: a date equal to DataExchange.InvalidErrorDate
					// counts as not defined, and the id then picks the target field. Only the
					// first-code error date also updates errorDatePresented, setting it true when
					// the date is defined, and it overwrites any error date taken earlier from
					// OFL_FIELD_ERROR_DATE.
					case MbusConst.OL_FIELD_DISMANTLE_DATE:
					case MbusConst.OL_FIELD_FUNCTION_TEST_DATE:
					case MbusConst.OL_FIELD_ALARM_DATE:
					case MbusConst.DIFVIF_DESC_ERR_DATE_TIME_FIRST_CODE:
						MbusDateTime dismantleDate = Convertor.ToMbusDateTime(item.Value);
						if (dismantleDate != null)
						{
							DateTime tdate = dismantleDate.ValueDateTime;
							if (dismantleDate.ValueDateTime == DataExchange.InvalidErrorDate)
							{
								tdate = DataExchange.NotDefinedDate;
							}
							if (objectId == MbusConst.OL_FIELD_FUNCTION_TEST_DATE)
							{
								functionTestDate = tdate;
							}
							else if (objectId == MbusConst.OL_FIELD_ALARM_DATE)
							{
								alertDate = tdate;
							}
							else if (objectId == MbusConst.OL_FIELD_DISMANTLE_DATE)
							{
								this.dismantleDate = tdate;
							}
							else
							{
								errorDate = tdate;
								errorDatePresented = tdate != DataExchange.NotDefinedDate;
							}
						}
						else
						{
							if (objectId == MbusConst.OL_FIELD_FUNCTION_TEST_DATE)
							{
								functionTestDate = DataExchange.NotDefinedDate;
							}
							else if (objectId == MbusConst.OL_FIELD_ALARM_DATE)
							{
								alertDate = DataExchange.NotDefinedDate;
							}
							else if (objectId == MbusConst.OL_FIELD_DISMANTLE_DATE)
							{
								this.dismantleDate = DataExchange.NotDefinedDate;
							}
							else
							{
								errorDate = DataExchange.NotDefinedDate;
								errorDatePresented = false;
							}
						}
						break;
					default:
						break;
				}
			}

			// Month codes are checked outside the validity test, so invalid rows are stored too
			// and GetStatisticForMonth skips them later. Months 0 to 12 are kept, a repeat
			// replaces the earlier row, and only month 1 sets the unit shown for the statistics.
			if (MbusConst.IsMonthCode(objectId))
			{
				int month = MbusConst.GetMonth(objectId);
				if (month >= 0 && month <= 12)
				{
					monthsValue[month] = item;
				}
				if (month == 1)
				{
					statisticMeasureUnit = item.Measure_Unit;
				}
			}
		}

		/// <summary>
		/// Gives the value of month 1 to 12 if its row exists and is valid, otherwise null; slot 0
		/// may be stored but is never returned here.
		/// </summary>
		public MeterValue GetStatisticForMonth(int month)
		{
			MeterValue res = null;

			if (month >= 1 && month <= 12)
			{
				if (monthsValue.ContainsKey(month))
				{
					MobMapping mm = monthsValue[month];
					if (mm.Valid)
					{
						res = Convertor.ToDouble(monthsValue[month].Value);
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Returns the display date for slot 0 to 12 from GetMonthValues, or an empty string for a
		/// slot it never filled, which is every slot when no first history date arrived.
		/// </summary>
		public string GetStatisticTextForMonth(int month)
		{
			string res = "";

			if (monthsText.ContainsKey(month))
			{
				res = monthsText[month];
			}

			return res;
		}

		/// <summary>
		/// Maps an object id to its display name through MultiLang, with a numeric text key and
		/// German text beside each key. Several ids share a key, such as 7 for both manufacturer
		/// and subtype. Ids not listed get the month text when they are month codes, with {0}
		/// filled by the month number, so month 3 gives 3; any other id gets the no-name text.
		/// </summary>
		public static string GetFieldDisplayName(int objectId)
		{
			string name = MultiLang.ml.ml_string(33, "*Nicht gefunden*");
			switch (objectId)
			{
				case MbusConst.APPL_VER_MANUFACTURER:	// 265
					name = MultiLang.ml.ml_string(7, "Medium");
					break;
				case MbusConst.APPL_VER_STATUS:			// 279
					name = MultiLang.ml.ml_string(8, "Fehlercode");
					break;
				case MbusConst.ERROR_DATE:				// 1136
					name = MultiLang.ml.ml_string(9, "Fehlerdatum");
					break;
				case MbusConst.FIELD_INT_DATE_INTVL_K:	// 1137
					name = MultiLang.ml.ml_string(10, "Stichtagsdatum");
					break;
				case MbusConst.FIELD_EXT_DATE_INTVL_K:	// 1138
					name = MultiLang.ml.ml_string(11, "Stichtagswert");
					break;
				case MbusConst.LEVEL_1_DATA_ID:			// 16390
					name = MultiLang.ml.ml_string(12, "Gerätenummer");
					break;
				case MbusConst.MANUFACTURER_ID:			// 16391
					name = MultiLang.ml.ml_string(13, "Hersteller");
					break;
				case MbusConst.SIGNATURE:				// 16392
					name = MultiLang.ml.ml_string(14, "Signatur");
					break;
				case MbusConst.VERSION_NUMBER:			// 16393
					name = MultiLang.ml.ml_string(15, "Softwareversion");
					break;
				case MbusConst.APPL_VER_SUB_TYPE_ID:	// 16394
					name = MultiLang.ml.ml_string(7, "Medium");
					break;
				case MbusConst.ACCESS_NUMBER:			// 16395
					name = MultiLang.ml.ml_string(16, "Zugriffsnummer");
					break;
				case MbusConst.SEC_LVL_MFG_STATUS:		// 16396
					name = MultiLang.ml.ml_string(8, "Fehlercode");
					break;
				case MbusConst.FIELD_NUMBER_VALIDITY:	// 16397
					name = MultiLang.ml.ml_string(17, "User Data 72 Gueltig");
					break;
				case MbusConst.OFL_FIELD_ERROR_DATE:	// 16406
					name = MultiLang.ml.ml_string(9, "Fehlerdatum");
					break;
				case MbusConst.OFL_FIELD_INT_DATE_INTVL_K:	// 16407
					name = MultiLang.ml.ml_string(10, "Stichtagsdatum");
					break;
				case MbusConst.OFL_FIELD_EXT_DATE_INTVL_K:	// 16408
					name = MultiLang.ml.ml_string(11, "Stichtagswert");
					break;
				case MbusConst.INT_STORING_DATE_INTR_HISTORY_K_FIRST_DATE:	// 16409
					name = MultiLang.ml.ml_string(18, "Statistikdatum Startwert");
					break;
				case MbusConst.FIELD_EXT_DATE_INTVL_K_LAST_MONTH:	// 16410
					name = MultiLang.ml.ml_string(19, "Statistikwert");
					break;
				case MbusConst.FIELD_OPERATING_TIME:	// 65568
					name = MultiLang.ml.ml_string(20, "Betriebsstunden");
					break;
				case MbusConst.FACTORY_NR_SHORT:		// 65656
					name = MultiLang.ml.ml_string(21, "Fabrikationsnummer");
					break;
				case MbusConst.JP_STATUS_PARAM_PARAMS_SET_IDENT:	// 65803
					name = MultiLang.ml.ml_string(22, "Gerätetyp");
					break;
				case MbusConst.JP_STATUS_PARAM_MODEL_VERSION:	// 65804
					name = MultiLang.ml.ml_string(23, "Albatros ID");
					break;
				case MbusConst.FIELD_ERROR_FLAGS:		// 65815
					name = MultiLang.ml.ml_string(24, "Fehlercode");
					break;
				case MbusConst.JP_STATUS_PARAM_REMOTE_CONTROL:	// 65823
					name = MultiLang.ml.ml_string(25, "Konfiguration");
					break;
				case MbusConst.JP_SIG_QUAL_RX_LEV_LVL_RES0:	// 65905
					name = MultiLang.ml.ml_string(26, "Rx");
					break;
				case MbusConst.FIELD_POWER_CONSUMPTION_MAIN_BATTERY:	// 66677
					name = MultiLang.ml.ml_string(27, "Batteriezustand");
					break;
				case MbusConst.FIELD_EXT_VALUE_RAW:		// 196608
					name = MultiLang.ml.ml_string(28, "Aktueller Wert");
					break;
				case MbusConst.DATE_RES_M:				// 327680
					name = MultiLang.ml.ml_string(29, "Aktuelles Datum");
					break;
				case MbusConst.JP_CURRENT_TIME_R:		// 589824
					name = MultiLang.ml.ml_string(30, "Aktuelle Zeit");
					break;
				case MbusConst.DIFVIF_DESC_ERR_DATE_TIME_FIRST_CODE:		// 17104896
					name = MultiLang.ml.ml_string(9, "Fehlerdatum");
					break;
				case MbusConst.CATEGORY_FIELD_SUPPLIERINFORMATION:		// 3196
					name = MultiLang.ml.ml_string(40, "Fehlerinfo");
					break;
				case MbusConst.OL_FIELD_DISMANTLE_COUNTER:				// 67836
					name = MultiLang.ml.ml_string(41, "Anzahl Demontagen");
					break;
				case MbusConst.OL_FIELD_FUNCTION_TEST_COUNTER:			// 67964
					name = MultiLang.ml.ml_string(42, "Anzahl Funktionstest");
					break;
				case MbusConst.OL_FIELD_ALARMS_COUNTER:					// 68220
					name = MultiLang.ml.ml_string(43, "Anzahl Rauchalarme");
					break;
				case MbusConst.OL_FIELD_DISMANTLE_DATE:					// 3211264
					name = MultiLang.ml.ml_string(44, "Letzte Demontage am");
					break;
				case MbusConst.OL_FIELD_FUNCTION_TEST_DATE:				// 5308416
					name = MultiLang.ml.ml_string(45, "Letzter Funktionstest am");
					break;
				case MbusConst.OL_FIELD_ALARM_DATE:						// 9502720
					name = MultiLang.ml.ml_string(46, "Letzter Alarm am");
					break;
				case 268435457:
					name = MultiLang.ml.ml_string(34, "Name");
					break;
				case 268435458:
					name = MultiLang.ml.ml_string(35, "Strasse");
					break;
				case 268435459:
					name = MultiLang.ml.ml_string(36, "Ort");
					break;
				case 268435460:
					name = MultiLang.ml.ml_string(37, "Etage");
					break;
				case 268435461:
					name = MultiLang.ml.ml_string(38, "Raum");
					break;		
				case 268435462:
					name = MultiLang.ml.ml_string(12, "Gerätenummer");
					break;
				case 268435463:
					name = MultiLang.ml.ml_string(11, "Stichtagswert");
					break;
				default:
					if (MbusConst.IsMonthCode(objectId))
					{
						int month = MbusConst.GetMonth(objectId);
						name = string.Format(MultiLang.ml.ml_string(31, "Wert für Monat {0}"), month);
					}
					else
					{
						name = MultiLang.ml.ml_string(32, "Kein Name gefunden");
					}
					break;
			}
			return name;
		}

		/// <summary>
		/// Maps the two known item names to object ids and returns -1 for any other name;
		/// FindItemInListByObjectId treats -1 as no match, so the two can be chained.
		/// </summary>
		public int GetRWMObject_ID(string itemName_)
		{
			int objectId = -1;
			switch (itemName_)
			{
				case "ErrorFlag":
					objectId = MbusConst.FIELD_ERROR_FLAGS;
					break;
				case "RWMErrorDate":
					objectId = MbusConst.DIFVIF_DESC_ERR_DATE_TIME_FIRST_CODE;
					break;
				default:
					break;
			}
			return objectId;
		}

		/// <summary>
		/// Compares the id as decimal text against Object_ID, so only exact text matches are found;
		/// for example, "042" does not match 42. Returns the first matching row in the order added,
		/// or null.
		/// </summary>
		public MobMapping FindItemInListByObjectId(int objectId_)
		{
			if (objectId_ == -1)
				return null;
			return DeviceItems.FirstOrDefault(item_ => item_.Object_ID == objectId_.ToString());
		}

		/// <summary>
		/// Builds the dates shown for the history slots. Slot 0 is the given date and slot i is the
		/// date i months earlier, moved to that month's last day when the given date is itself a
		/// month end. For example, the 28th of a 28-day February is a month end, so slot 1 becomes
		/// the 31st of January rather than the 28th, while a start on the 15th keeps every slot on
		/// the 15th. Entries go straight into the monthsText field, replacing any earlier ones. If
		/// anything throws, slots 1 to 12 that are still missing get the text "x x x".
		/// </summary>
		private Dictionary<int, string> GetMonthValues(DateTime dateTime)
		{
			string day = "";
			try
			{
				DateTime firstDate = dateTime;
				DateTime monthDate = new DateTime();
				DateTime checkDate = new DateTime();
				bool isEndOfMonth = IsEndOfMonth(firstDate);
				monthsText.Clear();
				monthsText.Add(0, firstDate.ToShortDateString());
				for (int i = 1; i <= 12; i++)
				{
					monthDate = firstDate.AddMonths(-1 * i);
					if (isEndOfMonth)
					{
						checkDate = GetEndOfMonth(monthDate);
						monthsText.Add(i, checkDate.ToShortDateString());
					}
					else
					{
						monthsText.Add(i, monthDate.ToShortDateString());
					}
				}
			}
			catch (Exception)
			{
				day = "x x x";
				for (int i = 1; i <= 12; i++)
				{
					if (!(from m in monthsText where m.Key == i select m).Any())
					{
						monthsText.Add(i, day);
					}
				}
			}
			return monthsText;
		}

		/// <summary>
		/// Compares the full DateTime with GetEndOfMonth, whose time is midnight, so a last day
		/// carrying any time of day does not count as a month end.
		/// </summary>
		private static bool IsEndOfMonth(DateTime dateTime)
		{
			DateTime diffTime = GetEndOfMonth(dateTime);
			bool isEndOfMonth = false;
			if (dateTime == diffTime)
			{
				isEndOfMonth = true;
			}
			return isEndOfMonth;
		}

		/// <summary>
		/// Builds the last day of the same month at midnight, dropping the time; DaysInMonth
		/// accounts for leap years.
		/// </summary>
		private static DateTime GetEndOfMonth(DateTime dateTime)
		{
			DateTime res = new DateTime(dateTime.Year, dateTime.Month, DateTime.DaysInMonth(dateTime.Year, dateTime.Month));
			return res;
		}
		#region Properties
		public IList<MobMapping> DeviceItems
		{
			get { return deviceItems; }
		}

		public int ObjectPackageId
		{
			get
			{
				return objectPackageId;
			}
		}

		/// <summary>
		/// Setters of the read values are protected, so only derived classes can change them after
		/// parsing.
		/// </summary>
		public int DeviceNumber
		{
			get
			{
				return deviceNumber;
			}
			protected set
			{
				deviceNumber = value;
			}
		}

		public int DeviceSubType
		{
			get
			{
				return deviceSubType;
			}
			protected set
			{
				deviceSubType = value;
			}
		}

		public DateTime ActualDate
		{
			get
			{
				return actualDate;
			}
		}

		public TimeOfDay ActualTime
		{
			get
			{
				return actualTime;
			}
		}

		public MeterValue MeterReadingValue
		{
			get
			{
				return meterReadingValue;
			}
		}

		public string ManufacturerId
		{
			get
			{
				return manufacturerId;
			}
			protected set
			{
				manufacturerId = value;
			}
		}

		/// <summary>
		/// Set by DevicePackageList.Add to the package's index in reading order.
		/// </summary>
		public int Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}

		public int SerialNumber
		{
			get
			{
				return serialNumber;
			}
			protected set
			{
				serialNumber = value;
			}
		}

		public int SoftwareVersion
		{
			get
			{
				return softwareVersion;
			}
			protected set
			{
				softwareVersion = value;
			}
		}

		public int OperatingHours
		{
			get
			{
				return operatingHours;
			}
		}

		public int ErrorFlag
		{
			get
			{
				return errorFlag;
			}
			protected set
			{
				errorFlag = value;
			}
		}

		public DateTime ErrorDate
		{
			get
			{
				return errorDate;
			}
		}

		public MeterValue ActualValue
		{
			get
			{
				return actualValue;
			}
		}

		public string ActualValueMeasureUnit
		{
			get
			{
				return actualValueMeasureUnit;
			}
		}

		public string MeterReadingValueMeasureUnit
		{
			get
			{
				return meterReadingValueMeasureUnit;
			}
		}

		public DateTime CutOffDate
		{
			get
			{
				return cutOffDate;
			}
		}

		public DateTime LastMonthEndDate
		{
			get
			{
				return lastMonthEndDate;
			}
		}

		public string StatisticMeasureUnit
		{
			get
			{
				return statisticMeasureUnit;
			}
		}

		public int AccessNumber
		{
			get
			{
				return accessNumber;
			}
		}

		public int Status
		{
			get
			{
				return status;
			}
		}

		public int Signature
		{
			get
			{
				return signature;
			}
		}

		public string ModelVersion
		{
			get
			{
				return modelVersion;
			}
		}

		public int PowerConsumptionMainBattery
		{
			get
			{
				return powerConsumptionMainBattery;
			}
		}

		public bool Valid
		{
			get
			{
				return packageValid;
			}
		}

		public int RemoteControl
		{
			get
			{
				return remoteControl;
			}
		}

		public string ParameterSetIdent
		{
			get
			{
				return parameterSetIdent;
			}
		}

		public MeterValue LastMonthEndValue
		{
			get
			{
				return lastMonthEndValue;
			}
		}

		public string LastMonthEndValueMeasureUnit
		{
			get
			{
				return lastMonthEndValueMeasureUnit;
			}
		}

		public bool ErrorDatePresented
		{
			get
			{
				return errorDatePresented;
			}
		}

		public bool CutOffDatePresented
		{
			get
			{
				return cutOffDatePresented;
			}
		}

		public DateTime DateDuringError
		{
			get
			{
				return dateDuringError;
			}
			protected set
			{
				dateDuringError = value;
			}
		}

		public MeterValue DismantleCounter
		{
			get
			{
				return dismantleCounter;
			}
			protected set
			{
				dismantleCounter = value;
			}
		}

		public string DismantleCounterMeasureUnit
		{
			get
			{
				return dismantleCounterMeasureUnit;
			}
		}

		public DateTime DismantleDate
		{
			get
			{
				return dismantleDate;
			}
		}

		public MeterValue FunctionTestCounter
		{
			get
			{
				return functionTestCounter;
			}
			protected set
			{
				functionTestCounter = value;
			}
		}

		public string FunctionTestCounterMeasureUnit
		{
			get
			{
				return functionTestCounterMeasureUnit;
			}
		}

		public DateTime FunctionTestDate
		{
			get
			{
				return functionTestDate;
			}
		}

		public MeterValue AlertCounter
		{
			get
			{
				return alertCounter;
			}
			protected set
			{
				alertCounter = value;
			}
		}

		public string AlertCounterMeasureUnit
		{
			get
			{
				return alertCounterMeasureUnit;
			}
		}

		public DateTime AlertDate
		{
			get
			{
				return alertDate;
			}
		}
		#endregion
	}
}
