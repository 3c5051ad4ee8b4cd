/*
 * Namespaces that files of this folder import without using anything from them.
 */
namespace ControllerLayer { }
namespace S05_Datenimport.ImportLogic { }
namespace BusinessObjects.DataModels { }
namespace BusinessObjects.DataManager.Act46ModelRaw { }
namespace ACT46Model.Definitions { }
namespace Act46FormsModel.BusinessObjects.MeterType { }
