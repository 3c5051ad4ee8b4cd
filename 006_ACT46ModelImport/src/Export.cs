/*
 * The export file types the program offers. The filter index of the save dialog (1-based) picks
 * the exporter that Run writes the file with.
 */
using System.Collections.Generic;
using System.IO;

namespace ACT46ModelImport
{
    public class Export
    {
        private readonly List<IExport> exporters = new List<IExport>();

        public void Clear()
        {
            exporters.Clear();
        }

        public void Add(IExport exporter)
        {
            exporters.Add(exporter);
        }

        public int Count
        {
            get { return exporters.Count; }
        }

        public IExport this[int index]
        {
            get { return exporters[index]; }
        }

        public string GetFilter()
        {
            List<string> filters = new List<string>();
            foreach (IExport exporter in exporters)
            {
                filters.Add(exporter.GetFilterString());
            }
            return string.Join("|", filters.ToArray());
        }

        public void Run(Stream stream, int filterIndex, object dictObj_ = null)
        {
            IExport exporter = exporters[filterIndex - 1];
            if (exporter.IsExportAllowed())
            {
                exporter.WriteFile(stream, dictObj_);
            }
        }
    }
}
