/*
 * One row of an export: an ExportItem per column, read from one source object.
 */
namespace ACT46ModelImport
{
    public class ExportDataRow : DataRow<ExportDataRow, ExportItem>
    {
        public ExportDataRow(ColumnsDefinition columnsDefinition) : base(columnsDefinition)
        {
        }

        public void ImportFrom(object source)
        {
            if (Columns == null || source == null)
            {
                return;
            }
            Columns.InitDataMap(source);
            for (int i = 0; i < Columns.Count; i++)
            {
                ExportItem item = new ExportItem(Columns[i]);
                item.ImportData(source);
                Add(item);
            }
        }
    }
}
