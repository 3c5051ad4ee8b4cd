/*
 * Holds one device data point record together with its English and German names, as fifteen fields
 * each reached only through a pass-through property. There is no constructor, so callers fill a
 * record through the setters. Nothing checks or links the values, and any field never set stays at
 * 0, false or null.
 */
namespace Act46FormsModel.BusinessObjects
{
    public class MobMappingModel
    {
        private int mobDatenId;
        private int ahwId;
        private int objectPackageId;
        /// <summary>
        /// Unlike the three integer identifiers, the object identifier is a string, so it starts as
        /// null rather than 0.
        /// </summary>
        private string objectId;
        private bool objectTyp;
        private bool deviceTyp;
        private string value;
        private string valueName;
        /// <summary>
        /// A bool defaults to false, so a record counts as not valid until a caller sets this to
        /// true.
        /// </summary>
        private bool valid;
        private string locale;
        private string measureUnit;
        private string objectStorage;
        private string listenName;
        private string englischName;
        private string germanName;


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
            // A getter has no implicit parameter, so the bare name value here reads the field.
            get { return value; }
            // Inside a setter the bare name value means the incoming argument, so this.value is
            // needed to reach the field; without it the argument would be assigned to itself and
            // the field would stay unchanged.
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

        public string EnglischName
        {
            get { return englischName; }
            set { englischName = value; }
        }

        public string GermanName
        {
            get { return germanName; }
            set { germanName = value; }
        }

    }
}
