/*
 * Orders AhwModel objects through Win32Functions.StrCmpLogicalW on FILE_NAME, then STRASSE, then
 * LAGE, then NAME, each later key consulted only while all earlier ones tie.
 */
using System;
using System.Collections;
using Act46ApplicationLib;
using Act46FormsModel.BusinessObjects;

namespace Act46WpfApplication.Utility
{
    /// <summary>
    /// Compares AHW's and sorts them in natural order.
    /// </summary>
    public class AhwNaturalSortComparer : IComparer

    {
        public int Compare(object x_, object y_)
        {
            AhwModel a, b;
            if((a = x_ as AhwModel)!=null && (b = y_ as AhwModel)!=null)
            {
                Int32 iRetVal = Win32Functions.StrCmpLogicalW(a.FILE_NAME, b.FILE_NAME);
                if (iRetVal == 0)
                {
                    iRetVal = Win32Functions.StrCmpLogicalW(a.STRASSE, b.STRASSE);
                    if(iRetVal == 0)
                    {
                        iRetVal = Win32Functions.StrCmpLogicalW(a.LAGE, b.LAGE);
                        if(iRetVal == 0)
                        {
                            iRetVal = Win32Functions.StrCmpLogicalW(a.NAME, b.NAME);
                        }
                    }
                }
                return iRetVal;
            }
            // Any argument that is null or not an AhwModel throws; when the first cast fails, the
            // second is not attempted.
            throw new ArgumentException("Both arguments must be from type AhwModel.");
        }
    }
}
