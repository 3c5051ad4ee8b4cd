/*
 * Holds one MbusValue row as plain properties: MBUS_VALUE_MAPPING_ID, a string ID, and English,
 * German and French names, filled property by property by Mapper.
 */
namespace Act46FormsModel.BusinessObjects
{
    public class MbusValueModel
    {
        public MbusValueModel()
        { }

        private int valueMapping = 0;
        public int MBUS_VALUE_MAPPING_ID
        {
            get { return valueMapping; }
            set { valueMapping = value; }
        }
        /// <summary>
        /// eindeutiger Name
        /// </summary>
        private string id = "";
        /// <summary>
        /// eindeutiger Name
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Every string here starts as "" rather than null. A model built with the empty
        /// constructor therefore returns "" until a null is assigned.
        /// </summary>
        private string englischName = "";
        public string EnglischName
        {
            get { return englischName; }
            set { englischName = value; }
        }
        /// <summary>
        /// deutscher Name
        /// </summary>
        private string germanName = "";
        /// <summary>
        /// deutscher Name
        /// </summary>
        public string GermanName
        {
            get { return germanName; }
            set { germanName = value; }
        }
        private string frenchName = "";
        public string FrenchName
        {
            get { return frenchName; }
            set { frenchName = value; }
        }
    }
}
