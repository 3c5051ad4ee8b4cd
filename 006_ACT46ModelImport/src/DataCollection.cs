/*
 * The rows an importer has read.
 */
using System.Collections.Generic;

namespace ACT46ModelImport
{
    public class DataCollection : List<ImportDataRow>
    {
        public DataCollection(ColumnsDefinition columnsDefinition)
        {
        }
    }
}
