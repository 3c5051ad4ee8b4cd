/*
 * Declares what a view must offer, beyond IView, to receive a list of AhwModel records and to
 * expose the fields of one record as separate typed properties. AhwDaten can only be assigned, so
 * callers can push the collection in but cannot read it back through this interface. AHW_ID_Ahw
 * can only be read, and every other member can be both read and written.
 */
using System.Collections.Generic;
using Act46FormsModel.BusinessObjects;

namespace Act46FormsView
{
    public interface IAhwView : IView
    {
        IList<AhwModel> AhwDaten { set; }
        int AHW_ID_Ahw { get; }
        int AHW_FILE_NAME_IDX { get; set; }
        string AHW_FILE_NAME { get; set; }
        string Listen_Name { get; set; }
        string NUNR { get; set; }
        string TITEL { get; set; }
        string NAME { get; set; }
        string STRASSE { get; set; }
        string ORT { get; set; }
        string TELEFON { get; set; }
        string LAGE { get; set; }
        string RAUM { get; set; }
        string GERAETNR { get; set; }
        double LFDNR { get; set; }
        string GERAETART { get; set; }
        double ABL_VJ { get; set; }
        string SCHAETZKZ { get; set; }
        double FAKTOR { get; set; }
        string VNAM { get; set; }
        /// <summary>
        /// System.DateTime is a value type, so these date members cannot hold null, and an
        /// implementer must return some date even when none applies.
        /// </summary>
        System.DateTime ABL_TAG { get; set; }
        string ABL_BEG { get; set; }
        string ABL_END { get; set; }
        System.DateTime ANK_DAT { get; set; }
        string GA_1 { get; set; }
        string N_MEMO { get; set; }
        string G_MEMO { get; set; }
        string ABL_ART { get; set; }
        string GER_NR11 { get; set; }
        double G_TYP { get; set; }
        double ABR_ID { get; set; }
        double ABL_WERT { get; set; }
        double VBR_WERT { get; set; }
        System.DateTime AUSBAU_DAT { get; set; }
        double AUSBAU_STA { get; set; }
        System.DateTime EINBAU_DAT { get; set; }
        double EINBAU_STA { get; set; }

        bool GueltigAhw { get; set; }
        bool EmpfangenAhw { get; set; }
    }
}
