/*
 * Holds one mapping entry: a mapping id, a value id and the value's English, German and French
 * names, all in plain read-write properties with no checks. Not the same class as MbusLib.MbusValue.
 */
using CommonTools;

namespace BusinessObjects
{
	public class MbusValue : BusinessObject
	{
		private int mbusValueMappingId;
		private int id;
		private string englischName;
		private string germanName;
		private string frenchName;

		public MbusValue()
		{ }

		/// <summary>
		/// Fills all five fields through their properties.
		/// </summary>
		public MbusValue(int mappingid, int id, string englischname, string germanname, string frenchname)
			: this()
		{
			MBUS_VALUE_MAPPING_ID = mappingid;
			ID = id;
			EnglischName = englischname;
			GermanName = germanname;
			FrenchName = frenchname;
		}

		public MbusValue(int id, string englischname, string germanname, string frenchname)
			: this()
		{ }

		public int MBUS_VALUE_MAPPING_ID
		{
			get
			{
				return mbusValueMappingId;
			}
			set
			{
				mbusValueMappingId = value;
			}
		}

		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public string EnglischName
		{
			get
			{
				return englischName;
			}
			set
			{
				englischName = value;
			}
		}

		public string GermanName
		{
			get
			{
				return germanName;
			}
			set
			{
				germanName = value;
			}
		}

		public string FrenchName
		{
			get
			{
				return frenchName;
			}
			set
			{
				frenchName = value;
			}
		}
	}
}
