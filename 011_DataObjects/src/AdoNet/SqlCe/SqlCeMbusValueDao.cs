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
            sql.Append("  WHERE ID = " + id);

            var row = Db.GetDataRow(sql.ToString());

            if (row is null) return null;

            return MakeMbusValue(row);
        }

        /// <summary>
        /// Fügt mbusValue_ in die Tabelle ein, oder aktualisiert die Namen, wenn die ID schon vorhanden ist.
        /// </summary>
        public void StoreMbusValue(MbusValue mbusValue_)
        {
            var sql = new StringBuilder();
            MbusValue stored = GetMbusValue(mbusValue_.ID);
            if (stored != null)
            {
                sql.Append(" Update MBUS_VALUE_MAPPING ");
                sql.Append(" SET EnglischName = " + Db.Escape(mbusValue_.EnglischName) + ", ");
                sql.Append("     GermanName = " + Db.Escape(mbusValue_.GermanName) + ", ");
                sql.Append("     FrenchName = " + Db.Escape(mbusValue_.FrenchName));
                sql.Append(" WHERE ID = " + mbusValue_.ID);
                Db.Update(sql.ToString());
                mbusValue_.MBUS_VALUE_MAPPING_ID = stored.MBUS_VALUE_MAPPING_ID;
            }
            else
            {
                sql.Append(" INSERT INTO MBUS_VALUE_MAPPING (ID, EnglischName, GermanName, FrenchName) ");
                sql.Append("  VALUES( " + mbusValue_.ID + ", ");
                sql.Append("          " + Db.Escape(mbusValue_.EnglischName) + ", ");
                sql.Append("          " + Db.Escape(mbusValue_.GermanName) + ", ");
                sql.Append("          " + Db.Escape(mbusValue_.FrenchName) + ") ");
                mbusValue_.MBUS_VALUE_MAPPING_ID = Db.Insert(sql.ToString(), true);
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
            return new MbusValue(int.Parse(row["MBUS_VALUE_MAPPING_ID"].ToString()), Convert.ToInt32(row["ID"]),
                row["EnglischName"].ToString(), row["GermanName"].ToString(), row["FrenchName"].ToString());
        }
    }
}
