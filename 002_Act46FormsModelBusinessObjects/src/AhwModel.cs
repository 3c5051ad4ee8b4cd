/*
 * Holds one AHW row as plain get/set properties: the AHW_ID and FILE_NAME_IDX numbers, text fields
 * such as NAME, STRASSE, ORT, LAGE, RAUM and GER_NR11, numeric and date values, and the Gueltig
 * and Empfangen flags. Mapper builds it with the empty constructor and an initializer when reading
 * transfer lists. When building an AhwDaten, Mapper reads the properties back in the order of the
 * positional constructor. AhwPackageModel indexes instances by GER_NR11 parsed as an int and reads
 * seven of the fields for display. No property validates or converts its value.
 */
using System;

namespace Act46FormsModel.BusinessObjects
{
    /// <summary>
    /// Every property is a thin wrapper over a private field, so setting one never changes another.
    /// </summary>
    public class AhwModel
    {
        public AhwModel()
        { }
        /// <summary>
        /// This chains to the empty constructor, which does nothing, so field initializers run
        /// first and each of the 38 parameters then overwrites its property. The parameter order is
        /// the same one Mapper uses when passing these values to AhwDaten.
        /// </summary>
        public AhwModel(
            int id,
            int filenameidx,
            string fileName,
            /// <summary>
            /// Liste Name
            /// </summary>
            string listenname,
            string nunr,
            string titel,
            string name,
            string strasse,
            string ort,
            string telefon,
            string lage,
            string raum,
            string geraetnr,
            double lfdnr,
            string geraeteart,
            double abl_vj,
            string schaetzkz,
            double faktor,
            string vnam,
            DateTime abl_tag,
            string abl_beg,
            string abl_end,
            DateTime ank_dat,
            string ga_1,
            string n_memo,
            string g_memo,
            string abl_art,
            string ger_nr11,
            double g_typ,
            double abr_id,
            double abl_wert,
            double vbr_wert,
            DateTime ausbau_dat,
            double ausbau_sta,
            DateTime einbau_dat,
            double einbau_sta,
            bool gueltig,
            bool empfangen
            )
            : this()
        {
            // The assignment order follows the parameter list. The properties are independent, so
            // reordering these lines changes nothing.
            this.AHW_ID = id;
            this.FILE_NAME_IDX = filenameidx;
            this.FILE_NAME = fileName;
            this.Listen_Name = listenname;
            this.NUNR = nunr;
            this.TITEL = titel;
            this.NAME = name;
            this.STRASSE = strasse;
            this.ORT = ort;
            this.TELEFON = telefon;
            this.LAGE = lage;
            this.RAUM = raum;
            this.GERAETNR = geraetnr;
            this.LFDNR = lfdnr;
            this.GERAETART = geraeteart;
            this.ABL_VJ = abl_vj;
            this.SCHAETZKZ = schaetzkz;
            this.FAKTOR = faktor;
            this.VNAM = vnam;
            this.ABL_TAG = abl_tag;
            this.ABL_BEG = abl_beg;
            this.ABL_END = abl_end;
            this.ANK_DAT = ank_dat;
            this.GA_1 = ga_1;
            this.N_MEMO = n_memo;
            this.G_MEMO = g_memo;
            this.ABL_ART = abl_art;
            this.GER_NR11 = ger_nr11;
            this.G_TYP = g_typ;
            this.ABR_ID = abr_id;
            this.ABL_WERT = abl_wert;
            this.VBR_WERT = vbr_wert;
            this.AUSBAU_DAT = ausbau_dat;
            this.AUSBAU_STA = ausbau_sta;
            this.EINBAU_DAT = einbau_dat;
            this.EINBAU_STA = einbau_sta;
            this.Gueltig = gueltig;
            this.Empfangen = empfangen;
        }
        /// <summary>
        /// FILE_NAME_IDX and AHW_ID start at 0, so a model built with the empty constructor reads 0
        /// until they are set.
        /// </summary>
        private int filenameidx = 0;
        public int FILE_NAME_IDX
        {
            get { return filenameidx; }
            set { filenameidx = value; }
        }
        /// <summary>
        /// String fields in this class have no initializer and start as null. Readers such as
        /// AhwPackageModel can therefore pass a null on, for example as a display value.
        /// </summary>
        private string filename;
        public string FILE_NAME
        {
            get { return filename; }
            set { filename = value; }
        }
        /// <summary>
        /// AHW_ID is the first positional argument and the first value Mapper copies.
        /// </summary>
        private int ahwId = 0;
        public int AHW_ID
        {
            get { return ahwId; }
            set { ahwId = value; }
        }
        /// <summary>
        /// Liste Name
        /// </summary>
        private string listenName;
        /// <summary>
        /// Liste Name
        /// </summary>
        public string Listen_Name
        {
            get { return listenName; }
            set { listenName = value; }
        }
        /// <summary>
        /// Nutzernummer
        /// </summary>
        private string nunr;
        /// <summary>
        /// Nutzernummer
        /// </summary>
        public string NUNR
        {
            get { return nunr; }
            set { nunr = value; }
        }
        /// <summary>
        /// TITEL is plain text copied as it is, with no formatting.
        /// </summary>
        private string titel;
        public string TITEL
        {
            get { return titel; }
            set { titel = value; }
        }
        /// <summary>
        /// Nutzername
        /// </summary>
        private string name;
        /// <summary>
        /// Nutzername
        /// </summary>
        public string NAME
        {
            get { return name; }
            set { name = value; }
        }
        private string strasse;
        public string STRASSE
        {
            get { return strasse; }
            set { strasse = value; }
        }
        private string ort;
        public string ORT
        {
            get { return ort; }
            set { ort = value; }
        }
        /// <summary>
        /// TELEFON is a string, so leading zeros or separators are kept exactly as received.
        /// </summary>
        private string telefon;
        public string TELEFON
        {
            get { return telefon; }
            set { telefon = value; }
        }
        /// <summary>
        /// Etage
        /// </summary>
        private string lage;
        /// <summary>
        /// Etage
        /// </summary>
        public string LAGE
        {
            get { return lage; }
            set { lage = value; }
        }
        /// <summary>
        /// Wohnung
        /// </summary>
        private string raum;
        /// <summary>
        /// Wohnung
        /// </summary>
        public string RAUM
        {
            get { return raum; }
            set { raum = value; }
        }
        /// <summary>
        /// Gerätenummer
        /// </summary>
        private string geraetnr;
        /// <summary>
        /// Gerätenummer
        /// </summary>
        public string GERAETNR
        {
            get { return geraetnr; }
            set { geraetnr = value; }
        }
        /// <summary>
        /// laufende Gerätenummer
        /// </summary>
        private double lfdnr = 0;
        /// <summary>
        /// laufende Gerätenummer
        /// </summary>
        public double LFDNR
        {
            // LFDNR is a double, so a whole number such as 3 is held as 3.0. Code that needs an
            // int must convert it.
            get { return lfdnr; }
            set { lfdnr = value; }
        }
        private string geraetart;
        public string GERAETART
        {
            get { return geraetart; }
            set { geraetart = value; }
        }
        /// <summary>
        /// ABL_VJ, like FAKTOR, ABL_WERT and VBR_WERT, is a double starting at 0. An unset value is
        /// therefore indistinguishable from a real zero.
        /// </summary>
        private double ablVj = 0;
        public double ABL_VJ
        {
            get { return ablVj; }
            set { ablVj = value; }
        }
        private string schaetzkz;
        public string SCHAETZKZ
        {
            get { return schaetzkz; }
            set { schaetzkz = value; }
        }
        /// <summary>
        /// FAKTOR starts at 0 and is never derived from other fields in this class.
        /// </summary>
        private double faktor = 0;
        public double FAKTOR
        {
            get { return faktor; }
            set { faktor = value; }
        }
        /// <summary>
        /// Verwendungsnachweis
        /// </summary>
        private string vnam;
        /// <summary>
        /// Verwendungsnachweis
        /// </summary>
        public string VNAM
        {
            get { return vnam; }
            set { vnam = value; }
        }
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so an unset date holds that value rather than
        /// null. Checks for a missing date must compare against MinValue.
        /// </summary>
        private DateTime ablTag = new DateTime();
        public DateTime ABL_TAG
        {
            get { return ablTag; }
            set { ablTag = value; }
        }
        /// <summary>
        /// ABL_BEG and ABL_END are strings, unlike ABL_TAG, which is a DateTime. No parsing happens
        /// here.
        /// </summary>
        private string ablBeg;
        public string ABL_BEG
        {
            get { return ablBeg; }
            set { ablBeg = value; }
        }
        private string ablEnd;
        public string ABL_END
        {
            get { return ablEnd; }
            set { ablEnd = value; }
        }
        /// <summary>
        /// ANK_DAT also starts at DateTime.MinValue.
        /// </summary>
        private DateTime ankDat = new DateTime();
        public DateTime ANK_DAT
        {
            get { return ankDat; }
            set { ankDat = value; }
        }
        /// <summary>
        /// Gesamtanlage
        /// </summary>
        private string ga1;
        /// <summary>
        /// Gesamtanlage
        /// </summary>
        public string GA_1
        {
            get { return ga1; }
            set { ga1 = value; }
        }
        /// <summary>
        /// Notiz Nutzer
        /// </summary>
        private string nMemo;
        /// <summary>
        /// Notiz Nutzer
        /// </summary>
        public string N_MEMO
        {
            get { return nMemo; }
            set { nMemo = value; }
        }
        /// <summary>
        /// Notiz Gerät
        /// </summary>
        private string gMemo;
        /// <summary>
        /// Notiz Gerät
        /// </summary>
        public string G_MEMO
        {
            get { return gMemo; }
            set { gMemo = value; }
        }
        /// <summary>
        /// ABL_ART is text copied unchanged in both mapper directions.
        /// </summary>
        private string ablArt;
        public string ABL_ART
        {
            get { return ablArt; }
            set { ablArt = value; }
        }
        /// <summary>
        /// GER_NR11 is kept as text. AhwPackageModel parses it with int.TryParse to key its lookup,
        /// so "00123" becomes key 123 and a value with letters is left out of the index.
        /// </summary>
        private string gerNr11;
        public string GER_NR11
        {
            get { return gerNr11; }
            set { gerNr11 = value; }
        }
        /// <summary>
        /// Gerätetyp
        /// </summary>
        private double gTyp = 0;
        /// <summary>
        /// Gerätetyp
        /// </summary>
        public double G_TYP
        {
            get { return gTyp; }
            set { gTyp = value; }
        }
        /// <summary>
        /// ABR_ID is held as a double and starts at 0.
        /// </summary>
        private double abrId = 0;
        public double ABR_ID
        {
            get { return abrId; }
            set { abrId = value; }
        }
        /// <summary>
        /// AhwPackageModel shows ABL_WERT through double.ToString(), which follows the current
        /// culture. For example, 12.5 may appear as "12,5".
        /// </summary>
        private double ablWert = 0;
        public double ABL_WERT
        {
            get { return ablWert; }
            set { ablWert = value; }
        }
        private double vbrWert = 0;
        public double VBR_WERT
        {
            get { return vbrWert; }
            set { vbrWert = value; }
        }
        /// <summary>
        /// AUSBAU_DAT and EINBAU_DAT default to DateTime.MinValue like the other dates.
        /// </summary>
        private DateTime ausbauDat = new DateTime();
        public DateTime AUSBAU_DAT
        {
            get { return ausbauDat; }
            set { ausbauDat = value; }
        }
        /// <summary>
        /// AUSBAU_STA and EINBAU_STA are doubles starting at 0.
        /// </summary>
        private double ausbauSta = 0;
        public double AUSBAU_STA
        {
            get { return ausbauSta; }
            set { ausbauSta = value; }
        }
        private DateTime einbauDat = new DateTime();
        public DateTime EINBAU_DAT
        {
            get { return einbauDat; }
            set { einbauDat = value; }
        }
        private double einbauSta = 0;
        public double EINBAU_STA
        {
            get { return einbauSta; }
            set { einbauSta = value; }
        }
        /// <summary>
        /// gueltig has no initializer, so it starts false. PlantModel's Gueltig starts true
        /// instead.
        /// </summary>
        private bool gueltig;
        public bool Gueltig
        {
            get { return gueltig; }
            set { gueltig = value; }
        }

        /// <summary>
        /// Empfangen starts false, explicitly, which is the same as the bool default.
        /// </summary>
        private bool empfangen = false;
        public bool Empfangen
        {
            get { return empfangen; }
            set { empfangen = value; }
        }
    }
}
