/*
 * Reads, inserts and updates rows of the PLANT table by building SQL text and passing it to Db
 * methods, then turns the returned rows into PlantDaten objects. Every GetPlants overload and
 * GetPlant end in MakePlants or MakePlant, and the isMultiMergeDataBase flag travels along that
 * path to decide whether a row keeps its stored FILE_NAME or takes the current database file name.
 * InsertPlant copies the value returned by Db.Insert into PLANT_ID. The list methods InsertPlants
 * and UpdatePlantListEmpfangen loop over the single-row methods in list order.
 */
using System;
using System.Collections.Generic;
using BusinessObjects;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;

namespace DataObjects.AdoNet.SqlCe
{
    public class SqlCePlantDao : IPlantDao
    {
        /// <summary>
        /// The default sort is Nummer ascending, and the flag is passed through unchanged.
        /// </summary>
        public IList<PlantDaten> GetPlants(bool isMultiMergeDataBase = false)
        {
            return GetPlants("Nummer ASC", isMultiMergeDataBase);
        }

        /// <summary>
        /// Plantdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>Plantdaten</returns>
        public IList<PlantDaten> GetPlants(string sortExpression, bool isMultiMergeDataBase = false)
        {
            var sql = new StringBuilder();

            sql.Append(" Select * FROM PLANT");
            // A null or empty sortExpression leaves the query unsorted. Any other value is
            // appended verbatim after ORDER BY, so it must be valid ORDER BY text for PLANT.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }

            var dt = Db.GetDataTable(sql.ToString());

            return MakePlants(dt, isMultiMergeDataBase);
        }

        /// <summary>
        /// Filters by FILE_NAME_IDX and maps with isMultiMergeDataBase left false, so a stored
        /// FILE_NAME that is empty or differs from the current database file name is replaced by
        /// that name.
        /// </summary>
        public IList<PlantDaten> GetPlants(int iFile_Name_Idx)
        {
            var sql = new StringBuilder();

            sql.Append(" Select * FROM PLANT");
            sql.Append(" WHERE FILE_NAME_IDX = " + iFile_Name_Idx);

            var dt = Db.GetDataTable(sql.ToString());

            return MakePlants(dt);
        }

        /// <summary>
        /// Deletes every PLANT row whose FILE_NAME_IDX differs from iFileIdx, so only that file's
        /// rows remain. Under SQL three-valued logic, rows with a NULL FILE_NAME_IDX do not match
        /// and stay. The method returns nothing.
        /// </summary>
        public void RemovePlantsNotWhere(int iFileIdx)
        {
            var sql = new StringBuilder();

            sql.Append(" DELETE FROM PLANT");
            sql.Append(" WHERE NOT FILE_NAME_IDX = " + iFileIdx);

            int count = Db.Update(sql.ToString());
        }


        /// <summary>
        /// Matches on both Nummer and Hersteller. Returns null when Db.GetDataRow gives no row,
        /// otherwise maps that row with the flag false.
        /// </summary>
        public PlantDaten GetPlant(string nummer, string hersteller)
        {

            var sql = new StringBuilder();

            sql.Append(" SELECT * ");
            sql.Append("   FROM PLANT");
            sql.Append("  WHERE Nummer = " + Db.Escape(nummer));
            sql.Append("  AND Hersteller = " + Db.Escape(hersteller));

            var row = Db.GetDataRow(sql.ToString());

            if (row is null) return null;

            return MakePlant(row);
        }

        
        public void InsertPlant(PlantDaten plantdaten)
        {
            StringBuilder sql = new StringBuilder();

            // The column list must stay in the same order as the VALUES below. Nummer, Version and
            // GeraeteTyp are turned into strings before Db.Escape, and the two flags go through
            // Db.CheckBool.
            sql.Append(" INSERT INTO PLANT (FILE_NAME_IDX, FILE_NAME, Nummer,Hersteller,GeraeteIdentifikation,FabrikationsNummer, ");
            sql.Append("    Version,GeraeteTyp,Gueltig,Empfangen )");
            sql.Append("  VALUES( " + Db.Escape(plantdaten.FILE_NAME_IDX) + ", ");
            sql.Append("          " + Db.Escape(plantdaten.FILE_NAME) + ", ");
            sql.Append("          " + Db.Escape(plantdaten.Nummer.ToString()) + ", ");
            sql.Append("          " + Db.Escape(plantdaten.Hersteller) + ", ");
            sql.Append("          " + Db.Escape(plantdaten.GeraeteIdentifikation) + ", ");
            sql.Append("          " + Db.Escape(plantdaten.FabrikationsNummer) + ", ");
            sql.Append("          " + Db.Escape(plantdaten.Version.ToString()) + ", ");
            sql.Append("          " + Db.Escape(plantdaten.GeraeteTyp.ToString()) + ", ");
            sql.Append("          " + Db.CheckBool(plantdaten.Gueltig) + ", ");
            sql.Append("          " + Db.CheckBool(plantdaten.Empfangen) + ") ");

            var newId = Db.Insert(sql.ToString(), true);
            // The value from Db.Insert is written back, so after the call the caller's object
            // carries it in PLANT_ID.
            plantdaten.PLANT_ID = newId;
        }

        /// <summary>
        /// Items are inserted one call at a time. An exception from one insert ends the loop, so
        /// later items are not inserted.
        /// </summary>
        public void InsertPlants(IList<PlantDaten> lstPlantDaten_)
        {
            foreach (PlantDaten plantdaten_ in lstPlantDaten_)
            {
                InsertPlant(plantdaten_);
            }
        }

        public int UpdatePlantEmpfangen(PlantDaten plantDaten)
        {
            var sql = new StringBuilder();
            sql.Append(" Update PLANT  ");
            // bool.ToString() yields True or False, and both values are quoted. A received plant
            // with id 7 produces SET Empfangen = 'True' WHERE PLANT_ID = '7'.
            sql.Append(" SET Empfangen = '" + plantDaten.Empfangen.ToString() + "'");
            sql.Append(" WHERE PLANT_ID =  '" + plantDaten.PLANT_ID + "'");
            // Any exception is turned into 0, the same value returned when no row matched.
            try
            {
                return Db.Update(sql.ToString());
            }
            catch
            {
                return 0;
            }

        }

        /// <summary>
        /// Returns 1 only if every item's update returns a nonzero count, and an empty list also
        /// returns 1. It stops at the first item that returns 0, and updates already made stay in
        /// place.
        /// </summary>
        public int UpdatePlantListEmpfangen(IList<PlantDaten> plantDaten)
        {
            foreach (PlantDaten plantdaten_ in plantDaten)
            {
                try
                {
                    if (UpdatePlantEmpfangen(plantdaten_) == 0)
                    {
                        return 0;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Returns the whole table, unmapped and ordered by PLANT_ID. GetPlantDataSet does the same
        /// through Db.GetDataSet.
        /// </summary>
        public DataTable GetPlantDataTable()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM PLANT");
            sql.Append(" ORDER BY PLANT_ID ASC");

            DataTable dt = Db.GetDataTable(sql.ToString());

            return dt;
        }

        public DataSet GetPlantDataSet()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM PLANT");
            sql.Append(" ORDER BY PLANT_ID ASC");

            DataSet ds = Db.GetDataSet(sql.ToString());

            return ds;
        }




        /// <summary>
        /// Erstellt eine Liste mit PlantDaten aus der uebergebenen DataTable.
        /// </summary>
        public IList<PlantDaten> MakePlants(DataTable dt, bool isMultiMergeDataBase = false)
        {
            // Produces one PlantDaten per row, in table order. An empty table gives an empty list.
            return (from DataRow row in dt.Rows select MakePlant(row, isMultiMergeDataBase)).ToList();
        }


        /// <summary>
        /// Erstellt ein PlantDaten Objekt aus der uebergebenen DataRow.
        /// </summary>
        PlantDaten MakePlant(DataRow row, bool isMultiMergeDataBase = false)
        {

            // PLANT_ID is parsed from its string form, so a null or non-numeric value throws.
            var iPlantId = int.Parse(row["PLANT_ID"].ToString());

            // Erst kommt FILE_NAME_ID, dann FILE_NAME und zum Schluß in der Spalte Nummer die reine Gerätenummer ohne weiteres
            var iFile_Name_Idx = 0;
            // FILE_NAME_IDX and FILE_NAME are optional columns; when one is absent, 0 or an empty
            // string is used. Field<int> needs a non-null integer in that column.
            if (row.Table.Columns.Contains("FILE_NAME_IDX"))
            {
                iFile_Name_Idx = row.Field<int>("FILE_NAME_IDX");
            }

            var sFile_Name = string.Empty;
            if (row.Table.Columns.Contains("FILE_NAME"))
            {
                sFile_Name = row["FILE_NAME"].ToString();
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            var sFileNameActual = Path.GetFileNameWithoutExtension(Path.GetFileName(Db.PathName));
            // Without the flag, a stored name that is empty or differs from the current name is
            // replaced by it. With the flag, the stored value is kept even when it is empty.
            // Example: stored old with current site gives site when the flag is false and old when
            // it is true.
            if (sFile_Name != sFileNameActual || sFile_Name == string.Empty)
            {
                // Eigentlich darf sFile_Name nicht leer sein, aber alte DBs waren leer und so werden sie
                // sofort korrekt
                if (!isMultiMergeDataBase)
                {
                    sFile_Name = sFileNameActual;
                }
            }

            // A DBNull in any numeric column throws. GeraeteIdentifikation and FabrikationsNummer
            // are converted from their string form, so text that is not a number throws a
            // FormatException.
            var iNummer = Convert.ToInt32(row["Nummer"]);
            var sHersteller = row["Hersteller"].ToString();
            var iGeraeteIdentifikation = Convert.ToInt32(row["GeraeteIdentifikation"].ToString());
            var iFabrikationsNummer = Convert.ToInt32(row["FabrikationsNummer"].ToString());
            var iVersion = Convert.ToInt32(row["Version"]);
            var iGeraeteTyp = Convert.ToInt32(row["GeraeteTyp"]);
            // bool.Parse accepts only True or False, ignoring case and surrounding whitespace; any
            // other text throws.
            var bGueltig = bool.Parse(row["Gueltig"].ToString());
            var bEmpfangen = bool.Parse(row["Empfangen"].ToString());

            return new PlantDaten(iPlantId, iFile_Name_Idx, sFile_Name, iNummer, sHersteller, iGeraeteIdentifikation, iFabrikationsNummer, iVersion, iGeraeteTyp, bGueltig, bEmpfangen);
        }
    }
}
