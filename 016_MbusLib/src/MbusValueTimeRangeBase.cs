/*
 * Base for time-span values whose multiplier code names a unit rather than a power of ten.
 * ValuePowerIndex is fixed at 0, so NumericValue returns the stored integer unscaled and
 * UpdateMeasurePrefix never sets a metric prefix. MeasureUnit and MeasureUnitLong read
 * MultiplierCode: 0 gives seconds, 1 minutes, 2 hours and 3 days, and any other code gives the
 * range-field-error text. ToString and ToExString print the raw integer.
 */
using System;
using System.Dynamic;

namespace MbusLib
{
	public abstract class MbusValueTimeRangeBase : MbusValue
	{
		private readonly int	dataValue;

		public MbusValueTimeRangeBase(int sizeInBytes, int dataValue) :
			base(sizeInBytes)
		{
			this.dataValue	= dataValue;
		}


		protected override int ValuePowerIndex	(bool useAdditionalMutiplier)
		{
			return 0;
		}


		public override EValueType	ValueType
		{
			get 
			{ 
				return EValueType.Integer; 
			}
		}


		public override string MeasureUnit
		{ 
			get 
			{ 
				string retVal = MultiLang.ml.ml_string(70, "range field error");
				switch (MultiplierCode)
				{
					case 0:
						retVal = MultiLang.ml.ml_string(215, "sec");
						break;
					case 1:
						retVal = MultiLang.ml.ml_string(216, "min");
						break;
					case 2:
						retVal = MultiLang.ml.ml_string(217, "hour");
						break;
					case 3:
						retVal = MultiLang.ml.ml_string(218, "day");
						break;
				}
				return retVal;
			}
		}
		
		public override string MeasureUnitLong
		{ 
			get 
			{ 
				string retVal = MultiLang.ml.ml_string(70, "range field error");
				switch (MultiplierCode)
				{
					case 0:
						retVal = MultiLang.ml.ml_string(75, "Seconds");
						break;
					case 1:
						retVal = MultiLang.ml.ml_string(76, "Minutes");
						break;
					case 2:
						retVal = MultiLang.ml.ml_string(77, "Hours");
						break;
					case 3:
						retVal = MultiLang.ml.ml_string(78, "Days");
						break;
				}

				return retVal; 
			}
		}
		
		public override object DataValue
		{ 
			get 
			{ 
				return dataValue; 
			}
		}


		public override bool IsDataContainer
		{
			get
			{
				return false;
			}
		}
		
		
		public override string ToString	()
		{
			return string.Format("{0}", dataValue);
		}


		public override string	ToExString	()
		{
			return ToString();
		}
	}
}
