/*
 * Heat cost allocator units built on MbusValueIntOverflow, with the same text for the short and
 * long unit. CreateValueObject uses the constructor that takes the DIB data field type. The
 * parameterless form is a 1-byte zero with limit 256, marked invalid. The size-only form takes its
 * limit from Convertor.GetMaxBcdValue with two digits per byte, e.g. 6 digits for 3 bytes.
 */
using CommonTools;

namespace MbusLib
{
	public class MbusValueUnitsHCA : MbusValueIntOverflow
        {
            public MbusValueUnitsHCA()
                : base(1, 0, 256)
            {
                SetValid(false);
            }

			public	MbusValueUnitsHCA	(int sizeInBytes, int dataValue, uint maxValue) : 
				base(sizeInBytes, dataValue, maxValue)
			{
			}
			
			public	MbusValueUnitsHCA	(int sizeInBytes, int dataValue, MbusDataInformationField.EDataFieldType dataFieldType) :
				base(sizeInBytes, dataValue, dataFieldType)
			{
			}
			
			public	MbusValueUnitsHCA	(int sizeInBytes, int dataValue) : 
				base(sizeInBytes, dataValue, Convertor.GetMaxBcdValue(sizeInBytes * 2))
			{
			}

			public override string	Name
			{ 
				get
				{ 
					return MultiLang.ml.ml_string(140, "UnitsHCA"); 
				}
			}
			
			
			public override string MeasureUnit
			{ 
				get 
				{ 
					return MultiLang.ml.ml_string(141, "H.C.A.");
				}
			}
			
			public override string MeasureUnitLong
			{ 
				get 
				{ 
					return MultiLang.ml.ml_string(141, "H.C.A.");
				}
			}
			
			
			public override MbusConst.EOBJECT_ID Id
			{ 
				get 
				{ 
					return MbusConst.EOBJECT_ID.UnitsHCA; 
				}
			}
		}
}
