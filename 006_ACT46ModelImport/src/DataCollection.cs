/*
 * The rows an importer has read, with the column definition they were read by.
 */
using System.Collections.Generic;

namespace ACT46ModelImport
{
    public class DataCollection : List<ImportDataRow>
    {
        private readonly ColumnsDefinition columnsDefinition;

        public DataCollection(ColumnsDefinition columnsDefinition)
        {
            this.columnsDefinition = columnsDefinition;
        }

        public ColumnsDefinition Columns
        {
            get { return columnsDefinition; }
        }
    }
}
