/*
 * Declares what a view must offer, beyond IView, to receive MobModel records and two
 * DevicePackageModelList values, and to expose one record's fields as separate properties. The
 * three collection members can only be assigned, MOB_Daten_ID can only be read, and the remaining
 * members can be both read and written.
 */
using System.Collections.Generic;
using Act46FormsModel.BusinessObjects;

namespace Act46FormsView
{
    public interface IMobsView : IView
    {
        IList<MobModel> MobDaten { set; }
        DevicePackageModelList DevicePackageModelList { set; }
        DevicePackageModelList DevicePackageMobDatenWtzMb { set; }
        string Geraetenummer { get; set; }
        int MOB_Daten_ID { get; }
        int AHW_ID_Mob { get; set; }
        int Object_Package_ID { get; set; }
        string Object_ID { get; set; }
        bool Object_Typ { get; set; }
        bool Device_Typ { get; set; }
        string Value { get; set; }
        string ValueName { get; set; }
        bool Valid { get; set; }
        string Locale { get; set; }
        string Measure_Unit { get; set; }
        string Object_Storage { get; set; }
        string Listen_Name { get; set; }
        string UserDbPath { get; set; }
        string UserDbName { get; set; }
    }
}
