/*
 * Reads and writes rows of the MOB_Daten table through the static Db helper, builds every SQL
 * statement as concatenated text, and turns result rows into MobDaten objects through MakeMobs and
 * MakeMob. Rows belong together by Object_Package_ID, and a package's device number is the Value
 * of its row whose Value_Name is 'UserData72Ident'; several methods select, filter or deduplicate
 * whole packages by that row. Most queries use the table named by ZielTabelle, which starts as
 * "MOB_Daten" and can be changed before calling them, while the clear methods, SelectMobData and
 * the bulk copy use fixed table names. StoreMob inserts one row and writes the generated key back,
 * and StoreMobs and StoreOnlyNewDevices call it once per row.
 */
namespace DataObjects.AdoNet.SqlCe {
	using System; 
	using System.Collections.Generic;
	using System.Data; 
	using System.Data.Common;
	using System.Data.SqlClient;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
	
	using BusinessObjects;
	using DataObjects;
	
	public class SqlCeMobDao : IMobDao {
		// ----------------------------------------------------------------------
		public IList<MobDaten> GetMobDaten() {
			// Default order is by package id only, so rows inside a package come back in whatever
			// order the database returns them.
			return GetMobDaten("Object_Package_ID ASC");
		}
		
		// ----------------------------------------------------------------------
		public IList<MobDaten> GetMobDatenWtzMb() {
			StringBuilder sql = new StringBuilder();
			sql.Append(" Select * FROM " + ZielTabelle + " ");
			// Only rows with Device_Typ = 1. Sorting by package and then object keeps each
			// package's rows next to each other for callers that group them.
			sql.Append(" Where Device_Typ = 1 ");
			sql.Append(" ORDER BY Object_Package_ID,Object_ID ");
			DataTable dt = Db.GetDataTable(sql.ToString());

            return MakeMobs(dt);
		}

        // ----------------------------------------------------------------------
        public IList<MobDaten> GetMobDaten(IList<string> deviceNumers_)
        {
            StringBuilder sql = new StringBuilder();
            // AND binds tighter than OR, so this reads as (ProductName is 'Q log 5.5') OR
            // (UserData72Ident is one of the given numbers). The second group is closed by the
            // "))" appended after the loop.
            sql.Append(" Select Object_Package_ID FROM " + ZielTabelle + " WHERE Value_Name = 'ProductName' AND Value = 'Q log 5.5' OR (  Value_Name = 'UserData72Ident' AND ( ");
            // "1 = 0 OR" starts the OR chain with a false term, so an empty deviceNumers_ still
            // yields valid SQL. With no numbers the text ends "( 1 = 0 OR", the regex strips "
            // OR", and the closing "))" gives "( 1 = 0))".
            sql.Append(" 1 = 0 OR");
            foreach (String dev_ in deviceNumers_)
            {
                sql.Append(" Value = " + Db.Escape(dev_) + " OR");
            }
            // The pattern is anchored with $, so it removes only the final " OR" and leaves the
            // ones inside the chain.
            String sqlString = Regex.Replace(sql.ToString(), " OR$", String.Empty); // letzte or entfernen
            sqlString += "))";
            DataTable dtPackageIds = Db.GetDataTable(sqlString);
            // sqlString is replaced by a row query only when package ids were found. Otherwise it
            // still holds the id query, and that query is what runs below.
            if (dtPackageIds.Rows.Count > 0)
            {
                sql.Clear();
                sql.Append(" SELECT * FROM " + ZielTabelle + " WHERE ");
                foreach (DataRow row in dtPackageIds.Rows)
                {
                    // Each found id adds "Object_Package_ID = n OR". For example, ids 4 and 9 give
                    // "... = 4 OR Object_Package_ID = 9" once the last OR is stripped.
                    sql.Append(" Object_Package_ID = " + row.ItemArray[0] + " OR");
                }
                sqlString = Regex.Replace(sql.ToString(), " OR$", String.Empty); // letzte or entfernen
            }
            DataTable dt = Db.GetDataTable(sqlString);
            return MakeMobs(dt);
        }

		// ----------------------------------------------------------------------
		public IList<MobDaten> GetMobDatenDevices() {
			StringBuilder sql = new StringBuilder();
			sql.Append(" Select * FROM " + ZielTabelle + " ");
			// Same as GetMobDatenWtzMb, but for rows with Device_Typ = 0.
			sql.Append(" Where Device_Typ = 0 ");
			sql.Append(" ORDER BY Object_Package_ID,Object_ID ");
			DataTable dt = Db.GetDataTable(sql.ToString());
			return MakeMobs(dt);
		}

		// ----------------------------------------------------------------------
        public IList<MobDaten> GetMobDaten(string sortExpression) {
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select * FROM " + ZielTabelle + " ");
            // A null or empty sortExpression means no ORDER BY. Any other value is appended
            // verbatim as SQL text.
            if (!String.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }
            DataTable dt = Db.GetDataTable(sql.ToString());
            return MakeMobs(dt);
		}
        /// <summary>
        /// The column list leaves out MOB_Daten_ID, so the database assigns it. Integers are
        /// written as parsed numbers, flags go through Db.CheckBool, and text goes through
        /// Db.Escape.
        /// </summary>
        public void StoreMob(MobDaten mobdaten)
        {
            StringBuilder sqlC = new StringBuilder();
            sqlC.Append(" INSERT INTO " + ZielTabelle + " (AHW_ID,Object_Package_ID,Object_ID,Object_Typ,Device_Typ,Value,");
            sqlC.Append(" Value_Name,Valid,Locale,Measure_Unit,Object_Storage,Listen_Name)");
            // The id values are converted to text and parsed back to int, so text that is not an
            // integer throws FormatException before any SQL is sent.
            sqlC.Append("  VALUES( " + int.Parse(mobdaten.AHW_ID.ToString()) + ", ");
            sqlC.Append("          " + int.Parse(mobdaten.Object_Package_ID.ToString()) + ", ");
            sqlC.Append("          " + Db.Escape(mobdaten.Object_ID) + ", ");
            sqlC.Append("          " + Db.CheckBool(mobdaten.Object_Typ) + ", ");
            sqlC.Append("          " + Db.CheckBool(mobdaten.Device_Typ) + ", ");

            sqlC.Append("          " + Db.Escape(mobdaten.Value) + ", ");
            sqlC.Append("          " + Db.Escape(mobdaten.ValueName) + ", ");
            sqlC.Append("          " + Db.CheckBool(mobdaten.Valid) + ", ");
            sqlC.Append("          " + Db.Escape(mobdaten.Locale) + ", ");
            sqlC.Append("          " + Db.Escape(mobdaten.Measure_Unit) + ", ");

            sqlC.Append("          " + Db.Escape(mobdaten.Object_Storage) + ", ");
            sqlC.Append("          " + Db.Escape(mobdaten.Listen_Name) + ") ");
            int id = Db.Insert(sqlC.ToString(), true);

            // The new key is written back onto the caller's object, so after the call it reflects
            // the stored row.
            mobdaten.MOB_Daten_ID = id;
        }
        /// <summary>
        /// Inserts are done one at a time in list order. If one fails, the rows already stored stay
        /// stored, and a null list throws as soon as it is enumerated.
        /// </summary>
        public void StoreMobs(IList<MobDaten> listMobdaten_)
        {
            foreach (MobDaten mobDaten in listMobdaten_)
            {
                this.StoreMob(mobDaten);
            }
        }

        public string ZielTabelle
        {
            get { return zielTabelle; }
            set { zielTabelle = value; }
        } // end ZielTabelle
        /// <summary>
        /// Default target table, used by every query that reads ZielTabelle.
        /// </summary>
        private string zielTabelle = "MOB_Daten"; // tabelle die ausgelesen wird
        /// <summary>
        /// Same query as GetMobDaten() with its default sort, but the raw DataTable is returned
        /// without converting it to MobDaten objects.
        /// </summary>
        public DataTable GetMobDataTable()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select * FROM " + ZielTabelle + " ");
            sql.Append(" ORDER BY Object_Package_ID ASC");
            DataTable dt = Db.GetDataTable(sql.ToString());

            return dt;
        }
        public DataSet GetMobDataSet()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select * FROM " + ZielTabelle + " ");
            sql.Append(" ORDER BY Object_Package_ID ASC");
            DataSet ds1 = Db.GetDataSet(sql.ToString());
            return ds1;
        }
        /// <summary>
        /// Deletes rows whose AHW_ID has no matching row in AHW, but keeps rows whose AHW_ID is
        /// 999999. The DataSet that comes back is not used.
        /// </summary>
        public void ClearMobDataByAHW()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" DELETE FROM MOB_Daten");
            sql.Append(" WHERE MOB_Daten.AHW_ID NOT IN");
            sql.Append("       (SELECT AHW.AHW_ID FROM AHW) ");
            sql.Append("       AND MOB_Daten.AHW_ID <> 999999 ");
            DataSet ds1 = Db.GetDataSet(sql.ToString());
        }
        /// <summary>
        /// Same delete as ClearMobDataByAHW, but MOB_Daten.AHW_ID is checked against
        /// PLANT.PLANT_ID.
        /// </summary>
        public void ClearMobDataByPlant()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" DELETE FROM MOB_Daten");
            sql.Append(" WHERE MOB_Daten.AHW_ID NOT IN");
            sql.Append("       (SELECT PLANT.PLANT_ID FROM PLANT) ");
            sql.Append("       AND MOB_Daten.AHW_ID <> 999999 ");
            DataSet ds1 = Db.GetDataSet(sql.ToString());
        }
        /// <summary>
        /// Removes every row from MultiMergeFileNameIdx, which makes IsMultiMergeDataBase return
        /// false afterwards.
        /// </summary>
        public void ClearMultiMergeFileNames()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" DELETE FROM MultiMergeFileNameIdx ");
            DataSet ds1 = Db.GetDataSet(sql.ToString());
        }

        /// <summary>
        /// ist die datenbank eine merge datenbank (mit mehreren einheiten)
        /// </summary>
        /// <returns></returns>
        public bool IsMultiMergeDataBase()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select COUNT(*) FROM MultiMergeFileNameIdx ");
            DataTable dt = Db.GetDataTable(sql.ToString());
            // Starts at "0", so an empty result counts as "not a merge database". The loop keeps
            // the last row's text, and any count other than "0" (for example "3") returns true.
            String count = "0";
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    count = row[0].ToString();
                }
            }
            return count != "0";
        }

        /// <summary>
        /// alle mobdaten der wtzmb holen (file map koennen multiple sein (ist in reader) aber nur
        /// die wtmzmb datenSelektieren)
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="SubDbName"></param>
        public void SelectMobData(DbConnection connection, string SubDbName)
        {
            // AHW table holen mit der file map (multiple file map sind would nur von der WTZMB verwendet)
            StringBuilder sql = new StringBuilder();
            // One pass of the loop below runs for each distinct AHW file name.
            sql.Append("select distinct file_name from ahw");
            DataTable tablePackageIds = Db.GetDataTable(sql.ToString());
            DataTable mobData = null;
            // die mobdaten holen mit der filemap
            if (tablePackageIds != null)
            {
                if (tablePackageIds.Rows.Count > 0)
                {
                    foreach (DataRow row in tablePackageIds.Rows)
                    {
                        sql.Clear();
                        // For each file name, this fetches every row of each package whose
                        // UserData72Ident value equals, as an int, a ger_nr11 of that file's AHW
                        // rows. Because both sides are cast, "0012" matches 12. The first result
                        // becomes mobData, and later results are merged into it.
                        sql.Append("select * from mob_daten where object_package_id in (select object_package_id from mob_daten where value_name = 'UserData72Ident' and CAST(value as int) in (select CAST(ger_nr11 as int) from ahw where FILE_NAME = " + Db.Escape(row.ItemArray[0].ToString()) + "))");
                        DataTable fileData = Db.GetDataTable(sql.ToString());
                        if (mobData == null)
                            mobData = fileData;
                        else if (fileData != null)
                            mobData.Merge(fileData);
                    }
                }
            }

            // Fallback wenn die Geräte noch nicht auf das neue Format (AHW_n) umfirmiert wurden, wird auf default AHW gemappt
            sql.Clear();
            // The fixed file name 'AHW-250_1' is always queried, but its rows are used only when
            // the per-file loop collected no rows.
            sql.Append("select * from mob_daten where object_package_id in (select object_package_id from mob_daten where value_name = 'UserData72Ident' and CAST(value as int) in (select CAST(ger_nr11 as int) from ahw where FILE_NAME = 'AHW-250_1'))");
            tablePackageIds = Db.GetDataTable(sql.ToString());
            // tablePackageIds is reused here to hold the row data that gets copied.
            if (mobData != null && mobData.Rows.Count > 0)
                tablePackageIds = mobData;
            if (tablePackageIds != null && tablePackageIds.Rows.Count > 0)
            {
                // new step insert in database
                using (SqlBulkCopy sbc = new SqlBulkCopy(connection.ConnectionString))
                {
                    sbc.DestinationTableName = "MOB_Daten";
                    // Source and destination columns are mapped by identical names, so the
                    // destination needs a column for every source column.
                    foreach (DataColumn column in tablePackageIds.Columns)
                        sbc.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                    // starting insert in database
                    try
                    {
                        sbc.WriteToServer(tablePackageIds);
                    }
                    catch (Exception ex)
                    {
                        // Any copy failure is rethrown as ApplicationException, keeping the
                        // original exception as its inner exception.
                        throw new ApplicationException("Fehler beim Import in die Tabelle MOB_Daten" + ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Groups consecutive items by Object_Package_ID and keys each group by its UserData72Ident
        /// value. Groups without that row are dropped, and a later group with the same number
        /// replaces an earlier one. Only groups whose number is not already stored are inserted,
        /// row by row.
        /// </summary>
        public void StoreOnlyNewDevices(IList<MobDaten> listMobDatens_)
        {
            if (null == listMobDatens_)
                return;
            // 1. attention it works only: device types with all values is in one list are stored
            // 2. key: find all packages with devicetype
            IDictionary<string, IList<MobDaten>> ht = new Dictionary<string, IList<MobDaten>>();
            String lastDevice = String.Empty;
            // Leading items with Object_Package_ID 0 equal this start value, so no cache exists
            // yet and those items are not added to any group.
            int startId = 0;
            IList<MobDaten> mobDatenCache = null;
            foreach (var item in listMobDatens_)
            {
                // A new group starts whenever the package id changes, so the input must list each
                // package's rows together. A package split into two runs becomes two groups.
                if (startId != item.Object_Package_ID)
                {
                    startId = item.Object_Package_ID;
                    // store the list if not empty
                    if ((mobDatenCache != null) && (mobDatenCache.Count > 0) && (lastDevice.Length > 0))
                    {
                        ht[lastDevice] = mobDatenCache;
                        // Cleared so that the next group needs its own ident row before it can be
                        // kept.
                        lastDevice = String.Empty;
                    }
                    // clear list
                    mobDatenCache = new List<MobDaten>();
                }
                if (item.ValueName == "UserData72Ident")
                    lastDevice = item.Value;
                if (null != mobDatenCache)
                    mobDatenCache.Add(item); // add if not empty
            }
            // store last one if not empty
            if ((mobDatenCache != null) && (mobDatenCache.Count > 0) && (lastDevice.Length > 0))
                ht[lastDevice] = mobDatenCache;

            // ht sind die unsortierten pakete machen wir runde ... ohne unnötige Datenbankabfragen
            List<String> deviceIdsInDatabase = new List<string>();
            if (deviceIdsInDatabase.Count == 0)
            {
                StringBuilder sql = new StringBuilder();
                // Loads every device number already stored in ZielTabelle.
                sql.Append(" Select VALUE FROM " + ZielTabelle + " ");
                sql.Append(" Where Value_Name = 'UserData72Ident'");
                DataTable dt = Db.GetDataTable(sql.ToString());
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string id = row["Value"].ToString();
                        deviceIdsInDatabase.Add(id);
                    }
                }
            }

            // do not store packages which are already in database
            foreach (var values in ht)
            {
                // Matching is exact string equality, so a stored "0012" and an incoming "12" count
                // as different devices.
                if (!deviceIdsInDatabase.Where(d => d == values.Key).Any())
                {
                    foreach (var singleValue in values.Value)
                    {
                        // Each row of a new package goes through StoreMob, in the order it had in
                        // the input.
                        this.StoreMob(singleValue);
                        if (singleValue.ValueName == "UserData72Ident")
                            deviceIdsInDatabase.Add(values.Key);
                    }
                }
            }
        }

        // ----------------------------------------------------------------------
        public IList<MobDaten> MakeMobs(DataTable dt)
        {
            // Produces one MobDaten per row, in row order. An empty table gives an empty list.
            IList<MobDaten> liste = new List<MobDaten>();
            foreach (DataRow row in dt.Rows)
            {
                liste.Add(MakeMob(row));
            }
            return liste;
        }
        public DataTable GetMissingDevices(String selectTableName)
        {
            StringBuilder sql = new StringBuilder();
            sql.Clear();
            // selectTableName is inserted as raw SQL. The LEFT JOIN with "t2.ger_nr11 IS NULL"
            // keeps ident rows that have no int-equal ger_nr11 in that table, and the outer query
            // returns all rows of those packages.
            sql.Append("select * from mob_daten where object_package_id in ( SELECT Object_Package_ID FROM mob_daten t1 LEFT JOIN " + selectTableName + " t2 ON CAST(t1.value as int) = CAST(t2.ger_nr11 as int) WHERE t2.ger_nr11 IS NULL and t1.value_name = 'UserData72Ident')");
            DataTable t = Db.GetDataTable(sql.ToString());
            return t;
        }
        /// <summary>
        /// Each column is read by name and parsed from its text form. A missing column throws, and
        /// a DBNull column becomes "", which makes int.Parse and bool.Parse throw. bool.Parse
        /// accepts only "True" or "False", ignoring case.
        /// </summary>
        private MobDaten MakeMob(DataRow row) {
			int MOB_Daten_ID	= int.Parse(row["MOB_Daten_ID"].ToString());
            int AHW_ID = int.Parse(row["AHW_ID"].ToString());
			int Object_Package_ID = int.Parse(row["Object_Package_ID"].ToString());
			string Object_ID = row["Object_ID"].ToString();
			bool Object_Typ = bool.Parse(row["Object_Typ"].ToString());
			bool Device_Typ = bool.Parse(row["Device_Typ"].ToString());
			string Value = row["Value"].ToString();
			string Value_Name = row["Value_Name"].ToString();
			bool Valid = bool.Parse(row["Valid"].ToString());
			string Locale = row["Locale"].ToString();
			string Measure_Unit = row["Measure_Unit"].ToString();
			string Object_Storage = row["Object_Storage"].ToString();
			string Listen_Name = row["Listen_Name"].ToString();
            return new MobDaten(MOB_Daten_ID,AHW_ID,Object_Package_ID,Object_ID,Object_Typ,Device_Typ,Value,Value_Name,
                Valid,Locale,Measure_Unit,Object_Storage,Listen_Name);
		}
	}
}
