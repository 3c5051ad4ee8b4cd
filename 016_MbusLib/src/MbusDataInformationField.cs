// generated, DO NOT EDIT!
using CommonTools;
using MultiLang;
using System;
namespace MbusLib
{
	public abstract class MbusDataInformationField : MbusReaderItemBase
	{
		protected byte dif = 0;
		public enum EDataFieldType
		{
			NoData,
			Integer8,
			Integer16,
			Integer24,
			Integer32,
			Real32,
			Integer48,
			Integer64,
			SelectionForReadOut,
			Bcd2,
			Bcd4,
			Bcd6,
			Bcd8,
			VariableLength,
			Bcd12,
			SpecialFunctions,
			BytesSequence
		}
		internal MbusDataInformationField()
		{
		}
		public abstract EDataFieldType DataFieldType { get; }
		public static uint GetMaxValue(EDataFieldType dataFieldType)
		{
			uint retVal = 0;
			switch (dataFieldType)
			{
				case EDataFieldType.NoData:
					break;
				case EDataFieldType.Integer8:
					retVal = (byte) 0xFF;
					break;
				case EDataFieldType.Integer16:
					retVal = 0xFFFF;
					break;
				case EDataFieldType.Integer24:
					retVal = 0xFFFFFF;
					break;
				case EDataFieldType.Integer32:
					retVal = 0xFFFFFFFF;
					break;
				case EDataFieldType.Bcd2:
					retVal = CommonTools.Convertor.GetMaxBcdValue(2);
					break;
				case EDataFieldType.Bcd4:
					retVal = CommonTools.Convertor.GetMaxBcdValue(4);
					break;
				case EDataFieldType.Bcd6:
					retVal = CommonTools.Convertor.GetMaxBcdValue(6);
					break;
				case EDataFieldType.Bcd8:
					retVal = CommonTools.Convertor.GetMaxBcdValue(8);
					break;
				case EDataFieldType.Bcd12:
					break;
				case EDataFieldType.Integer48:
					break;
				case EDataFieldType.Integer64:
					break;
				case EDataFieldType.SpecialFunctions:
					break;
				case EDataFieldType.BytesSequence:
					break;
				case EDataFieldType.Real32:
					break;
				case EDataFieldType.VariableLength:
					break;
				case EDataFieldType.SelectionForReadOut:
					break;
				default:
					throw new ArgumentOutOfRangeException("dib.DataFieldType");
			}
			return retVal;
		}
		public byte GetDataSize()
		{
			byte retVal = 0;
			switch (DataFieldType)
			{
				case EDataFieldType.NoData:
					break;
				case EDataFieldType.Integer8:
					retVal = 1;
					break;
				case EDataFieldType.Integer16:
					retVal = 2;
					break;
				case EDataFieldType.Integer24:
					retVal = 3;
					break;
				case EDataFieldType.Integer32:
					retVal = 4;
					break;
				case EDataFieldType.Real32:
					retVal = 4;
					break;
				case EDataFieldType.Integer48:
					retVal = 6;
					break;
				case EDataFieldType.Integer64:
					retVal = 8;
					break;
				case EDataFieldType.SelectionForReadOut:
					throw new NotImplementedException("dib EDataFieldType.SelectionForReadOut");
				case EDataFieldType.Bcd2:
					retVal = 1;
					break;
				case EDataFieldType.Bcd4:
					retVal = 2;
					break;
				case EDataFieldType.Bcd6:
					retVal = 3;
					break;
				case EDataFieldType.Bcd8:
					retVal = 4;
					break;
				case EDataFieldType.VariableLength:
					retVal = 1;
					break;
				case EDataFieldType.Bcd12:
					retVal = 6;
					break;
				case EDataFieldType.SpecialFunctions:
					if (this.dif == 0x2F)
						retVal = 0;
					else
						throw new NotImplementedException("dib EDataFieldType.SpecialFunctions. dif = 0x" + this.dif.ToString("X02"));
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			return retVal;
		}
		public byte Dif { get { return dif; } }
	}
}
