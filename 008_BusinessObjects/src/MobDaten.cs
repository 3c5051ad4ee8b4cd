/*
 * Holds one stored row of read device data: ids for the row, the reader and the device package,
 * the object id as text, two type flags, the value with its name, validity, locale, unit, storage
 * and list name. Both constructors set each field through its property, and the shorter one leaves
 * MOB_Daten_ID at 0. IsEqual compares two rows field by field through reflection.
 */
using System;
using System.Reflection;

using CommonTools;

namespace BusinessObjects
{
	public class MobDaten : BusinessObject
	{
		private int mobDatenId;
		private int ahwId;
		private int objectPackageId;
		private string objectId;
		private bool objectTyp;
		private bool deviceTyp;
		private string value;
		private string valueName;
		private bool valid;
		private string locale;
		private string measureUnit;
		private string objectStorage;
		private string listenName;

		public MobDaten()
		{ }

		public MobDaten(int ahw_id, int object_package_id, string object_id, bool object_typ, bool device_typ, string value, string valuename, bool valid, string locale, string measure_unit, string object_storage, string listenname)
			: this()
		{
			AHW_ID = ahw_id;
			Object_Package_ID = object_package_id;
			Object_ID = object_id;
			Object_Typ = object_typ;
			Device_Typ = device_typ;
			Value = value;
			ValueName = valuename;
			Valid = valid;
			Locale = locale;
			Measure_Unit = measure_unit;
			Object_Storage = object_storage;
			Listen_Name = listenname;
		}

		public MobDaten(int mob_daten_id, int ahw_id, int object_package_id, string object_id, bool object_typ, bool device_typ, string value, string valuename, bool valid, string locale, string measure_unit, string object_storage, string listenname)
			: this()
		{
			MOB_Daten_ID = mob_daten_id;
			AHW_ID = ahw_id;
			Object_Package_ID = object_package_id;
			Object_ID = object_id;
			Object_Typ = object_typ;
			Device_Typ = device_typ;
			Value = value;
			ValueName = valuename;
			Valid = valid;
			Locale = locale;
			Measure_Unit = measure_unit;
			Object_Storage = object_storage;
			Listen_Name = listenname;
		}

		/// <summary>
		/// Reads each public instance property declared on MobDaten itself, so members inherited
		/// from BusinessObject are ignored, and compares the two values with object.Equals, which
		/// compares strings by their text and boxed numbers and flags by value. It stops at the
		/// first difference. MOB_Daten_ID is among the properties, so two rows that differ only in
		/// that id are not equal. atherModel must not be null, because reading a property from null
		/// throws.
		/// </summary>
		public bool IsEqual(MobDaten atherModel)
		{
			bool result = true;
			PropertyInfo[] propertys = typeof(MobDaten).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);

			foreach (PropertyInfo prop in propertys)
			{
				PropertyInfo targetProp = typeof(MobDaten).GetProperty(prop.Name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
				if (targetProp != null)
				{
					// A null value on both sides counts as equal.
					if (!object.Equals(prop.GetValue(this, null), targetProp.GetValue(atherModel, null)))
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		public int MOB_Daten_ID
		{
			get
			{
				return mobDatenId;
			}
			set
			{
				mobDatenId = value;
			}
		}

		public int AHW_ID
		{
			get
			{
				return ahwId;
			}
			set
			{
				ahwId = value;
			}
		}

		public int Object_Package_ID
		{
			get
			{
				return objectPackageId;
			}
			set
			{
				objectPackageId = value;
			}
		}

		public string Object_ID
		{
			get
			{
				return objectId;
			}
			set
			{
				objectId = value;
			}
		}

		public bool Object_Typ
		{
			get
			{
				return objectTyp;
			}
			set
			{
				objectTyp = value;
			}
		}

		public bool Device_Typ
		{
			get
			{
				return deviceTyp;
			}
			set
			{
				deviceTyp = value;
			}
		}

		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		public string ValueName
		{
			get
			{
				return valueName;
			}
			set
			{
				valueName = value;
			}
		}

		public bool Valid
		{
			get
			{
				return valid;
			}
			set
			{
				valid = value;
			}
		}

		public string Locale
		{
			get
			{
				return locale;
			}
			set
			{
				locale = value;
			}
		}

		public string Measure_Unit
		{
			get
			{
				return measureUnit;
			}
			set
			{
				measureUnit = value;
			}
		}

		public string Object_Storage
		{
			get
			{
				return objectStorage;
			}
			set
			{
				objectStorage = value;
			}
		}

		public string Listen_Name
		{
			get
			{
				return listenName;
			}
			set
			{
				listenName = value;
			}
		}
	}
}
