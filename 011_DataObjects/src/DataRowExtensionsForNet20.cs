using System.Data;

namespace DataObjects
{
    /// <summary>
    /// Typed access to a column of a DataRow, as System.Data.DataRowExtensions.Field gives it.
    /// </summary>
    public static class DataRowExtensionsForNet20
    {
        public static T Field<T>(DataRow row, string columnName)
        {
            return row.Field<T>(columnName);
        }
    }
}
