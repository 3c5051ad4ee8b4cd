/*
 * Carries one plant device record as a business object: the device's own values (Nummer,
 * Hersteller, GeraeteIdentifikation, FabrikationsNummer, Version, GeraeteTyp, Gueltig, Empfangen),
 * the index and name of the file it came from, and its PLANT_ID. Values are set through the full
 * constructors or the properties. Each property only reads or writes one backing field with no
 * checks, so any value is stored as given, including negative numbers or a null Hersteller.
 */
using System;

namespace BusinessObjects
{
    public class PlantDaten : BusinessObject
    {
        private int fileNameIdx;

        private string fileName;

        /// <summary>
        /// Kept apart from the device values and set only by the first full constructor or the
        /// PLANT_ID property.
        /// </summary>
        private int plantId;

        private int nummer;

        private string hersteller;

        private int geraeteIdentifikation;

        private int fabrikationsNummer;

        private int version;

        private int geraeteTyp;

        private bool gueltig;
        
        private bool empfangen;

        /// <summary>
        /// Leaves every field at its default: 0 for the numbers, null for the strings and false for
        /// Gueltig and Empfangen. Both other constructors start here through this().
        /// </summary>
        public PlantDaten()
			: base()
		{
		}

        /// <summary>
        /// Fills every field, including PLANT_ID, by assigning through the properties in turn.
        /// </summary>
        public PlantDaten(int plantid, int filenameidx, string filename, int nummer, string hersteller, int geraeteidentifikation, int fabrikationsnummer, int version, int geraetetyp, bool gueltig, bool empfangen)
			: this()
		{
            PLANT_ID = plantid;
            FILE_NAME_IDX = filenameidx;
            FILE_NAME = filename;
            Nummer = nummer;
            Hersteller = hersteller;
            GeraeteIdentifikation = geraeteidentifikation;
            FabrikationsNummer = fabrikationsnummer;
            Version = version;
            GeraeteTyp = geraetetyp;
            Gueltig = gueltig;
            Empfangen = empfangen;
		}

        /// <summary>
        /// Same as the constructor above but without the plant id, so PLANT_ID keeps its default of
        /// 0 until it is set through the property.
        /// </summary>
        public PlantDaten(int filenameidx,string filename, int nummer, string hersteller, int geraeteidentifikation, int fabrikationsnummer, int version, int geraetetyp, bool gueltig, bool empfangen)
            : this()
        {
            FILE_NAME_IDX = filenameidx;
            FILE_NAME = filename;
            Nummer = nummer;
            Hersteller = hersteller;
            GeraeteIdentifikation = geraeteidentifikation;
            FabrikationsNummer = fabrikationsnummer;
            Version = version;
            GeraeteTyp = geraetetyp;
            Gueltig = gueltig;
            Empfangen = empfangen;
        }

        public int FILE_NAME_IDX
        {
            get { return fileNameIdx;}
            set { fileNameIdx =value;}
        }
        
        public string FILE_NAME
        {
            get { return fileName; }
            set { fileName = value; }
        }
                
        public int PLANT_ID
        {
            get { return plantId;}
            set { plantId=value;}
        }

        public int Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }

        public string Hersteller
        {
            get { return hersteller; }
            set { hersteller = value; }
        }

        public int GeraeteIdentifikation
        {
            get { return geraeteIdentifikation; }
            set { geraeteIdentifikation = value; }
        }

        public int FabrikationsNummer
        {
            get { return fabrikationsNummer; }
            set { fabrikationsNummer = value; }
        }

        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        public int GeraeteTyp
        {
            get { return geraeteTyp; }
            set { geraeteTyp = value; }
        }

        public bool Gueltig
        {
            get { return gueltig; }
            set { gueltig = value; }
        }

        public bool Empfangen
        {
            get { return empfangen; }
            set { empfangen = value; }
        }
    }
}
