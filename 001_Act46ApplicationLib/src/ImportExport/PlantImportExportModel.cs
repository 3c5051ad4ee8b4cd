/*
 * Saves the plant fields of an AhwPlantMobDataModel through the ISave interface: Save copies them
 * into a new PlantModel and, when its PLANT_ID is 0, passes it to Model.AddPlantData.
 */
namespace Act46ApplicationLib.ImportExport
{
    using Act46FormsModel.BusinessObjects;
    using CommonTools;

    public class PlantImportExportModel : ISave
    {
        private Act46FormsModel.Model _model;
        private AhwPlantMobDataModel _view;

        public PlantImportExportModel(Act46FormsModel.Model model_, AhwPlantMobDataModel view_)
        {
            _model = model_;
            _view = view_;
        }

        int ISave.Save()
        {
            var u = new PlantModel(_view.PLANT_ID, _view.PLANT_FILE_NAME_IDX, _view.PLANT_FILE_NAME, _view.Nummer, _view.Hersteller,
                                                        _view.GeraeteIdentifikation, _view.FabrikationsNummer, _view.SoftwareVersion, _view.GeraeteTyp,
                                                        _view.GueltigPlant, _view.EmpfangenPlant);

            if (u.PLANT_ID == 0)
            {
                _model.AddPlantData(u);
                // Returns 2 when a plant was added, and 0 when nothing was saved.
                return 2;
            }

            return 0;
        }
    }
}
