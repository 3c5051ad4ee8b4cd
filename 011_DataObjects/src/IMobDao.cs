using System.Collections.Generic;
using BusinessObjects;
using System.Data;
using System.Data.Common;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf Mobdaten in der Datenbhank
	/// </summary>
	public interface IMobDao
	{

        /// <summary>
		/// Mobdaten aus der aktuellen Datenbank laden.
		/// </summary>
		/// <returns>Mobdaten</returns>
		IList<MobDaten> GetMobDaten();

        /// <summary>
		/// Mobdaten aus der aktuellen Datenbank laden.
		/// </summary>
		/// <returns>Mobdaten</returns>
        IList<MobDaten> GetMobDaten(IList<string> deviceNumers_);


        void StoreMob(MobDaten mobdaten);

        void StoreMobs(IList<MobDaten> listMobdaten_);

        string ZielTabelle { get; set; }

        DataTable GetMobDataTable();
        DataSet GetMobDataSet();

        void ClearMobDataByAHW();
        void ClearMobDataByPlant();

         void ClearMultiMergeFileNames();

        bool IsMultiMergeDataBase();

		IList<MobDaten> MakeMobs(DataTable dt_);

        void StoreOnlyNewDevices(IList<MobDaten> listMobDatens_);

        void SelectMobData(DbConnection connection_, string subDbName_);

        DataTable GetMissingDevices(string selectTableName_);
    }
}
