/*
 * Adds to IView a write-only list of RawDataModel records, plus readable and writable fields for a
 * single raw-data entry.
 */
using System.Collections.Generic;
using Act46FormsModel.BusinessObjects;

namespace Act46FormsView
{
    public interface IRawDataView : IView
    {
        IList<RawDataModel> RawDatens { set; }
        int RawDatenId { get; set; }
        int RawDataObjectPackageId { get; set; }
        System.DateTime RawTimeStamp { get; set; }
        string RawDataBuffer { get; set; }
    }
}
