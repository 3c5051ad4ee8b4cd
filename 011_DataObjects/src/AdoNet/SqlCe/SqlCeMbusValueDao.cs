/*
 * Reads and stores the MBUS_VALUE_MAPPING table, which gives each M-Bus value id English, German
 * and French names. Rows are mapped to MbusValue by MakeMbusValue. StoreMbusValue first looks the
 * id up with GetMbusValue, then either updates the three names or inserts a new row through
 * Db.InsertMbusValueMapping.
 */
using System;
using System.Collections.Generic;
using BusinessObjects;
using System.Data;
using System.Linq;
using System.Text;

namespace DataObjects.AdoNet.SqlCe
{
    public class SqlCeMbusValueDao : IMbusValueDao
    {
        public IList<MbusValue> GetMbusValues()
        {
            // The default order is by MBUS_VALUE_MAPPING_ID, not by the M-Bus id in ID.
            return GetMbusValues("MBUS_VALUE_MAPPING_ID ASC");
        }

        public IList<MbusValue> GetMbusValues(string sortExpression)
        {
            var sql = new StringBuilder();

            sql.Append(" Select * FROM MBUS_VALUE_MAPPING");
            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }

            var dt = Db.GetDataTable(sql.ToString());

            return (from DataRow row in dt.Rows select MakeMbusValue(row)).ToList();
        }

        public MbusValue GetMbusValue(int id)
        {
            var sql = new StringBuilder();

            sql.Append(" SELECT * ");
            sql.Append("   FROM MBUS_VALUE_MAPPING");
            // Looks up by the M-Bus id in ID, not by MBUS_VALUE_MAPPING_ID.
            sql.Append("  WHERE ID = @ID");

            var row = Db.GetDataRow(sql.ToString(), id);

            if (row is null) return null;

            return MakeMbusValue(row);
        }

        /// <summary>
        /// Fügt mbusValue_ in die Tabelle ein, oder aktualisiert die Namen, wenn die ID schon vorhanden ist.
        /// </summary>
        public void StoreMbusValue(MbusValue mbusValue_)
        {
            // Example: storing ID 65656 when a row with ID 65656 exists renames that row;
            // otherwise a new row is added. The object's MBUS_VALUE_MAPPING_ID is written in
            // neither case.
            if (GetMbusValue(mbusValue_.ID) != null)
            {
                var sql = new StringBuilder();
                sql.Append(" Update MBUS_VALUE_MAPPING ");
                sql.Append(" SET EnglischName = @EnglischName, GermanName = @GermanName, FrenchName = @FrenchName");
                sql.Append(" WHERE ID = @ID");
                Db.Update(sql.ToString(), mbusValue_.EnglischName, mbusValue_.GermanName, mbusValue_.FrenchName, mbusValue_.ID);
            }
            else
            {
                Db.InsertMbusValueMapping(mbusValue_.ID, mbusValue_.EnglischName, mbusValue_.GermanName, mbusValue_.FrenchName);
            }
        }

        public void StoreMbusValues(IList<MbusValue> listmbusValue_)
        {
            foreach (MbusValue mbusValue_ in listmbusValue_)
            {
                StoreMbusValue(mbusValue_);
            }
        }

        MbusValue MakeMbusValue(DataRow row)
        {
            // MBUS_VALUE_MAPPING_ID is parsed from text and ID converted directly; a NULL or
            // non-numeric value in either column throws.
            return new MbusValue(int.Parse(row["MBUS_VALUE_MAPPING_ID"].ToString()), Convert.ToInt32(row["ID"]),
                row["EnglischName"].ToString(), row["GermanName"].ToString(), row["FrenchName"].ToString());
        }
    }
}
