/*
 * Time-range value named OperatingTime; CreateValueObject builds it for type code 0x024, and the
 * multiplier code picks its unit.
 */
namespace MbusLib
{
	public class MbusValueOperatingTime : MbusValueTimeRangeBase
	{
		public MbusValueOperatingTime(int sizeInBytes, int dataValue) :
			base(sizeInBytes, dataValue)
		{
		}

		
		public override string	Name
		{ 
			get 
			{ 
				return MultiLang.ml.ml_string(123, "OperatingTime"); 
			}
		}
		
		
		public override MbusConst.EOBJECT_ID Id
		{ 
			get 
			{ 
				return MbusConst.EOBJECT_ID.OperatingTime; 
			}
		}
	}
}
