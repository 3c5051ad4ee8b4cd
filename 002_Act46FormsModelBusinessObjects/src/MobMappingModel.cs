/*
 * Carries one MobMapping row: the same twelve values as MobModel from AHW_ID through Listen_Name,
 * plus EnglischName and GermanName, with no MOB_Daten_ID. Mapper fills it from
 * BusinessObjects.MobMapping. It turns it back into a MobMapping with all fourteen values in
 * constructor order.
 */
namespace Act46FormsModel.BusinessObjects
{
    public class MobMappingModel
    {
        public MobMappingModel()
        { }

        /// <summary>
        /// The three ids start at 0, so an unset id cannot be told apart from a real 0.
        /// </summary>
        private int ahwId = 0;
        public int AHW_ID
        {
            get { return ahwId; }
            set { ahwId = value; }
        }
        private int objectPackageId = 0;
        public int Object_Package_ID
        {
            get { return objectPackageId; }
            set { objectPackageId = value; }
        }
        private int objectId = 0;
        public int Object_ID
        {
            get { return objectId; }
            set { objectId = value; }
        }
        /// <summary>
        /// String fields have no initializer and start as null, unlike MbusValueModel's
        /// empty-string defaults.
        /// </summary>
        private string lObjectTyp;
        public string Object_Typ
        {
            get { return lObjectTyp; }
            set { lObjectTyp = value; }
        }
        private string lDeviceTyp;
        public string Device_Typ
        {
            get { return lDeviceTyp; }
            set { lDeviceTyp = value; }
        }
        private string lValue;
        public string Value
        {
            get { return lValue; }
            set { lValue = value; }
        }
        private string lValueName;
        public string ValueName
        {
            get { return lValueName; }
            set { lValueName = value; }
        }
        private string lValid;
        public string Valid
        {
            get { return lValid; }
            set { lValid = value; }
        }
        private string lLocale;
        public string Locale
        {
            get { return lLocale; }
            set { lLocale = value; }
        }
        private string lMeasureUnit;
        public string Measure_Unit
        {
            get { return lMeasureUnit; }
            set { lMeasureUnit = value; }
        }
        /// <summary>
        /// Object_Storage is a double, the only non-integer number here, and starts at 0.
        /// </summary>
        private double lObjectStorage;
        public double Object_Storage
        {
            get { return lObjectStorage; }
            set { lObjectStorage = value; }
        }
        private string listName;
        public string Listen_Name
        {
            get { return listName; }
            set { listName = value; }
        }

        /// <summary>
        /// EnglischName and GermanName are the two fields MobModel lacks. Mapper's
        /// MobMapping-to-MobDaten overload drops them.
        /// </summary>
        private string lEnglischName;
        public string EnglischName
        {
            get { return lEnglischName; }
            set { lEnglischName = value; }
        }

        private string lGermanName;
        public string GermanName
        {
            get { return lGermanName; }
            set { lGermanName = value; }
        }
    }
}
