/*
 * One imported line: an item per column. ExportData writes the items into the properties of the
 * same names (ExportFieldName) of a view object.
 */
namespace ACT46ModelImport
{
    public class ImportDataRow : DataRow<ImportDataRow, ImportItem>
    {
        public ImportDataRow(ColumnsDefinition columnsDefinition) : base(columnsDefinition)
        {
        }

        /// <summary>
        /// The device number of the row (AHW: GER_NR11, PLT: device id), never null
        /// </summary>
        public string GetUniqueIdentifierFromImportRow()
        {
            foreach (ImportItem item in dataRow)
            {
                if (item.ColumnDescription is Ahw.LongDeviceNumberColumn || item.ColumnDescription is Plt.DeviceNumberColumn)
                {
                    return item.ItemValue ?? string.Empty;
                }
            }
            return string.Empty;
        }

        public void ExportData(object exportDataObj)
        {
            Columns.InitDataMap(exportDataObj);
            foreach (ImportItem item in dataRow)
            {
                item.ExportData(exportDataObj);
            }
        }
    }
}
