/*
 * Base of the text exporters (AHW, PLT, REP). WriteFile writes the header and one line per row
 * that LoadRowInterface delivers, in the ANSI code page of the UI culture, and then the exporters
 * added by AddExportSequence into the same stream, each after two empty lines (REP part 2 after
 * part 1). The stream is left open for the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Act46FormsModel.BusinessObjects;

namespace ACT46ModelImport
{
    public class StartExportEventsArgs : EventArgs
    {
    }

    public abstract class ExportTextFile : ExportFileBase, IExport
    {
        private readonly List<ExportTextFile> exportSequence = new List<ExportTextFile>();

        public event EventHandler<StartExportEventsArgs> OnExportStarted;

        public abstract string GetFilterString();

        public abstract bool ExportLine(int lineNumber, StreamWriter streamWriter, ExportDataRow dataRow);

        protected abstract void ShowErrorNothingToExport(string fileName_ = "");

        protected abstract void WriteHeader(ref int lineNumber, StreamWriter streamWriter, ColumnsDefinition columnsDefinition);

        public void AddExportSequence(ExportTextFile exportTextFile)
        {
            exportSequence.Add(exportTextFile);
        }

        public bool IsExportAllowed()
        {
            return LoadRowInterface != null;
        }

        public void WriteFile(Stream stream, object dictObj_ = null)
        {
            int codePage = CultureInfo.CurrentUICulture.TextInfo.ANSICodePage;
            Encoding encoding = codePage.Equals(0) ? Encoding.UTF8 : Encoding.GetEncoding(codePage);
            StreamWriter streamWriter = new StreamWriter(stream, encoding);
            WriteFile(streamWriter, dictObj_);
            streamWriter.Flush();
        }

        private void WriteFile(StreamWriter streamWriter, object dictObj_)
        {
            EventHandler<StartExportEventsArgs> handler = OnExportStarted;
            if (handler != null)
            {
                handler(this, new StartExportEventsArgs());
            }

            // per-file export after a multi-import: only the devices of that file (AHW rows: LoadRow)
            DevicePackageModelList devicePackageModels = LoadRowInterface as DevicePackageModelList;
            if (devicePackageModels != null)
            {
                devicePackageModels.MultiImportDictObject = dictObj_;
            }

            // The rows are read by the model's property names; WriteHeader switches the
            // columns to the names of the header afterwards.
            ColumnsDefinition columns = GetColumnsDefinition;
            columns.ClearDataMap();
            columns.ColumnsOptions.HeaderNameType = ColumnsOptions.HeaderNameTypes.Model;

            int lineNumber = 0;
            int rowNumber = 0;
            LoadRowInterface.InitLoad(LoadType, ReportId);
            try
            {
                object rowData = LoadRow(dictObj_);
                ExportDataRow dataRow = new ExportDataRow(columns);
                dataRow.ImportFrom(rowData);
                WriteHeader(ref lineNumber, streamWriter, columns);
                if (rowData == null)
                {
                    ShowErrorNothingToExport();
                }
                while (rowData != null && ExportLine(++rowNumber, streamWriter, dataRow))
                {
                    rowData = LoadRow(dictObj_);
                    dataRow = new ExportDataRow(columns);
                    dataRow.ImportFrom(rowData);
                }
            }
            catch (ApplicationException)
            {
                // the exporter has raised its error; the export stops
                return;
            }
            finally
            {
                LoadRowInterface.CloseLoad();
            }

            foreach (ExportTextFile exportTextFile in exportSequence)
            {
                streamWriter.WriteLine();
                streamWriter.WriteLine();
                exportTextFile.WriteFile(streamWriter, dictObj_);
            }
        }

        /// <summary>
        /// The next row; in a per-file export the AHW rows whose device is not in that file's device numbers are passed over
        /// </summary>
        private object LoadRow(object dictObj_)
        {
            var multiImport = dictObj_ as Tuple<string, List<string>, List<string>>;
            object rowData = LoadRowInterface.Load();
            while (multiImport != null && rowData is AhwModel && !multiImport.Item2.Contains(((AhwModel)rowData).GER_NR11))
            {
                rowData = LoadRowInterface.Load();
            }
            return rowData;
        }
    }
}
