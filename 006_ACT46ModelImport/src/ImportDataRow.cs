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
        /// The identifier of the row's device, never null: AHW the device number GER_NR11, PLT the
        /// manufacturer followed by the 8-digit device id (as the multi-import's duplicate report reads it)
        /// </summary>
        public string GetUniqueIdentifierFromImportRow()
        {
            string manufacturer = string.Empty;
            foreach (ImportItem item in dataRow)
            {
                if (item.ColumnDescription is Ahw.LongDeviceNumberColumn)
                {
                    return item.ItemValue ?? string.Empty;
                }
                if (item.ColumnDescription is Plt.ManufacturerCodeColumn)
                {
                    manufacturer = item.ItemValue;
                }
                else if (item.ColumnDescription is Plt.DeviceNumberColumn)
                {
                    return manufacturer + (item.ItemValue ?? string.Empty).PadLeft(8, '0');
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
