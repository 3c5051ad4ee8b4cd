/*
 * Writes and reads RAWDATA rows. GetRawDatens builds a SELECT with an optional ORDER BY and maps
 * each row through MakeRawDatas and MakeRawData. InsertRawData writes one row and stores the value
 * returned by Db.Insert in Rawdatenid. GetRawDataTable and GetRawDataSet return the rows unmapped,
 * ordered by RAWDATA_ID.
 */
using System.Collections.Generic;
using BusinessObjects;
using System.Data;
using System.Linq;
using System.Text;

namespace DataObjects.AdoNet.SqlCe
{
    public class SqlCeRawDao : IRawDataDao
    {
        public IList<RawDaten> GetRawDatens()
        {
            // No sort direction is given, so SQL's default ascending order by RAWDATA_ID applies.
            return GetRawDatens("RAWDATA_ID");
        }

        /// <summary>
        /// Rawdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>RawDaten</returns>
        public IList<RawDaten> GetRawDatens(string sortExpression)
        {
            var sql = new StringBuilder();

            sql.Append(" Select * FROM RAWDATA");
            // Empty or null means no ORDER BY; any other text is appended verbatim.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }
            var dt = Db.GetDataTable(sql.ToString());

            return MakeRawDatas(dt);
        }

        public void InsertRawData(RawDaten rawDaten)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" INSERT INTO RAWDATA (Object_Package_ID,TimeStamp,Data)");
            // Objectpackageid is printed and parsed back to int, so its text must be an integer;
            // the number goes into the SQL unquoted. TimeStamp goes through Db.CheckDate and Daten
            // through Db.Escape.
            sql.Append("  VALUES( " + int.Parse(rawDaten.Objectpackageid.ToString()) + ", ");
            sql.Append("          " + Db.CheckDate(rawDaten.TimeStamp) + ", ");
            sql.Append("          " + Db.Escape(rawDaten.Daten) + ") ");

            var newId = Db.Insert(sql.ToString(), true);
            // The value returned by Db.Insert becomes the object's Rawdatenid.
            rawDaten.Rawdatenid = newId;

        }

        public DataTable GetRawDataTable()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM RAWDATA");
            sql.Append(" ORDER BY RAWDATA_ID ASC");

            DataTable dt = Db.GetDataTable(sql.ToString());

            return dt;
        }

        public DataSet GetRawDataSet()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM RAWDATA");
            sql.Append(" ORDER BY RAWDATA_ID ASC");

            DataSet ds = Db.GetDataSet(sql.ToString());

            return ds;
        }



        /// <summary>
        /// Erstellt eine Liste mit RawDatas aus der uebergebenen DataTable.
        /// </summary>
        private IList<RawDaten> MakeRawDatas(DataTable dt)
        {
            // Produces one RawDaten per row, in table order; an empty table gives an empty list.
            return (from DataRow row in dt.Rows select MakeRawData(row)).ToList();
        }


        /// <summary>
        /// Erstellt ein RawData Objekt aus der uebergebenen DataRow.
        /// </summary>
        RawDaten MakeRawData(DataRow row)
        {
            // Both ids are parsed from their string form, so a null or non-numeric value throws.
            var iRawdatenId = int.Parse(row["RAWDATA_ID"].ToString());
            var iObjectPackageId = int.Parse(row["Object_Package_ID"].ToString());
            var dtTimeStamp = Db.CheckDate(row["TimeStamp"]);
            var sData = row["Data"].ToString();

            return new RawDaten(iRawdatenId, iObjectPackageId, dtTimeStamp, sData);
        }
    }
}
