/*
 * Adds to IView a write-only list through which MbusValueModel records are handed in.
 */
using Act46FormsModel.BusinessObjects;
using System.Collections.Generic;

namespace Act46FormsView
{
    public interface IMbusValueMappingView : IView
    {
        IList<MbusValueModel> MbusValueMappings { set; }
    }
}
