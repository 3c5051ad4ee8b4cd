/*
 * Holds one row of meter data object mappings for the MOB_Daten table: IDs, flags, a value with
 * its name and unit, locale, storage, and names in two languages. Three constructors fill it: one
 * leaves MOB_Daten_ID at 0, one also sets MOB_Daten_ID, and a copy constructor takes values from
 * another instance. All state sits in private fields behind properties that read and write them
 * unchanged. Unlike User and Role, no validation rules are added here.
 */
using System;

namespace BusinessObjects
{
    /// <summary>
    /// Used to Move Beetween Mappingtree and Mapping Database Object MOB_Daten
    /// </summary>
    public class MobMapping : BusinessObject
    {
        /// <summary>
        /// MOB_Daten Properties
        /// </summary>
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

        private string englischName;

        private string germanName;


        /// <summary>
        /// Only chains to the base constructor, so every field keeps its default (0, false or null)
        /// until set. Both full constructors chain here first.
        /// </summary>
        public MobMapping()
            : base()
        {
        }

        /// <summary>
        /// MOB_Daten Contructor
        /// </summary>
        public MobMapping(int ahw_id, int object_package_id, string object_id, bool object_typ,
            bool device_typ, string value, string valuename, bool valid, string locale, string measure_unit,
            string object_storage, string listenname, string englischname, string germanname)
            : this()
        {
            // MOB_Daten_ID is not assigned here, so it stays 0. Each property stores the value
            // exactly as passed, with no checks.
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
            this.EnglischName = englischname;
            this.GermanName = germanname;
        }

        /// <summary>
        /// Copyconstructor
        /// </summary>
        public MobMapping(MobMapping mobMapping)
        {
            // A null source leaves the new object with default values: 0 for IDs, false for flags
            // and null for strings. Strings are shared by reference, but .NET strings are
            // immutable, so a later change to the source's property gives the source a new string
            // and leaves this object's value unchanged.
            if (mobMapping != null && mobMapping != this)
            {
                this.AHW_ID = mobMapping.AHW_ID;
                this.Object_Package_ID = mobMapping.Object_Package_ID;
                this.Object_ID = mobMapping.Object_ID;
                this.Object_Typ = mobMapping.Object_Typ;
                this.Device_Typ = mobMapping.Device_Typ;
                this.Value = mobMapping.Value;
                this.ValueName = mobMapping.ValueName;
                this.Valid = mobMapping.Valid;
                this.Locale = mobMapping.Locale;
                this.Measure_Unit = mobMapping.Measure_Unit;
                this.Object_Storage = mobMapping.Object_Storage;
                this.Listen_Name = mobMapping.Listen_Name;
                this.EnglischName = mobMapping.EnglischName;
                this.GermanName = mobMapping.GermanName;
            }
        }

        /// <summary>
        /// MOB_Daten with ID-Field as Parameter
        /// </summary>
        public MobMapping(int mobmapping_id, int ahw_id, int object_package_id, string object_id, bool object_typ,
            bool device_typ, string value, string valuename, bool valid, string locale, string measure_unit,
            string object_storage, string listenname, string englischname, string germanname)
            : this()
        {
            // Same assignments as the constructor without an ID, plus MOB_Daten_ID. For example,
            // new MobMapping(7, ...) yields MOB_Daten_ID 7, with every other value as passed.
            this.MOB_Daten_ID = mobmapping_id;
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
            this.EnglischName = englischname;
            this.GermanName = germanname;
        }

        /// <summary>
        /// Properties for MOB_Daten
        /// </summary>
        public int MOB_Daten_ID
        {
            // Only the constructor that takes an ID, or a direct assignment, gives this a value
            // other than 0.
            get { return this.mobDatenId; }
            set { this.mobDatenId = value; }
        }

        public int AHW_ID
        {
            get { return this.ahwId; }
            set { this.ahwId = value; }
        }

        public int Object_Package_ID
        {
            get { return this.objectPackageId; }
            set { this.objectPackageId = value; }
        }

        public string Object_ID
        {
            // Object_ID is a string, unlike the integer IDs next to it, and is stored as given,
            // null included.
            get { return this.objectId; }
            set { this.objectId = value; }
        }

        public bool Object_Typ
        {
            // Object_Typ and Device_Typ are stored booleans; nothing in this class derives or
            // checks them.
            get { return this.objectTyp; }
            set { this.objectTyp = value; }
        }

        public bool Device_Typ
        {
            get { return this.deviceTyp; }
            set { this.deviceTyp = value; }
        }

        public string Value
        {
            get { return this.value; }
            // In this setter, this.value is the field and the bare value is the setter's
            // parameter. Without the this. prefix, the parameter would be assigned to itself and
            // the field would never change.
            set { this.value = value; }
        }

        public string ValueName
        {
            get { return this.valueName; }
            set { this.valueName = value; }
        }

        public bool Valid
        {
            // Valid is only a stored flag; it is not computed from the other fields or from any
            // rule.
            get { return this.valid; }
            set { this.valid = value; }
        }

        public string Locale
        {
            // Locale is a free string; no format is enforced here.
            get { return this.locale; }
            set { this.locale = value; }
        }

        public string Measure_Unit
        {
            get { return this.measureUnit; }
            set { this.measureUnit = value; }
        }

        public string Object_Storage
        {
            get { return this.objectStorage; }
            set { this.objectStorage = value; }
        }

        public string Listen_Name
        {
            get { return this.listenName; }
            set { this.listenName = value; }
        }

        public string EnglischName
        {
            get { return this.englischName; }
            set { this.englischName = value; }
        }

        /// <summary>
        /// Listen_Name, EnglischName and GermanName are three independent strings; setting one
        /// never changes the others.
        /// </summary>
        public string GermanName
        {
            get { return this.germanName; }
            set { this.germanName = value; }
        }
    }
}
