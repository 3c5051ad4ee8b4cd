/*
 * Declares what a view must offer, beyond IView, to receive a list of PlantModel records and to
 * expose one record's fields as properties. PlantDaten is write-only, and PLANT_ID is read-only.
 */
using System.Collections.Generic;
using Act46FormsModel.BusinessObjects;

namespace Act46FormsView
{
    public interface IPlantView : IView
    {
        IList<PlantModel> PlantDaten { set; }
        int PLANT_FILE_NAME_IDX { get; set; }
        string PLANT_FILE_NAME { get; set; }

        int PLANT_ID { get; }
        int Nummer { get; set; }
        string Hersteller { get; set; }
        int GeraeteIdentifikation { get; set; }
        int FabrikationsNummer { get; set; }
        int SoftwareVersion { get; set; }
        int GeraeteTyp { get; set; }
        bool GueltigPlant { get; set; }
        bool EmpfangenPlant { get; set; }
    }
}
