using System;

namespace Act46FormsModel.BusinessObjects
{
    public class PlantModel
    {
        public PlantModel()
        { }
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
        private string fileName = "";
        public string FILE_NAME
        {
            get { return fileName; }
            set { fileName = value; }
        }
        private string nummer = "";
        public string Nummer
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
        private string geraeteIdentifikation = "";
        public string GeraeteIdentifikation
        {
            get { return geraeteIdentifikation; }
            set { geraeteIdentifikation = value; }
        }
        private string fabrikationsNummer = "";
        public string FabrikationsNummer
        {
            get { return fabrikationsNummer; }
            set { fabrikationsNummer = value; }
        }
        private string version = "";
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        private string geraeteTyp = "";
        public string GeraeteTyp
        {
            get { return geraeteTyp; }
            set { geraeteTyp = value; }
        }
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
