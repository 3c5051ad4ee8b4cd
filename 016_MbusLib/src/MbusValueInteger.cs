/*
 * Base for values holding one int: DataValue returns it boxed, ValueType reports Integer and the
 * value is never a data container; units and names are left to subclasses.
 */
using System;
using System.Dynamic;

namespace MbusLib
{
	public abstract class MbusValueInteger : MbusValue
	{
		protected int		dataValue;

		public MbusValueInteger(int sizeInBytes, int dataValue) :
			base(sizeInBytes)
		{
			this.dataValue	= dataValue;
		}


		public override EValueType	ValueType
		{
			get 
			{ 
				return EValueType.Integer; 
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
	}
}
