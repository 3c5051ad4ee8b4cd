/*
 * Reads and writes the MultiMergeFileNameIdx table, where each row links a numeric FILE_NAME_IDX
 * to a FILE_NAME under the key MultiMergeId. The column and table names are kept in readonly
 * fields. Single lookups go through the generic Data<T>, and the full list goes through
 * GetAllData; both wrap failures in ApplicationException and convert rows with GetDataFromTable.
 * InsertData writes the generated key into TableId, and UpdateData finds its row by that TableId,
 * so a new object has to be inserted before it can be updated.
 */
namespace DataObjects.AdoNet.SqlCe
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;

    using BusinessObjects;

    public class SqlCeMultiMergeFileNameDao : IMultiMergeFileNameDao
    {
        readonly String _tableColumId = "MultiMergeId";
        readonly String _tableColumFileName = "FILE_NAME";
        readonly String _tableColumFileNameIdx = "FILE_NAME_IDX";
        readonly String _tableName = "MultiMergeFileNameIdx";

        public IList<MultiMergeFileNameData> GetDatas()
        {
            // The list is sorted by key, that is, in insertion order of the generated ids.
            return GetAllData(_tableColumId + " ASC");
        }
        public MultiMergeFileNameData GetData(Int32 idxI_)
        {
            return Data(idxI_, _tableColumFileNameIdx);
        }
        public MultiMergeFileNameData GetData(String fileNameS_)
        {
            return Data(fileNameS_, _tableColumFileName);
        }
        public void InsertData(MultiMergeFileNameData multiMergeFileNameData_)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" INSERT INTO " + _tableName + " (" + _tableColumFileNameIdx + ", " + _tableColumFileName + ")");
            // The index is passed to Db.Escape multiplied by 1.0, while UpdateData appends the
            // index as plain text.
            sql.Append("  VALUES( " + Db.Escape(multiMergeFileNameData_.FileNameIdx*1.0) + ", ");
            sql.Append("          " + Db.Escape(multiMergeFileNameData_.FileName) + ") ");
            try
            {
                int id = Db.Insert(sql.ToString(), true);
                multiMergeFileNameData_.TableId = id;
            }
            catch (ApplicationException e)
            {
                // Only ApplicationException is rewrapped here, and the new exception keeps the
                // message but not the original exception. Other exception types pass through
                // unchanged.
                throw new ApplicationException("Fehler beim Import in die Tabelle" + _tableName + e.Message);
            }
        }
        public void InsertDatas(IList<MultiMergeFileNameData> multiMergeFileNameDatas_)
        {
            // A null list is ignored. Items are inserted one at a time, so a failure leaves the
            // earlier ones stored.
            if (null != multiMergeFileNameDatas_)
            {
                foreach (MultiMergeFileNameData multiMergeFileNameData in multiMergeFileNameDatas_)
                {
                    this.InsertData(multiMergeFileNameData);
                }
            }
        }
        public void UpdateData(MultiMergeFileNameData multiMergeFileNameData_)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" Update " + _tableName);
            sql.Append(" SET " + _tableColumFileName + " = " + Db.Escape(multiMergeFileNameData_.FileName) + " , ");
            sql.Append(_tableColumFileNameIdx + " = " + multiMergeFileNameData_.FileNameIdx);
            // A TableId that is not in the table matches no row, so the statement changes nothing.
            sql.Append(" WHERE " + _tableColumId + " = " + multiMergeFileNameData_.TableId + "");
            try
            {
                Db.Update(sql.ToString());
            }
            catch (ApplicationException e)
            {
                throw new ApplicationException("Fehler beim Update in die Tabelle" + _tableName + e.Message);
            }
        }
        public void UpdateDatas(IList<MultiMergeFileNameData> multiMergeFileNameDatas_)
        {
            if (multiMergeFileNameDatas_ != null)
            {
                foreach (MultiMergeFileNameData multiMergeFileNameData in multiMergeFileNameDatas_)
                {
                    UpdateData(multiMergeFileNameData);
                }
            }
        }


          

        /// <summary>
        /// String arguments are escaped, and any other type is written through ToString. For
        /// example, GetData(3) runs "WHERE FILE_NAME_IDX = 3". When no row matches, the result is
        /// null.
        /// </summary>
        private MultiMergeFileNameData Data<T>(T paramT_, string tableColumS_)
        {
            StringBuilder sql = new StringBuilder();
            String value = (typeof(T) == typeof(String)) ? Db.Escape(Convert.ToString(paramT_)) : (paramT_.ToString());

            sql.Append(" Select * FROM " + _tableName + " WHERE " + tableColumS_ + " = " + value);
            try
            {
                DataTable dt = Db.GetDataTable(sql.ToString());
                // If several rows match, only the first one is returned.
                return ((null != dt) && (dt.Rows != null) && (dt.Rows.Count > 0)) ? this.GetDataFromTable(dt.Rows[0]) : null;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Fehler beim Lesen aus der Tabelle" + _tableName + e.Message, e);
            }
        }
        private IList<MultiMergeFileNameData> GetAllData(String sortExpressionS_)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select * FROM " + _tableName);
            if (!String.IsNullOrEmpty(sortExpressionS_))
            {
                sql.Append(" ORDER BY " + sortExpressionS_);
            }
            try
            {
                DataTable dt = Db.GetDataTable(sql.ToString());
                return this.GetDataFromTable(dt);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Fehler beim Lesen aus der Tabelle" + _tableName + e.Message, e);
            }
        }

        private IList<MultiMergeFileNameData> GetDataFromTable(DataTable dt_)
        {
            // Converts every row, keeping the table's order. An empty table gives an empty list.
            return (from dtRow in dt_.Rows.Cast<DataRow>() select GetDataFromTable(dtRow)).ToList<MultiMergeFileNameData>();
        }

        private MultiMergeFileNameData GetDataFromTable(DataRow row_) {
			int TableId			= int.Parse(row_[_tableColumId].ToString());
			// The index is read as a typed int through Field<int>, while the key column is parsed
			// from its text.
			int FileNameIdx		= DataRowExtensionsForNet20.Field<int>(row_, _tableColumFileNameIdx);
			string FileName			= row_[_tableColumFileName].ToString();
			return new MultiMergeFileNameData(TableId,FileNameIdx,FileName);
		}

    } // end SqlCeMultiMergeFileNameDao
} // end namespace
