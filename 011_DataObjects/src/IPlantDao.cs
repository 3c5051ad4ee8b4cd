using System.Collections.Generic;
using BusinessObjects;
using System.Data;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf Plantdaten in der Datenbank
    /// </summary>
	public interface IPlantDao
    {
        /// <summary>
        /// Plantdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>Liste von Plantdaten</returns>
        IList<PlantDaten> GetPlants(bool isMultiMergeDataBase = false);

        /// <summary>
        /// Plantdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="nummer">nummer</param>
        /// <param name="hersteller">hersteller</param>
        /// <returns>Plantdaten</returns>
        PlantDaten GetPlant(string nummer, string hersteller);

        IList<PlantDaten> GetPlants(int iFile_Name_Idx);

        void RemovePlantsNotWhere(int iFile_Name_Idx);

        /// <summary>
        /// Plantdaten in die Datenbank einfügen.
        /// </summary>
        /// <param name="plantdaten">Plantdaten Objekt</param>
        void InsertPlant(PlantDaten plantdaten);

        void InsertPlants(IList<PlantDaten> lstPlantDaten_);

        /// <summary>
        /// Plantdaten aktualisieren.Nur Empfangen wird upgedatet.Darum in der upddate Methhode die csv
        /// Funktion nicht verwenden, sondern nur ausdrücklich angeben.Es wird nach plantId upgedatet.
        /// </summary>
        /// <param name="plantDaten">Plantdaten Objekt</param>
        /// <returns>Anzahl der betroffenen Zeilen.</returns>
        int UpdatePlantEmpfangen(PlantDaten plantDaten);

        int UpdatePlantListEmpfangen(IList<PlantDaten> plantDaten);

        DataTable GetPlantDataTable();
        DataSet GetPlantDataSet();

        ///<summary>
        ///Erstellt eine Liste mit PlantDaten aus der uebergebenen DataTable.
        /// </summary>
        IList<PlantDaten> MakePlants(DataTable dt, bool isMultiMergeDataBase = false);
    }
}
