/*
 * Wi-Fi signal quality as a plain integer in dBm; CreateValueObject builds it for type code 0x171
 * without setting a multiplier code, so NumericValue returns the integer as received.
 */
namespace MbusLib
{
	public class MbusValuesWiFiQuality : MbusValueInteger
	{
		public MbusValuesWiFiQuality (int sizeInBytes, int dataValue) :
			base (sizeInBytes, dataValue)
		{
		}


		public override string Name
		{
			get
			{
				return MultiLang.ml.ml_string(139, "WiFiQuality");
			}
		}


		public override string MeasureUnit
		{
			get
			{
				return MultiLang.ml.ml_string(81, "dBm");
			}
		}


		public override string MeasureUnitLong
		{
			get
			{
				return MultiLang.ml.ml_string(82, "decibel milliWatt");
			}
		}
		
		
		public override MbusConst.EOBJECT_ID Id
		{
			get
			{
				return MbusConst.EOBJECT_ID.WiFiQuality;
			}
		}
	}
}
