/*
 * Carries one imported record as a flat set of fields, each exposed through a plain get/set
 * property with no checks or conversion. A caller either uses the parameterless constructor and
 * fills the properties one by one, or uses one of the two long positional constructors, which fill
 * everything at once through the property setters. Rule checking and error collection come from
 * BusinessObject, and every instance gets its own fresh rule and error lists from it. No member
 * here depends on another, so the properties may be set in any order.
 */
using System;

namespace BusinessObjects
{
    /// <summary>
    /// Deriving from BusinessObject gives each record Validate and GetValidationErrors, which check
    /// whatever rules have been registered through the protected AddRule.
    /// </summary>
    public class AhwDaten : BusinessObject
    {
        /// <summary>
        /// ahwId stays 0 unless the id-taking constructor or the AHW_ID setter assigns it.
        /// </summary>
        private int fileNameIdx;
        private string fileName;
        private int ahwId;
        private string listenName;

        /// <summary>
        /// Strings default to null, so a record built with the parameterless constructor holds null
        /// strings until each property is set.
        /// </summary>
        private string nunr;
        private string titel;
        private string name;
        private string strasse;
        private string ort;
        private string telefon;

        private string lage;
        private string raum;

        /// <summary>
        /// lfdnr, gTyp and abrId are held as double like the other numeric values, so comparing
        /// them with an int converts the int first, e.g. 3 == 3.0 is true.
        /// </summary>
        private string geraetnr;
        private double lfdnr;
        private string geraetart;
        private double ablVj;
        private string schaetzkz;
        private double faktor;
        private string vnam;
        /// <summary>
        /// DateTime is a value type, so a date that is never set holds DateTime.MinValue instead of
        /// null, and callers cannot tell an unset date from that value.
        /// </summary>
        private DateTime ablTag;
        private string ablBeg;
        private string ablEnd;
        private DateTime ankDat;
        private string ga1;
        private string nMemo;
        private string gMemo;
        private string ablArt;
        private string gerNr11;
        private double gTyp;
        private double abrId;
        private double ablWert;
        private double vbrWert;
        private DateTime ausbauDat;
        private double ausbauSta;
        private DateTime einbauDat;
        private double einbauSta;
        /// <summary>
        /// Both flags default to false, and only their setters and the constructors change them.
        /// </summary>
        private bool gueltig;
        private bool empfangen;

        /// <summary>
        /// Leaves every field at its default. The call to base() builds the empty rule and error
        /// lists through BusinessObject's field initializers.
        /// </summary>
        public AhwDaten()
            : base()
        {
        }

        /// <summary>
        /// Arguments are positional, and many neighbours share the type string or double. Swapping
        /// two of them still compiles and stores the values in the wrong properties, so the call
        /// must follow the parameter order exactly.
        /// </summary>
        public AhwDaten(
               int id,
               int filenameidx, string filename, string listenname, string nunr,
               string titel, string name, string strasse, string ort, string telefon,
               string lage, string raum, string geraetnr, double lfdnr, string geraeteart,
               double abl_vj, string schaetzkz, double faktor, string vnam, DateTime abl_tag,
               string abl_beg, string abl_end, DateTime ank_dat, string ga_1, string n_memo,
               string g_memo, string abl_art, string ger_nr11, double g_typ, double abr_id,
               double abl_wert, double vbr_wert, DateTime ausbau_dat, double ausbau_sta,
               DateTime einbau_dat, double einbau_sta, bool gueltig, bool empfangen
            )
            : this()
        {
            // Assigns through the property setters rather than the fields, so any logic a setter
            // gains also applies to records built here.
            this.AHW_ID = id;
            this.FILE_NAME_IDX = filenameidx;
            this.FILE_NAME = filename;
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
            // The parameter is spelled geraeteart while the property is GERAETART, so a search by
            // name finds only one of them.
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
        /// Takes the same parameter list without id, so AHW_ID keeps its default 0. The two
        /// overloads differ only in argument count: this one takes 37 arguments and the other takes
        /// 38, starting with id.
        /// </summary>
        public AhwDaten(
               int filenameidx, string filename, string listenname, string nunr,
               string titel, string name, string strasse, string ort, string telefon,
               string lage, string raum, string geraetnr, double lfdnr, string geraeteart,
               double abl_vj, string schaetzkz, double faktor, string vnam, DateTime abl_tag,
               string abl_beg, string abl_end, DateTime ank_dat, string ga_1, string n_memo,
               string g_memo, string abl_art, string ger_nr11, double g_typ, double abr_id,
               double abl_wert, double vbr_wert, DateTime ausbau_dat, double ausbau_sta,
               DateTime einbau_dat, double einbau_sta, bool gueltig, bool empfangen
            )
            : this()
        {
            // Mirrors the other constructor's assignments line for line except AHW_ID, so a new
            // property has to be assigned in both bodies.
            this.FILE_NAME_IDX = filenameidx;
            this.FILE_NAME = filename;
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

        #region All public Properties

        /// <summary>
        /// Each property passes straight through to its backing field with no null, trim or range
        /// check, so whatever the caller supplies is stored unchanged.
        /// </summary>
        public int FILE_NAME_IDX
        {
            get { return fileNameIdx; }
            set { fileNameIdx = value; }
        }

        public string FILE_NAME
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Only the 38-argument constructor and this setter assign it. The 37-argument constructor
        /// leaves it at 0.
        /// </summary>
        public int AHW_ID
        {
            get { return ahwId; }
            set { ahwId = value; }
        }

        public string Listen_Name
        {
            get { return listenName; }
            set { listenName = value; }
        }

        public string NUNR
        {
            get { return nunr; }
            set { nunr = value; }
        }

        public string TITEL
        {
            get { return titel; }
            set { titel = value; }
        }

        public string NAME
        {
            get { return name; }
            set { name = value; }
        }

        public string STRASSE
        {
            get { return strasse; }
            set { strasse = value; }
        }

        public string ORT
        {
            get { return ort; }
            set { ort = value; }
        }

        public string TELEFON
        {
            get { return telefon; }
            set { telefon = value; }
        }

        public string LAGE
        {
            get { return lage; }
            set { lage = value; }
        }

        public string RAUM
        {
            get { return raum; }
            set { raum = value; }
        }

        public string GERAETNR
        {
            get { return geraetnr; }
            set { geraetnr = value; }
        }

        public double LFDNR
        {
            get { return lfdnr; }
            set { lfdnr = value; }
        }

        public string GERAETART
        {
            get { return geraetart; }
            set { geraetart = value; }
        }

        public double ABL_VJ
        {
            get { return ablVj; }
            set { ablVj = value; }
        }

        public string SCHAETZKZ
        {
            get { return schaetzkz; }
            set { schaetzkz = value; }
        }

        public double FAKTOR
        {
            get { return faktor; }
            set { faktor = value; }
        }

        public string VNAM
        {
            get { return vnam; }
            set { vnam = value; }
        }

        public DateTime ABL_TAG
        {
            get { return ablTag; }
            set { ablTag = value; }
        }

        public string ABL_BEG
        {
            get { return ablBeg; }
            set { ablBeg = value; }
        }

        public string ABL_END
        {
            get { return ablEnd; }
            set { ablEnd = value; }
        }

        public DateTime ANK_DAT
        {
            get { return ankDat; }
            set { ankDat = value; }
        }

        public string GA_1
        {
            get { return ga1; }
            set { ga1 = value; }
        }

        public string N_MEMO
        {
            get { return nMemo; }
            set { nMemo = value; }
        }

        public string G_MEMO
        {
            get { return gMemo; }
            set { gMemo = value; }
        }

        public string ABL_ART
        {
            get { return ablArt; }
            set { ablArt = value; }
        }

        public string GER_NR11
        {
            get { return gerNr11; }
            set { gerNr11 = value; }
        }

        public double G_TYP
        {
            get { return gTyp; }
            set { gTyp = value; }
        }

        public double ABR_ID
        {
            get { return abrId; }
            set { abrId = value; }
        }

        public double ABL_WERT
        {
            get { return ablWert; }
            set { ablWert = value; }
        }

        public double VBR_WERT
        {
            get { return vbrWert; }
            set { vbrWert = value; }
        }

        public DateTime AUSBAU_DAT
        {
            get { return ausbauDat; }
            set { ausbauDat = value; }
        }

        public double AUSBAU_STA
        {
            get { return ausbauSta; }
            set { ausbauSta = value; }
        }

        public DateTime EINBAU_DAT
        {
            get { return einbauDat; }
            set { einbauDat = value; }
        }

        public double EINBAU_STA
        {
            get { return einbauSta; }
            set { einbauSta = value; }
        }

        /// <summary>
        /// Plain flags: setting them does not call Validate and does not touch the error list.
        /// </summary>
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
        #endregion

    }
}
