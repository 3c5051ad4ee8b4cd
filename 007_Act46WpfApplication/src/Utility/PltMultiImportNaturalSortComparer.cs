using System;
using System.Collections;
using System.Collections.Generic;
using Act46ApplicationLib;
using Act46FormsModel.BusinessObjects;

namespace Act46WpfApplication.Utility
{
    /// <summary>
    /// Compares plant KeyValuePairs and sorts them first by their filename, then by thier contents's data.
    /// </summary>
    public class PltMultiImportNaturalSortComparer
        : IComparer
    {
        /// <summary>
        /// Compares plants in KeyValuePairs and sorts them first by filename, then by their content.
        /// </summary>
        /// <param name="x_"></param>
        /// <param name="y_"></param>
        /// <returns></returns>
        public int Compare(object x_, object y_)
        {
            KeyValuePair<string, IList<PlantModel>> a = x_ as KeyValuePair<string, IList<PlantModel>>? ?? new KeyValuePair<string, IList<PlantModel>>();
            KeyValuePair<string, IList<PlantModel>> b = y_ as KeyValuePair<string, IList<PlantModel>>? ?? new KeyValuePair<string, IList<PlantModel>>();

            Int32 iRetVal = Win32Functions.StrCmpLogicalW (a.Key, b.Key);
            if (iRetVal == 0)
            {
                var comparer = new PltNaturalSortComparer();
                int count = Math.Min(a.Value?.Count ?? 0, b.Value?.Count ?? 0);
                for (int i = 0; i < count && iRetVal == 0; i++)
                {
                    iRetVal = comparer.Compare(a.Value[i], b.Value[i]);
                }
                if (iRetVal == 0)
                {
                    iRetVal = (a.Value?.Count ?? 0).CompareTo(b.Value?.Count ?? 0);
                }
            }
            return iRetVal;
        }
    }
}
