using System;

namespace Act46FormsModel.BusinessObjects
{
    /// <summary>
    /// Eine Zeile, die die DevicePackageModelList fuer einen Export laedt; der Empfaenger von
    /// OnLoadRow kann sie in ConvertedRow in die Zeile des Exports umwandeln.
    /// </summary>
    public class DevicePackageModelEventArgs : EventArgs
    {
        public DevicePackageModelEventArgs(int reportId, int loadType, DevicePackageModel dataRow)
        {
            ReportId = reportId;
            LoadType = loadType;
            DataRow = dataRow;
        }

        public int ReportId { get; private set; }

        public int LoadType { get; private set; }

        public DevicePackageModel DataRow { get; private set; }

        public object ConvertedRow { get; set; }
    }
}
