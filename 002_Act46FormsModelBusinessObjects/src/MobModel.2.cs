/*
 * Holds one device data point with the same thirteen values as the mapping record, but without
 * names, and offers three ways to build it. Both long constructors first chain to the empty one.
 * They then assign every value through the public setters in declaration order, so the result
 * equals a default instance followed by thirteen property sets. The properties are plain
 * pass-throughs with no validation or derived state.
 */
namespace Act46FormsModel.BusinessObjects
{
    public class MobModel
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


        /// <summary>
        /// Several parameters share a name with a backing field (mobDatenId, value, valid, locale),
        /// so inside this body those names read the arguments, and each argument reaches its field
        /// only through the matching property.
        /// </summary>
        public MobModel(int mobDatenId, int ahw_id, int object_package_id, string object_id, bool object_typ, bool device_typ, string value, string valuename, bool valid, string locale, string measure_unit, string object_storage, string listenname, string englischname, string germanname)
            : this()
        {
            this.MOB_Daten_ID = mobDatenId;
            this.AHW_ID = ahw_id;
            this.Object_Package_ID = object_package_id;
            this.Object_ID = object_id;
            this.Object_Typ = object_typ;
            this.Device_Typ = device_typ;
            this.Value = value;
            this.ValueName = valuename;
            this.Valid = valid;
            this.Locale = locale;
            this.Measure_Unit = measure_unit;
            this.Object_Storage = object_storage;
            this.Listen_Name = listenname;
        }

        /// <summary>
        /// Sets the same thirteen properties as the overload above, in the same order; the chained
        /// empty constructor adds nothing, so all state comes from these assignments.
        /// </summary>
        public MobModel(int mobDatenId, int ahw_id, int object_package_id, string object_id, bool object_typ, bool device_typ, string value, string valuename, bool valid, string locale, string measure_unit, string object_storage, string listenname)
            : this()
        {
            this.MOB_Daten_ID = mobDatenId;
            this.AHW_ID = ahw_id;
            this.Object_Package_ID = object_package_id;
            this.Object_ID = object_id;
            this.Object_Typ = object_typ;
            this.Device_Typ = device_typ;
            this.Value = value;
            this.ValueName = valuename;
            this.Valid = valid;
            this.Locale = locale;
            this.Measure_Unit = measure_unit;
            this.Object_Storage = object_storage;
            this.Listen_Name = listenname;
        }

        /// <summary>
        /// Leaves every int at 0, every bool false and every string null; both other constructors
        /// run this first.
        /// </summary>
        public MobModel() { }


        public int MOB_Daten_ID
        {
            get { return mobDatenId; }
            set { mobDatenId = value; }
        }

        public int AHW_ID
        {
            get { return ahwId; }
            set { ahwId = value; }
        }

        public int Object_Package_ID
        {
            get { return objectPackageId; }
            set { objectPackageId = value; }
        }

        public string Object_ID
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public bool Object_Typ
        {
            get { return objectTyp; }
            set { objectTyp = value; }
        }

        public bool Device_Typ
        {
            get { return deviceTyp; }
            set { deviceTyp = value; }
        }

        public string Value
        {
            get { return value; }
            // Here this.value selects the field, because a bare value inside a setter is the
            // incoming argument.
            set { this.value = value; }
        }

        public string ValueName
        {
            get { return valueName; }
            set { valueName = value; }
        }

        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }

        public string Locale
        {
            get { return locale; }
            set { locale = value; }
        }

        public string Measure_Unit
        {
            get { return measureUnit; }
            set { measureUnit = value; }
        }

        public string Object_Storage
        {
            get { return objectStorage; }
            set { objectStorage = value; }
        }

        public string Listen_Name
        {
            get { return listenName; }
            set { listenName = value; }
        }
    }
}
