/*
 * Time-range value named OnTime; CreateValueObject builds it for type code 0x020, and the
 * multiplier code picks its unit.
 */
namespace MbusLib
{
	public class MbusValueOnTime : MbusValueTimeRangeBase
	{
		public MbusValueOnTime(int sizeInBytes, int dataValue) :
			base(sizeInBytes, dataValue)
		{
		}

		
		public override string	Name
		{ 
			get 
			{ 
				return MultiLang.ml.ml_string(122, "OnTime"); 
			}
		}
		
		
		public override MbusConst.EOBJECT_ID Id
		{ 
			get 
			{ 
				return MbusConst.EOBJECT_ID.OnTime; 
			}
		}
	}
}
