/*
 * A plain data holder that implements IAhwView, IPlantView and IMobsView at once, so one object
 * can carry AHW, plant and MOB values between import/export code and the models;
 * PlantImportExportModel, for example, reads its plant properties. Apart from three read-only ID
 * properties that always return 0, every member is an auto-property that keeps whatever was last
 * set. Listen_Name exists twice, as explicit implementations for IMobsView and IAhwView, each with
 * its own storage and reachable only through a cast to that interface.
 */
namespace Act46ApplicationLib.ImportExport
{
    using Act46FormsModel.BusinessObjects;
    using Act46FormsView;
    using System;
    using System.Collections.Generic;

    public class AhwPlantMobDataModel : IAhwView, IPlantView, IMobsView
    {
        /* From IAhwView*/
        public System.Collections.Generic.IList<Act46FormsModel.BusinessObjects.AhwModel> AhwDaten { get; set; }

        /// <summary>
        /// Always 0 and without a setter, unlike AHW_ID_Mob below, which stores a value.
        /// </summary>
        public int AHW_ID_Ahw { get { return 0; } }

        public System.Collections.Generic.IList<Act46FormsModel.BusinessObjects.MobModel> MobDaten { get; set; }

        public Act46FormsModel.BusinessObjects.DevicePackageModelList DevicePackageModelList { get; set; }

        public Act46FormsModel.BusinessObjects.DevicePackageModelList DevicePackageMobDatenWtzMb { get; set; }

        public string Geraetenummer { get; set; }

        /// <summary>
        /// Always 0 and not settable.
        /// </summary>
        public int MOB_Daten_ID { get { return 0; } }

        public int AHW_ID_Mob { get; set; }

        public int AHW_FILE_NAME_IDX { get; set; }

        public string AHW_FILE_NAME { get; set; }

        public int PLANT_FILE_NAME_IDX { get; set; }

        public string PLANT_FILE_NAME { get; set; }
        /*End of IAhwView */

        /* IMobsView */
        public int Object_Package_ID { get; set; }
        
        public string Object_ID { get; set; }
        
        public bool Object_Typ { get; set; }
        
        public bool Device_Typ { get; set; }
        
        public string Value { get; set; }
        
        public string ValueName { get; set; }
        
        public bool Valid { get; set; }
        
        public string Locale { get; set; }
        
        public string Measure_Unit { get; set; }
        
        public string Object_Storage { get; set; }

        /// <summary>
        /// Explicit implementation: set and read only through an IMobsView reference, and
        /// independent of the IAhwView Listen_Name.
        /// </summary>
        string IMobsView.Listen_Name { get; set; }

        public string UserDbPath { get; set; }

        public string UserDbName { get; set; }

        /* End of IMobsView*/

        /* From IPlantView*/
        public System.Collections.Generic.IList<Act46FormsModel.BusinessObjects.PlantModel> PlantDaten { get; set; }

        /// <summary>
        /// Always 0, so PlantImportExportModel passes 0 as the ID when it builds a PlantModel from
        /// this view.
        /// </summary>
        public int PLANT_ID { get { return 0; } }

        public int Nummer { get; set; }

        public string Hersteller { get; set; }

        public int GeraeteIdentifikation { get; set; }

        public int FabrikationsNummer { get; set; }

        public int SoftwareVersion { get; set; }

        public int GeraeteTyp { get; set; }

        /// <summary>
        /// The plant validity and receipt flags are stored apart from GueltigAhw and EmpfangenAhw.
        /// </summary>
        public bool GueltigPlant { get; set; }

        public bool EmpfangenPlant { get; set; }
        /* End of IPlantView*/

        /* From IAhwView */

        string IAhwView.Listen_Name { get; set; }

        public string NUNR { get; set; }

        public string TITEL { get; set; }

        public string NAME { get; set; }

        public string STRASSE { get; set; }

        public string ORT { get; set; }

        public string TELEFON { get; set; }

        public string LAGE { get; set; }

        public string RAUM { get; set; }

        public string GERAETNR { get; set; }

        /// <summary>
        /// The double properties hold 0, and the DateTime ones DateTime.MinValue, until they are
        /// set.
        /// </summary>
        public double LFDNR { get; set; }

        public string GERAETART { get; set; }

        public double ABL_VJ { get; set; }

        public string SCHAETZKZ { get; set; }

        public double FAKTOR { get; set; }

        public string VNAM { get; set; }

        public DateTime ABL_TAG { get; set; }

        public string ABL_BEG { get; set; }

        public string ABL_END { get; set; }

        public DateTime ANK_DAT { get; set; }

        public string GA_1 { get; set; }

        public string N_MEMO { get; set; }

        public string G_MEMO { get; set; }

        public string ABL_ART { get; set; }

        public string GER_NR11 { get; set; }

        public double G_TYP { get; set; }

        public double ABR_ID { get; set; }

        public double ABL_WERT { get; set; }

        public double VBR_WERT { get; set; }

        public DateTime AUSBAU_DAT { get; set; }

        public double AUSBAU_STA { get; set; }

        public DateTime EINBAU_DAT { get; set; }

        public double EINBAU_STA { get; set; }

        public bool GueltigAhw { get; set; }

        public bool EmpfangenAhw { get; set; }
        /* End of IAhwView*/
    }
}
