/*
 * The import file types the program offers (AHW, PLT). The filter index of the file dialog picks
 * the importer (1-based); Parse reads the file, SaveImported hands each row to the importer's
 * SaveRowData through the view object.
 */
using System.Collections.Generic;
using System.IO;

namespace ACT46ModelImport
{
    public class Import
    {
        private readonly List<ImportFileBase> importers = new List<ImportFileBase>();
        private ImportFileBase lastImporter = null;
        private DataCollection importedData = null;

        public void Add(ImportFileBase importer)
        {
            importers.Add(importer);
        }

        public string GetFilter()
        {
            List<string> filters = new List<string>();
            foreach (ImportFileBase importer in importers)
            {
                filters.Add(importer.GetFilterString());
            }
            return string.Join("|", filters.ToArray());
        }

        /// <summary>
        /// 0: read; 1: the file was rejected (the importer has raised its error)
        /// </summary>
        public int Parse(Stream stream, int filterIndex)
        {
            lastImporter = importers[filterIndex - 1];
            importedData = lastImporter.Parse(stream);
            return importedData != null ? 0 : 1;
        }

        public void SaveImported(object view, int filterIndex)
        {
            ImportFileBase importer = importers[filterIndex - 1];
            foreach (ImportDataRow dataRow in importedData)
            {
                dataRow.ExportData(view);
                importer.SaveRowData.Save();
            }
        }

        public void ClearDuplicates()
        {
            lastImporter = null;
            importedData = null;
        }

        public int DuplicatesFound
        {
            get { return lastImporter != null ? lastImporter.DuplicatesFound : 0; }
        }

        public Dictionary<string, List<int>> DuplicatesData
        {
            get { return lastImporter != null ? lastImporter.DuplicatesData : new Dictionary<string, List<int>>(); }
        }
    }
}
