/*
 * Holds one plant-list row and provides FieldCompare for matching list values against what a
 * device reports. The positional constructor sets all eleven properties, while Mapper uses the
 * empty constructor with an initializer. Defaults differ by field: Gueltig starts true, Empfangen
 * false, and strings start empty.
 */
using System;

namespace Act46FormsModel.BusinessObjects
{
    public class PlantModel
    {
        public PlantModel()
        { }
        /// <summary>
        /// Field initializers run before this body, so each default below is overwritten by the
        /// arguments.
        /// </summary>
        public PlantModel(int plantId, int fileNameIdx, string fileName, int nummer, string hersteller, int geraeteIdentifikation,
            int fabrikationsNummer, int version, int geraeteTyp, bool gueltig, bool empfangen)
        {
            this.PLANT_ID = plantId;
            this.FILE_NAME_IDX = fileNameIdx;
            this.FILE_NAME = fileName;
            this.Nummer = nummer;
            this.Hersteller = hersteller;
            this.GeraeteIdentifikation = geraeteIdentifikation;
            this.FabrikationsNummer = fabrikationsNummer;
            this.Version = version;
            this.GeraeteTyp = geraeteTyp;
            this.Gueltig = gueltig;
            this.Empfangen = empfangen;
        }
        /// <summary>
        /// Vergleicht einen Wert der Plant-Liste mit dem gelesenen Wert des Geraets; ein '*' der Liste
        /// (als Zahl int.MinValue + 1, wie ImportItem es speichert) passt zu jedem Wert
        /// </summary>
        public static bool FieldCompare(string planValue, string readValue)
        {
            // String == is ordinal and case-sensitive. ("*", "ABC") gives true, ("abc", "ABC")
            // gives false, and two nulls give true.
            return planValue == "*" || planValue == readValue;
        }
        public static bool FieldCompare(int planValue, int readValue)
        {
            // (5, 5) gives true and (5, 6) gives false. Plan value int.MinValue + 1, that is
            // -2147483647, matches any read value.
            return planValue == int.MinValue + 1 || planValue == readValue;
        }
        private int plantId = 0;
        public int PLANT_ID
        {
            get { return plantId; }
            set { plantId = value; }
        }
        private int fileNameIdx = 0;
        public int FILE_NAME_IDX
        {
            get { return fileNameIdx; }
            set { fileNameIdx = value; }
        }
        /// <summary>
        /// FILE_NAME and Hersteller start as "" rather than null.
        /// </summary>
        private string fileName = "";
        public string FILE_NAME
        {
            get { return fileName; }
            set { fileName = value; }
        }
        private int nummer = 0;
        public int Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }
        private string hersteller = "";
        public string Hersteller
        {
            get { return hersteller; }
            set { hersteller = value; }
        }
        private int geraeteIdentifikation = 0;
        public int GeraeteIdentifikation
        {
            get { return geraeteIdentifikation; }
            set { geraeteIdentifikation = value; }
        }
        private int fabrikationsNummer = 0;
        public int FabrikationsNummer
        {
            get { return fabrikationsNummer; }
            set { fabrikationsNummer = value; }
        }
        private int version = 0;
        public int Version
        {
            get { return version; }
            set { version = value; }
        }
        private int geraeteTyp = 0;
        public int GeraeteTyp
        {
            get { return geraeteTyp; }
            set { geraeteTyp = value; }
        }
        /// <summary>
        /// Gueltig starts true, so a model built with the empty constructor counts as valid until
        /// it is set otherwise.
        /// </summary>
        private bool gueltig = true;
        public bool Gueltig
        {
            get { return gueltig; }
            set { gueltig = value; }
        }

        private bool empfangen = false;
        public bool Empfangen
        {
            get { return empfangen; }
            set { empfangen = value; }
        }
    }
}
