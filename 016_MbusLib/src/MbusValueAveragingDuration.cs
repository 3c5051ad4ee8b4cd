/*
 * Time-range value named AveragingDuration, built by CreateValueObject for type code 0x070, with
 * its unit chosen by the multiplier code.
 */
namespace MbusLib
{
	public class MbusValueAveragingDuration : MbusValueTimeRangeBase
	{
		public MbusValueAveragingDuration(int sizeInBytes, int dataValue) :
			base(sizeInBytes, dataValue)
		{
		}

		
		public override string	Name
		{ 
			get 
			{ 
				return MultiLang.ml.ml_string(124, "AveragingDuration"); 
			}
		}
		
		
		public override MbusConst.EOBJECT_ID Id
		{ 
			get 
			{ 
				return MbusConst.EOBJECT_ID.AveragingDuration; 
			}
		}
	}
}
