/*
 * Orders PlantModel objects through Win32Functions.StrCmpLogicalW on FILE_NAME alone, so plants
 * from the same file compare equal.
 */
using System;
using System.Collections;
using Act46ApplicationLib;
using Act46FormsModel.BusinessObjects;

namespace Act46WpfApplication.Utility
{
    /// <summary>
    /// Compares PLT's and sorts them in natural order.
    /// </summary>
    public class PltNaturalSortComparer : IComparer

    {
        public int Compare(object x_, object y_)
        {
            PlantModel a, b;
            if((a = x_ as PlantModel) !=null && (b = y_ as PlantModel)!=null)
            {
                Int32 iRetVal = Win32Functions.StrCmpLogicalW(a.FILE_NAME, b.FILE_NAME);
                return iRetVal;
            }
            // A null or non-PlantModel argument throws ArgumentException.
            throw new ArgumentException("Both arguments must be from type AhwModel.");
        }
    }
}
