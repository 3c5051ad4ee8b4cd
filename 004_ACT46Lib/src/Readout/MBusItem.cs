/*
 * Wraps one decoded meter value with its id, validity, text value, unit, optional name and child
 * items. It also resolves the numeric id to an MBusTypes member through a shared static table. The
 * table is filled once by the static constructor and is only read afterwards. A month code takes
 * priority over the table. An id not found as given is retried with the 0x00010000 bit set, so ids
 * from sources that leave that bit out still resolve.
 */
using System.Collections.Generic;
using MbusLib;

namespace ACT46Lib.Readout
{
	public class MBusItem
	{
		private static readonly Dictionary<int, MBusTypes> IdToMBusId;

		static MBusItem()
		{
			// Keys are the exact ids received; a lookup only matches a key in full, after at most
			// one retry with the 0x00010000 bit set.
			IdToMBusId = new Dictionary<int, MBusTypes>()
			{
				{ 0x00010000, MBusTypes.EnergyWhx },
				{ 0x00010008, MBusTypes.EnergyJx },
				{ 0x00010010, MBusTypes.Volume },
				{ 0x00010018, MBusTypes.Mass },
				{ 0x00010020, MBusTypes.OnTime },
				{ 0x00010024, MBusTypes.OperatingTime },
				{ 0x00010028, MBusTypes.Power },
				{ 0x00010030, MBusTypes.PowerPerHour },
				{ 0x00010038, MBusTypes.VolumeFlowPerHour },
				{ 0x00010040, MBusTypes.VolumeFlowPerMin },
				{ 0x00010048, MBusTypes.VolumeFlowPerSec },
				{ 0x00010050, MBusTypes.MassFlow },
				{ 0x00010058, MBusTypes.FlowTemperatureC },
				{ 0x0001005C, MBusTypes.ReturnTemperatureC },
				{ 0x00010060, MBusTypes.TemperatureDifferenceK },
				{ 0x00010064, MBusTypes.ExternalTemperatureC },
				{ 0x00010068, MBusTypes.PressureBar },
				{ 0x0001006C, MBusTypes.Date },
				{ 0x0001006D, MBusTypes.DateTime },
				{ 0x0001006E, MBusTypes.UnitsHCA },
				{ 0x00010070, MBusTypes.AveragingDuration },
				{ 0x00010074, MBusTypes.ActuallyDuration },
				{ 0x00010078, MBusTypes.FabricationNumber },
				{ 0x00010079, MBusTypes.EnhancedIdentification },
				{ 0x00010108, MBusTypes.AccessNumber },
				{ 0x00010109, MBusTypes.DeviceType },
				{ 0x0001010A, MBusTypes.Manufacturer },
				{ 0x0001010B, MBusTypes.ParameterSetIdent },
				{ 0x0001010C, MBusTypes.ModelVersion },
				{ 0x00010110, MBusTypes.CustomerLocation },
				{ 0x00010117, MBusTypes.ErrorFlag },
				{ 0x0001011C, MBusTypes.BaudRate },
				{ 0x0001011F, MBusTypes.RemoteControl },
				{ 0x00010122, MBusTypes.SizeOfStorageBlock },
				{ 0x00010128, MBusTypes.StorageIntervalMonths },
				{ 0x0001012C, MBusTypes.DurationSinceLastReadout },
				{ 0x00010166, MBusTypes.BravovoMeterParameter },
				{ 0x00010171, MBusTypes.SignalStrength },
				{ 0x00010173, MBusTypes.ListeningWindowManagementDataTypeL },
				{ 0x00010200, MBusTypes.EnergyMWh },
				{ 0x00010202, MBusTypes.ReactiveEnergyKVARh },
				{ 0x00010208, MBusTypes.EnergyGJ },
				{ 0x00010210, MBusTypes.VolumeKM3 },
				{ 0x00010218, MBusTypes.MassT },
				{ 0x00010221, MBusTypes.VolumeFeet3 },
				{ 0x0001045F, MBusTypes.WalkByDataSet },
				{ 0x0001046E, MBusTypes.KTier },
				{ 0x00010475, MBusTypes.PowerConsumptionMainBattery },
				{ 0x00010476, MBusTypes.ProductName },
				{ 0x0001047F, MBusTypes.ErrorValue },
				{ 0x0001087C, MBusTypes.PlainText },
				{ 0x01050000, MBusTypes.RWMErrorDate },
				{ 0x000108FC, MBusTypes.RWMDismantleCounter },
				{ 0x0001097C, MBusTypes.RWMFunctenTestCounter },
				{ 0x00010A7C, MBusTypes.RWMAletCounter },
				{ 0x00310000, MBusTypes.RWMDismantleCounterDate },
				{ 0x00510000, MBusTypes.RWMFunctenTestCounterDate },
				{ 0x00910000, MBusTypes.RWMAletCounterDate },
				{ 0x00011000, MBusTypes.EnergyWhBig },
				{ 0x00011179, MBusTypes.FabricationNumberCALLENOR },
				{ 0x0001206D, MBusTypes.Time },
				{ 0x00004001, MBusTypes.UserData70Valid },
				{ 0x00004002, MBusTypes.UserData70ApplicationErrorCode },
				{ 0x00004003, MBusTypes.UserData71Valid },
				{ 0x00004004, MBusTypes.UserData71AlarmState },
				{ 0x00004005, MBusTypes.UserData72Valid },
				{ 0x00004006, MBusTypes.UserData72Ident },
				{ 0x00004007, MBusTypes.UserData72ManufacturerId },
				{ 0x00004008, MBusTypes.UserData72Signature },
				{ 0x00004009, MBusTypes.UserData72Version },
				{ 0x0000400a, MBusTypes.UserData72DeviceType },
				{ 0x0000400b, MBusTypes.UserData72AccessNumber },
				{ 0x0000400c, MBusTypes.UserData72Status },
				{ 0x00004010, MBusTypes.WalkByDataSet_Valid },
				{ 0x00004011, MBusTypes.WalkByDataSet_Id },
				{ 0x00004012, MBusTypes.WalkByDataSet_AccessNumber },
				{ 0x00004013, MBusTypes.WalkByDataSet_Status },
				{ 0x00004014, MBusTypes.WalkByDataSet_TimeToNextSync },
				{ 0x00004015, MBusTypes.WalkByDataSet_SemiSyncTxInterval },
				{ 0x00004016, MBusTypes.WalkByDataSet_ErrorDate },
				{ 0x00004017, MBusTypes.WalkByDataSet_CutOffDate },
				{ 0x00004018, MBusTypes.WalkByDataSet_ValueCutOffDate },
				{ 0x00004019, MBusTypes.WalkByDataSet_LastMonthEndDate },
				{ 0x0000401a, MBusTypes.WalkByDataSet_LastMonthEndValue },
				{ 0x0000401b, MBusTypes.WalkByDataSet_RawMonthValues },
				{ 0x0000401E, MBusTypes.UserDataRWMDismantleCounter },
				{ 0x0000401f, MBusTypes.UserDataRWMFunctenTestCounter },
				{ 0x00004020, MBusTypes.UserDataRWMAletCounter },
				{ 0x00030000, MBusTypes.ActualValue },
				{ 0x00050000, MBusTypes.ActualDate },
				{ 0x00090000, MBusTypes.ActualTime }
			};
		}

		/// <summary>
		/// Leaves Name null; use the other constructor when a display name is available.
		/// </summary>
		public MBusItem(int id_, bool isValid_, string value_, string unit_, IEnumerable<MBusItem> children_)
		{
			CreateMBusItem(id_, isValid_, unit_, children_, value_);
		}

		public MBusItem(int id_, bool isValid_, string value_, string unit_, string name_, IEnumerable<MBusItem> children_)
		{
			// Shared setup runs first, and then Name is assigned, because the shared setup never
			// touches Name.
			CreateMBusItem(id_, isValid_, unit_, children_, value_);

			Name = name_;
		}

		private void CreateMBusItem(int id_, bool isValid_, string unit_, IEnumerable<MBusItem> children_, string value_)
		{
			Id = id_;
			IsValid = isValid_;
			Unit = unit_;
			Children = children_;

			MBusTypes mbusType;
			// Month codes are checked before the table, so any id MbusConst classes as a month
			// code becomes WalkByDataSet_MonthValue even if the table also lists it.
			if (MbusConst.IsMonthCode(id_))
			{
				mbusType = MBusTypes.WalkByDataSet_MonthValue;
			}
			else
			{
				// Example: id 0x0000006E is not a key, so it is retried as 0x0000006E | 0x00010000
				// = 0x0001006E, which maps to UnitsHCA. If the retry also fails, TryGetValue
				// leaves mbusType at the enum's default value.
				if (!IdToMBusId.TryGetValue(id_, out mbusType))
				{
					var id = id_  | 0x00010000;  // redo this because of different column data in WirelessMbus and WalkBy
					IdToMBusId.TryGetValue(id, out mbusType);
				}
			}
			
			Type = mbusType;

			// Every branch stores value_ unchanged, so Value is the same text for all types.
			switch (mbusType)
			{
				default:
					Value = value_;
					break;
				case MBusTypes.ActualValue:
				case MBusTypes.WalkByDataSet_LastMonthEndValue:
				case MBusTypes.WalkByDataSet_MonthValue:
				case MBusTypes.WalkByDataSet_ValueCutOffDate:
                case MBusTypes.BravovoMeterParameter:
				case MBusTypes.CustomerLocation:
				case MBusTypes.KTier:
					Value = value_;
					break;
			}
		}

		/// <summary>
		/// Returns -1 for any item that is not a month value; otherwise the month is taken from the
		/// Id through MbusConst.
		/// </summary>
		public int GetMonth()
		{
			if(Type != MBusTypes.WalkByDataSet_MonthValue)
				return -1;

			return MbusConst.GetMonth(Id);
		}

		public int Id { get; private set; }

		public MBusTypes Type { get; private set; }

		public bool IsValid { get; private set; }

		public string Value { get; private set; }

		public string Unit { get; private set; }

		public string Name { get; private set; }

		public IEnumerable<MBusItem> Children { get; private set; }
	}
}
