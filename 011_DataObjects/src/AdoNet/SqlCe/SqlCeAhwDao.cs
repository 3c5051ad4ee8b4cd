/*
 * Reads and writes rows of the AHW table through the static Db helper and turns them into AhwDaten
 * objects. The list readers build a SELECT, get a DataTable from Db and pass it to MakeAhws, which
 * maps each row with MakeAhw. In MakeAhw, dates go through Db.CheckDate, and ReadDate turns the
 * 1900-01-01 placeholder back into DateTime.MinValue. Writers insert whole records and take back
 * the new id, or change only the Empfangen flag by device number. Values are handed to Db in the
 * order their @-names appear in the SQL.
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
    public class SqlCeAhwDao : IAhwDao
    {
        public IList<AhwDaten> GetAhwDaten(bool isMultiMergeDataBase = false)
        {
            return GetAhwDaten("AHW_ID ASC", isMultiMergeDataBase);
        }

        /// <summary>
        /// Ahwdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nach dem sortiert wird</param>
        /// <returns>Ahwdaten</returns>
        public IList<AhwDaten> GetAhwDaten(string sortExpression, bool isMultiMergeDataBase = false)
        {
            var sql = new StringBuilder();

            sql.Append(" Select * FROM AHW");
            // A null or empty sortExpression leaves the result unsorted; any other text is
            // appended as it stands after ORDER BY, so it must be column syntax such as "NAME
            // DESC".
            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }

            var dt = Db.GetDataTable(sql.ToString());

            return MakeAhws(dt, isMultiMergeDataBase);
        }

        public IList<AhwDaten> GetAhwDaten(int iFile_Name_Idx)
        {
            var sql = new StringBuilder();

            sql.Append(" Select * FROM AHW");
            sql.Append(" WHERE FILE_NAME_IDX = @FILE_NAME_IDX");

            var dt = Db.GetDataTable(sql.ToString(), iFile_Name_Idx);

            // Only the two GetAhwDaten overloads that take isMultiMergeDataBase pass it on. This
            // reader and the Empfangen readers use false, so MakeAhw puts the current database's
            // name into every row's file name.
            return MakeAhws(dt);
        }

        public IList<AhwDaten> GetAhwDatenEmpfangen(string sortExpression, bool empfangen)
        {
            var sql = new StringBuilder();

            sql.Append(" Select * FROM AHW");
            sql.Append(" WHERE Empfangen = @Empfangen");
            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }

            var dt = Db.GetDataTable(sql.ToString(), empfangen);

            return MakeAhws(dt);
        }

        public IList<AhwDaten> GetAhwDatenEmpfangen()
        {
            // Returns only rows already marked as received, in AHW_ID order.
            return GetAhwDatenEmpfangen("AHW_ID ASC", true);
        }

        public void RemoveAHWsNotWhere(int iFile_Name_Idx)
        {
            var sql = new StringBuilder();

            sql.Append(" DELETE FROM AHW");
            // Deletes every row of any other file; rows whose FILE_NAME_IDX is NULL stay, since a
            // comparison with NULL is unknown and NOT of unknown is not true.
            sql.Append(" WHERE NOT FILE_NAME_IDX = @FILE_NAME_IDX");

            Db.Update(sql.ToString(), iFile_Name_Idx);
        }

        public void InsertAhw(AhwDaten ahwdaten)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" INSERT INTO AHW (FILE_NAME_IDX, FILE_NAME, LISTEN_NAME, NUNR, TITEL, NAME, STRASSE, ORT, TELEFON, LAGE, RAUM, ");
            sql.Append("    GERAETNR, LFDNR, GERAETEART, ABL_VJ, SCHAETZKZ, FAKTOR, VNAM, ABL_TAG, ABL_BEG, ABL_END, ANK_DAT, GA_1, ");
            sql.Append("    N_MEMO, G_MEMO, ABL_ART, GER_NR11, G_TYP, ABR_ID, ABL_WERT, VBR_WERT, AUSBAU_DAT, AUSBAU_STA, ");
            sql.Append("    EINBAU_DAT, EINBAU_STA, Gueltig, Empfangen )");
            sql.Append("  VALUES( @FILE_NAME_IDX, @FILE_NAME, @LISTEN_NAME, @NUNR, @TITEL, @NAME, @STRASSE, @ORT, @TELEFON, @LAGE, @RAUM, ");
            sql.Append("    @GERAETNR, @LFDNR, @GERAETEART, @ABL_VJ, @SCHAETZKZ, @FAKTOR, @VNAM, @ABL_TAG, @ABL_BEG, @ABL_END, @ANK_DAT, @GA_1, ");
            sql.Append("    @N_MEMO, @G_MEMO, @ABL_ART, @GER_NR11, @G_TYP, @ABR_ID, @ABL_WERT, @VBR_WERT, @AUSBAU_DAT, @AUSBAU_STA, ");
            sql.Append("    @EINBAU_DAT, @EINBAU_STA, @Gueltig, @Empfangen) ");

            // AHW_ID is not in the column list; the value Db.Insert returns is written into
            // ahwdaten.AHW_ID, so the caller's object carries its new key.
            var newId = Db.Insert(sql.ToString(), true, ahwdaten.FILE_NAME_IDX, ahwdaten.FILE_NAME, ahwdaten.Listen_Name, ahwdaten.NUNR,
                ahwdaten.TITEL, ahwdaten.NAME, ahwdaten.STRASSE, ahwdaten.ORT, ahwdaten.TELEFON, ahwdaten.LAGE, ahwdaten.RAUM,
                ahwdaten.GERAETNR, ahwdaten.LFDNR, ahwdaten.GERAETART, ahwdaten.ABL_VJ, ahwdaten.SCHAETZKZ, ahwdaten.FAKTOR, ahwdaten.VNAM,
                ahwdaten.ABL_TAG, ahwdaten.ABL_BEG, ahwdaten.ABL_END, ahwdaten.ANK_DAT, ahwdaten.GA_1, ahwdaten.N_MEMO, ahwdaten.G_MEMO,
                ahwdaten.ABL_ART, ahwdaten.GER_NR11, ahwdaten.G_TYP, ahwdaten.ABR_ID, ahwdaten.ABL_WERT, ahwdaten.VBR_WERT,
                ahwdaten.AUSBAU_DAT, ahwdaten.AUSBAU_STA, ahwdaten.EINBAU_DAT, ahwdaten.EINBAU_STA, ahwdaten.Gueltig, ahwdaten.Empfangen);
            ahwdaten.AHW_ID = newId;
        }

        public void InsertAhws(IList<AhwDaten> lstAhwdaten_)
        {
            // Rows are inserted one by one, each getting its own AHW_ID; an exception from one
            // insert ends the loop at that record.
            foreach (AhwDaten ahwdaten_ in lstAhwdaten_)
            {
                InsertAhw(ahwdaten_);
            }
        }

        /// <summary>
        /// Nur Empfangen wird upgedatet, nach Gerätenummer.
        /// </summary>
        public int UpdateAhwEmpfangen(AhwDaten ahwDaten)
        {
            var sql = new StringBuilder();
            sql.Append(" Update AHW  ");
            sql.Append(" SET Empfangen = @Empfangen");
            // Every row with this GER_NR11 gets the flag, so a device number shared by several
            // rows updates all of them.
            sql.Append(" WHERE GER_NR11 = @GER_NR11");
            try
            {
                // The result is Db.Update's return value, or 0 when it throws.
                return Db.Update(sql.ToString(), ahwDaten.Empfangen, ahwDaten.GER_NR11);
            }
            catch
            {
                return 0;
            }
        }

        public int UpdateAhwListEmpfangen(IList<AhwDaten> ahwdaten)
        {
            // Returns 1 once every element has gone through UpdateAhwEmpfangen, whatever count
            // each update gave.
            foreach (AhwDaten ahwdaten_ in ahwdaten)
            {
                try
                {
                    UpdateAhwEmpfangen(ahwdaten_);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Prüft über Gerätenummer und Titel (Auftrag), ob der Datensatz vorhanden ist.
        /// </summary>
        public bool CheckDatensatzExists(string geraetenr, string titel)
        {
            var sql = new StringBuilder();

            sql.Append(" SELECT * ");
            sql.Append("   FROM AHW");
            sql.Append("  WHERE GER_NR11 = @GER_NR11");
            sql.Append("  AND TITEL = @TITEL");

            // Only a null row from Db.GetDataRow counts as absent.
            return Db.GetDataRow(sql.ToString(), geraetenr, titel) != null;
        }

        /// <summary>
        /// Unlike the list readers, this and GetAhwDataSet return the raw rows by AHW_ID, without
        /// MakeAhw's file name and date handling.
        /// </summary>
        public DataTable GetAhwDataTable()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM AHW");
            sql.Append(" ORDER BY AHW_ID ASC");

            return Db.GetDataTable(sql.ToString());
        }

        public DataSet GetAhwDataSet()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM AHW");
            sql.Append(" ORDER BY AHW_ID ASC");

            return Db.GetDataSet(sql.ToString());
        }

        /// <summary>
        /// Erstellt eine Liste mit Ahwdaten aus der uebergebenen DataTable.
        /// </summary>
        public IList<AhwDaten> MakeAhws(DataTable dt, bool isMultiMergeDataBase = false)
        {
            // Keeps the row order of dt; an empty table gives an empty list.
            return (from DataRow row in dt.Rows select MakeAhw(row, isMultiMergeDataBase)).ToList();
        }

        /// <summary>
        /// Fuer ANK_DAT, AUSBAU_DAT und EINBAU_DAT: ein leeres Datum der Liste wird als '' gespeichert und kommt als 1900-01-01
        /// zurueck; es wird wieder DateTime.MinValue. ABL_TAG (NOT NULL) wird wie gespeichert gelesen, FilesMerge liest es.
        /// </summary>
        static DateTime ReadDate(object value)
        {
            DateTime date = Db.CheckDate(value);
            // Any date other than 1900-01-01 is returned unchanged.
            return date == new DateTime(1900, 1, 1) ? DateTime.MinValue : date;
        }

        /// <summary>
        /// Erstellt ein AhwDaten Objekt aus der uebergebenen DataRow.
        /// </summary>
        AhwDaten MakeAhw(DataRow row, bool isMultiMergeDataBase = false)
        {
            // AHW_ID must exist and be numeric, or parsing throws.
            var iAhwId = int.Parse(row["AHW_ID"].ToString());

            var iFile_Name_Idx = 0;
            // Tables without this column give index 0 instead of failing.
            if (row.Table.Columns.Contains("FILE_NAME_IDX"))
            {
                iFile_Name_Idx = Convert.ToInt32(row["FILE_NAME_IDX"]);
            }

            var sFile_Name = string.Empty;
            if (row.Table.Columns.Contains("FILE_NAME"))
            {
                sFile_Name = row["FILE_NAME"].ToString();
            }
            // wie bei PLANT: alte DBs ohne FILE_NAME bekommen den Namen der aktuellen DB
            var sFileNameActual = Path.GetFileNameWithoutExtension(Path.GetFileName(Db.PathName));
            // Example: with Db.PathName ending in "Site.sdf", the current name is "Site". Outside
            // a multi-merge database every row gets "Site", whatever it stored. With
            // isMultiMergeDataBase the stored name is kept, even when empty.
            if (sFile_Name != sFileNameActual || sFile_Name == string.Empty)
            {
                if (!isMultiMergeDataBase)
                {
                    sFile_Name = sFileNameActual;
                }
            }

            return new AhwDaten(iAhwId, iFile_Name_Idx, sFile_Name, row["LISTEN_NAME"].ToString(), row["NUNR"].ToString(),
                row["TITEL"].ToString(), row["NAME"].ToString(), row["STRASSE"].ToString(), row["ORT"].ToString(), row["TELEFON"].ToString(),
                row["LAGE"].ToString(), row["RAUM"].ToString(), row["GERAETNR"].ToString(), Convert.ToDouble(row["LFDNR"]), row["GERAETEART"].ToString(),
                Convert.ToDouble(row["ABL_VJ"]), row["SCHAETZKZ"].ToString(), Convert.ToDouble(row["FAKTOR"]), row["VNAM"].ToString(), Db.CheckDate(row["ABL_TAG"]),
                row["ABL_BEG"].ToString(), row["ABL_END"].ToString(), ReadDate(row["ANK_DAT"]), row["GA_1"].ToString(), row["N_MEMO"].ToString(),
                row["G_MEMO"].ToString(), row["ABL_ART"].ToString(), row["GER_NR11"].ToString(), Convert.ToDouble(row["G_TYP"]), Convert.ToDouble(row["ABR_ID"]),
                Convert.ToDouble(row["ABL_WERT"]), Convert.ToDouble(row["VBR_WERT"]), ReadDate(row["AUSBAU_DAT"]), Convert.ToDouble(row["AUSBAU_STA"]),
                ReadDate(row["EINBAU_DAT"]), Convert.ToDouble(row["EINBAU_STA"]), bool.Parse(row["Gueltig"].ToString()), bool.Parse(row["Empfangen"].ToString()));
        }
    }
}
