/*
 * Time-range value named ActuallyDuration; CreateValueObject builds it for type code 0x074, and
 * its unit comes from the multiplier code.
 */
namespace MbusLib
{
	public class MbusValueActuallyDuration : MbusValueTimeRangeBase
	{
		public MbusValueActuallyDuration(int sizeInBytes, int dataValue) :
			base(sizeInBytes, dataValue)
		{
		}

		
		public override string	Name
		{ 
			get 
			{ 
				return MultiLang.ml.ml_string(125, "ActuallyDuration"); 
			}
		}
		
		
		public override MbusConst.EOBJECT_ID Id
		{ 
			get 
			{ 
				return MbusConst.EOBJECT_ID.ActuallyDuration; 
			}
		}
	}
}
