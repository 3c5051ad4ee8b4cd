/*
 * Defines the column layout for measure-device data points: integer slot numbers in XmlColumns and
 * XmlColumnsMeasureUnit, and one column-description class per slot. Each class supplies an Id and
 * a Position, which are equal in every class here and come from a constant. It also supplies a
 * Name, which XmlNodeExport uses as the XML element or attribute name, an ExportFieldName, and
 * IsMandatory, which every class here sets to true. Constructors pass the shared
 * GlobalColumnOptions straight to the base class, from which everything else is inherited. The
 * twelve monthly statistic columns derive from StatValueColumn, which builds both names from a
 * month number, while each subclass overrides the slot.
 */
using CommonTools;
using Act46FormsModel.BusinessObjects;

namespace ACT46ModelImport.MeasureDeviceDataPoints
{
	/// <summary>
	/// Slot numbers for the value and date columns. The numbering is not contiguous: 4, 5 and 21 to
	/// 29 are not assigned here.
	/// </summary>
	public class XmlColumns
	{
		public const int ACTUAL_VALUE = 0;
		public const int ACTUAL_DATE = 1;
		public const int METER_READING_VALUE = 2;
		public const int CUTOFF_DATE = 3;
		/// <summary>
		/// Statistic slots run backwards, so month m sits at 18 - m. Month 12 is slot 6 and month 1
		/// is slot 17, directly before LAST_MONTH_END_VALUE at 18.
		/// </summary>
		public const int STAT_VALUE_12 = 6;
		public const int STAT_VALUE_11 = 7;
		public const int STAT_VALUE_10 = 8;
		public const int STAT_VALUE_09 = 9;
		public const int STAT_VALUE_08 = 10;
		public const int STAT_VALUE_07 = 11;
		public const int STAT_VALUE_06 = 12;
		public const int STAT_VALUE_05 = 13;
		public const int STAT_VALUE_04 = 14;
		public const int STAT_VALUE_03 = 15;
		public const int STAT_VALUE_02 = 16;
		public const int STAT_VALUE_01 = 17;
		public const int LAST_MONTH_END_VALUE = 18;
		public const int LAST_MONTH_END_DATE = 19;
		/// <summary>
		/// Slot for the number of statistic values, used by StatValueCountColumn, which is an
		/// integer column.
		/// </summary>
		public const int STAT_VALUE_COUNT = 20;
		public const int DISMANTLED_COUNTER = 30;
		public const int DISMANTLED_DATE = 31;
		public const int FUNCTION_COUNTER = 32;
		public const int FUNKTION_DATE = 33;
		public const int ALERT_COUNTER = 34;
		public const int ALERT_DATE = 35;
		/// <summary>
		/// Highest slot in this layout, used by ErrorFlagValueCountColumn.
		/// </summary>
		public const int ERR_CODE_INFO = 36;
	}

	/// <summary>
	/// Slot numbers for the unit-of-measure columns. Each one equals the XmlColumns slot of the
	/// value it belongs to: 0 for the actual value, 6 for the statistics, 30 for the dismantle
	/// counter. A unit column and its value column therefore report the same Id and Position. All
	/// twelve monthly statistic values share one unit slot, 6, which is the slot of month 12.
	/// </summary>
	public class XmlColumnsMeasureUnit
	{
		public const int ACTUAL_VALUE_MEASURE_UNIT = 0;
		public const int METER_READING_VALUE_MEASURE_UNIT = 2;
		public const int STAT_VALUE_MEASURE_UNIT = 6;
		public const int LAST_MONTH_END_VALUE_MEASURE_UNIT = 18;
		public const int DISMANTLED_COUNTER_MEASURE_UNIT = 30;
		public const int DISMANTLED_DATE_MEASURE_UNIT = 31;
		public const int FUNCTION_COUNTER_MEASURE_UNIT = 32;
		public const int FUNKTION_DATE_MEASURE_UNIT = 33;
		public const int ALERT_COUNTER_MEASURE_UNIT = 34;
		public const int ALERT_DATE_MEASURE_UNIT = 35;
		public const int ERR_CODE_INFO_MEASURE_UNIT = 36;
	}

    /// <summary>
    /// Current reading at slot 0, written as "actualValue". It is one of the meter-value columns
    /// derived from MeterValuelColumnDescription.
    /// </summary>
    public class ActualValueColumn : MeterValuelColumnDescription
	{
        public ActualValueColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
		{
		}

        /// <summary>
        /// Id and Position both return slot 0. Every column in this file keeps the two equal.
        /// </summary>
        public override int Id
        {
            get
            {
                return XmlColumns.ACTUAL_VALUE;
            }
        }

		public override int Position
		{
			get
			{
                return XmlColumns.ACTUAL_VALUE;
			}
		}

		/// <summary>
		/// ExportFieldName and Name differ here only in the case of the first letter ("ActualValue"
		/// and "actualValue"). XmlNodeExport builds its markup from Name.
		/// </summary>
		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "ActualValue";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "actualValue";
			}
		}

		/// <summary>
		/// No column in this file returns false for IsMandatory.
		/// </summary>
		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Date of the current reading at slot 1. Like FunctionTestDateColumn it derives from
	/// DateTimeColumnDescription, whereas the cut-off, last-month-end, dismantle and alert dates
	/// derive from DateColumnDescription.
	/// </summary>
	public class ActualDateColumn : DateTimeColumnDescription
	{
		public ActualDateColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

		
		public override int Id
		{
			get
			{
				return XmlColumns.ACTUAL_DATE;
			}
		}
		
		public override int Position
		{
			get
			{
                return XmlColumns.ACTUAL_DATE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "ActualDate";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "actualDate";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Meter reading value at slot 2, written as "meterReadingValue". It shares its slot number
	/// with MeterReadingValueMeasureUnitColumn.
	/// </summary>
	public class MeterReadingValueColumn : MeterValuelColumnDescription
	{
		public MeterReadingValueColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

		public override int Id
		{
			get
			{
				return XmlColumns.METER_READING_VALUE;
			}
		}

		public override int Position
		{
			get
			{
				return XmlColumns.METER_READING_VALUE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "MeterReadingValue";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "meterReadingValue";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Cut-off date at slot 3, a DateColumnDescription written as "cutOffDate".
	/// </summary>
	public class CutOffDateColumn : DateColumnDescription
	{
		public CutOffDateColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

		public override int Id
		{
			get
			{
                return XmlColumns.CUTOFF_DATE;
			}
		}

		public override int Position
		{
			get
			{
                return XmlColumns.CUTOFF_DATE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "CutOffDate";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "cutOffDate";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	
	
	/// <summary>
	/// Integer column at slot 20 holding the number of statistic values. Unlike most columns here,
	/// its Name keeps the capital first letter, so the markup is "StatValueCount", the same text as
	/// the export field.
	/// </summary>
	public class StatValueCountColumn : IntegerColumnDescription
	{
		public StatValueCountColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.STAT_VALUE_COUNT;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumns.STAT_VALUE_COUNT;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				return "StatValueCount";
			}
		}

		public override string Name
		{
			get
			{
				return "StatValueCount";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Shared base for the twelve monthly statistic columns. The month given to the constructor
	/// only shapes the names. The slot comes from the Id and Position overrides in each subclass,
	/// and the values returned here, slot 17, match StatValue1Column.
	/// </summary>
	public class StatValueColumn : MeterValuelColumnDescription
	{
		/// <summary>
		/// Month number; the subclasses below pass 1 to 12. The initializer value 0 is replaced by
		/// the constructor's argument.
		/// </summary>
		private readonly int month = 0;

		public StatValueColumn(GlobalColumnOptions globalColumnOptions, int month)
			: base(globalColumnOptions)
		{
			this.month = month;
		}

		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_01;
			}
		}

		public override int Position
		{
			get
			{
                return XmlColumns.STAT_VALUE_01;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				// The month is formatted without padding, so month 9 gives "StatValue9" and month
				// 12 gives "StatValue12", although the slot constants are zero-padded
				// (STAT_VALUE_09).
				string exportFieldName = string.Format("StatValue{0}", this.month);
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				// Name repeats the ExportFieldName text, so the XML element for month 3 is
				// "StatValue3".
				return string.Format("StatValue{0}", this.month);
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Month 12: names "StatValue12" and slot 6, the lowest statistic slot.
	/// </summary>
	public class StatValue12Column : StatValueColumn
	{
		public StatValue12Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 12) 
		{
		}

		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_12;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_12;
            }
        }

	}

	/// <summary>
	/// Month 11: slot 7. The following month classes follow the same pattern, with the slot rising
	/// by one as the month falls by one.
	/// </summary>
	public class StatValue11Column : StatValueColumn
	{
        public StatValue11Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 11) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_11;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_11;
            }
        }
	}

	/// <summary>
	/// Month 10: slot 8.
	/// </summary>
	public class StatValue10Column : StatValueColumn
	{
        public StatValue10Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 10) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_10;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_10;
            }
        }
	}

	/// <summary>
	/// Month 9: names "StatValue9" and slot 9, the one month where the month number and the slot
	/// coincide.
	/// </summary>
	public class StatValue9Column : StatValueColumn
	{
        public StatValue9Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 9) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_09;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_09;
            }
        }
	}

	public class StatValue8Column : StatValueColumn
	{
        public StatValue8Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 8) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_08;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_08;
            }
        }
	}

	public class StatValue7Column : StatValueColumn
	{
        public StatValue7Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 7) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_07;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_07;
            }
        }
	}

	/// <summary>
	/// Month 6: slot 12.
	/// </summary>
	public class StatValue6Column : StatValueColumn
	{
        public StatValue6Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 6) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_06;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_06;
            }
        }
	}

	public class StatValue5Column : StatValueColumn
	{
        public StatValue5Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 5) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_05;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_05;
            }
        }
	}

	public class StatValue4Column : StatValueColumn
	{
        public StatValue4Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 4) { }

		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_04;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_04;
            }
        }
	}

	/// <summary>
	/// Month 3: slot 15.
	/// </summary>
	public class StatValue3Column : StatValueColumn
	{
        public StatValue3Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 3) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_03;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_03;
            }
        }
	}

	public class StatValue2Column : StatValueColumn
	{
        public StatValue2Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 2) { }
		
		public override int Id
		{
			get
			{
                return XmlColumns.STAT_VALUE_02;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_02;
            }
        }
	}

	/// <summary>
	/// Month 1: slot 17, the same value StatValueColumn already returns; the overrides repeat it
	/// explicitly.
	/// </summary>
	public class StatValue1Column : StatValueColumn
	{
        public StatValue1Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 1) { }
		
		public override int Id
		{
			get
			{
				return XmlColumns.STAT_VALUE_01;
			}
		}

        public override int Position
        {
            get
            {
                return XmlColumns.STAT_VALUE_01;
            }
        }
	}
	
	/// <summary>
	/// Value at the end of the last month, slot 18, written as "lastMonthEndValue".
	/// </summary>
	public class LastMonthEndValueColumn : MeterValuelColumnDescription
	{
		public LastMonthEndValueColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

		public override int Id
		{
			get
			{
                return XmlColumns.LAST_MONTH_END_VALUE;
			}
		}

		public override int Position
		{
			get
			{
                return XmlColumns.LAST_MONTH_END_VALUE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "LastMonthEndValue";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "lastMonthEndValue";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Date belonging to the last-month-end value at slot 19, a DateColumnDescription written as
	/// "lastMonthEndDate".
	/// </summary>
	public class LastMonthEndDateColumn : DateColumnDescription
	{
		public LastMonthEndDateColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

		public override int Id
		{
			get
			{
                return XmlColumns.LAST_MONTH_END_DATE;
			}
		}

		public override int Position
		{
			get
			{
                return XmlColumns.LAST_MONTH_END_DATE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "LastMonthEndDate";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "lastMonthEndDate";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	
	/// <summary>
	/// String column for the unit of the actual value. Its Id and Position are 0, equal to
	/// ActualValueColumn's, since XmlColumnsMeasureUnit mirrors the value slots. The element is
	/// "actualValueMeasureUnit".
	/// </summary>
	public class ActualValueMeasureUnitColumn : StringСolumnDescription
	{
        public ActualValueMeasureUnitColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumnsMeasureUnit.ACTUAL_VALUE_MEASURE_UNIT;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumnsMeasureUnit.ACTUAL_VALUE_MEASURE_UNIT;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "ActualValueMeasureUnit";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "actualValueMeasureUnit";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Unit of the meter reading value, slot 2, written as "meterReadingValueMeasureUnit".
	/// </summary>
	public class MeterReadingValueMeasureUnitColumn : StringСolumnDescription
	{
		public MeterReadingValueMeasureUnitColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumnsMeasureUnit.METER_READING_VALUE_MEASURE_UNIT;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumnsMeasureUnit.METER_READING_VALUE_MEASURE_UNIT;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "MeterReadingValueMeasureUnit";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "meterReadingValueMeasureUnit";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}


	/// <summary>
	/// One unit column covers all monthly statistic values, at slot 6 with Name
	/// "statValueMeasureUnit". No month number is involved.
	/// </summary>
	public class StatValueMeasureUnitColumn : StringСolumnDescription
	{
		public StatValueMeasureUnitColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumnsMeasureUnit.STAT_VALUE_MEASURE_UNIT;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumnsMeasureUnit.STAT_VALUE_MEASURE_UNIT;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "StatValueMeasureUnit";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "statValueMeasureUnit";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}


	/// <summary>
	/// Unit of the last-month-end value, slot 18, written as "lastMonthEndValueMeasureUnit".
	/// </summary>
	public class LastMonthEndValueMeasureUnitColumn : StringСolumnDescription
	{
		public LastMonthEndValueMeasureUnitColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumnsMeasureUnit.LAST_MONTH_END_VALUE_MEASURE_UNIT;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumnsMeasureUnit.LAST_MONTH_END_VALUE_MEASURE_UNIT;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "LastMonthEndValueMeasureUnit";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "lastMonthEndValueMeasureUnit";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}
	
	/// <summary>
	/// Dismantle counter at slot 30. The markup name is "dismantleCounter" and the export field is
	/// "DismantleCounter", without the "d" that appears in the class and constant names.
	/// </summary>
	public class DismantledValueCountColumn : MeterValuelColumnDescription
	{
		public DismantledValueCountColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.DISMANTLED_COUNTER;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumns.DISMANTLED_COUNTER;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				return "DismantleCounter";
			}
		}

		public override string Name
		{
			get
			{
				return "dismantleCounter";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}
	
	/// <summary>
	/// Dismantle date at slot 31, a DateColumnDescription written as "dismantleDate".
	/// </summary>
	public class DismantleDateColumn : DateColumnDescription
	{
		public DismantleDateColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.DISMANTLED_DATE;
            }
        }

		public override int Position
		{
			get
			{
                return XmlColumns.DISMANTLED_DATE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "DismantleDate";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "dismantleDate";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Unit column for the dismantle counter at slot 30, the same slot as
	/// DismantledValueCountColumn. Its names are "dismantleCounterMeasureUnit" and
	/// "DismantleCounterMeasureUnit".
	/// </summary>
	public class DismantledValueCountColumnMeasureUnitColumn : StringСolumnDescription
	{
		public DismantledValueCountColumnMeasureUnitColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumnsMeasureUnit.DISMANTLED_COUNTER_MEASURE_UNIT;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumnsMeasureUnit.DISMANTLED_COUNTER_MEASURE_UNIT;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "DismantleCounterMeasureUnit";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "dismantleCounterMeasureUnit";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Function test counter at slot 32, a meter-value column written as "functionTestCounter".
	/// </summary>
	public class FunctionTestValueCountColumn : MeterValuelColumnDescription
	{
		public FunctionTestValueCountColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.FUNCTION_COUNTER;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumns.FUNCTION_COUNTER;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				return "FunctionTestCounter";
			}
		}

		public override string Name
		{
			get
			{
				return "functionTestCounter";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}
	
	/// <summary>
	/// Date and time of the function test at slot 33 (constant FUNKTION_DATE), a DateTime column
	/// like ActualDateColumn.
	/// </summary>
	public class FunctionTestDateColumn : DateTimeColumnDescription
	{
		public FunctionTestDateColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.FUNKTION_DATE;
            }
        }

		public override int Position
		{
			get
			{
                return XmlColumns.FUNKTION_DATE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "FunctionTestDate";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "functionTestDate";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Alert counter at slot 34, a meter-value column written as "alertCounter".
	/// </summary>
	public class AlertValueCountColumn : MeterValuelColumnDescription
	{
		public AlertValueCountColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.ALERT_COUNTER;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumns.ALERT_COUNTER;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				return "AlertCounter";
			}
		}

		public override string Name
		{
			get
			{
				return "alertCounter";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Alert date at slot 35, a DateColumnDescription written as "alertDate".
	/// </summary>
	public class AlertDateColumn : DateColumnDescription
	{
		public AlertDateColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.ALERT_DATE;
            }
        }

		public override int Position
		{
			get
			{
                return XmlColumns.ALERT_DATE;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				string exportFieldName = "AlertDate";
				return exportFieldName;
			}
		}

		public override string Name
		{
			get
			{
				return "alertDate";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Integer column for error code information at slot 36. Its markup name is all lower case,
	/// "errorflags", while the export field is "ErrorFlag".
	/// </summary>
	public class ErrorFlagValueCountColumn : IntegerColumnDescription
	{
		public ErrorFlagValueCountColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

        public override int Id
        {
            get
            {
                return XmlColumns.ERR_CODE_INFO;
            }
        }

        public override int Position
		{
			get
			{
                return XmlColumns.ERR_CODE_INFO;
			}
		}

		public override string ExportFieldName
		{
			get
			{
				return "ErrorFlag";
			}
		}

		public override string Name
		{
			get
			{
				return "errorflags";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}
}
