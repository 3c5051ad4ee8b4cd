/*
 * Holds one metering bus value as two integer identifiers plus English, German and French names,
 * each reached through a plain get/set property that accepts any value unchecked.
 */
namespace Act46FormsModel.BusinessObjects
{
    public class MbusValueModel
    {
        /// <summary>
        /// A new instance starts with both identifiers at 0 and all three names null until a caller
        /// sets them.
        /// </summary>
        private int mbusValueMappingId;
        private int id;
        private string englischName;
        private string germanName;
        private string frenchName;


        public int MBUS_VALUE_MAPPING_ID
        {
            get { return mbusValueMappingId; }
            set { mbusValueMappingId = value; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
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

        public string FrenchName
        {
            get { return frenchName; }
            set { frenchName = value; }
        }

    }
}
