/*
 * Reserved category: its accepted medium list is rebuilt on every read as 16 to 20 followed by
 * each value from 27 to 255, and it reports no grouping medium.
 */
using System;
using System.Collections.Generic;

namespace Act46ApplicationLib.DeviceCategories
{
    public class Reserved : DeviceCategorieSelection
    {
        internal override byte[] PossibleMediums { get { return CreateMediumList(); } }

        internal override byte? MediumForGroupingData => mediumForGroupingData;

        private byte[] CreateMediumList()
        {

            byte[] list = new byte[229];
            byte[] medium = new byte[] { 0x10, 0x11, 0x12, 0x13, 0x14 }; // 16,17,18,19,20

            byte val2 = 0x1B;
            // Fills 229 slots starting at 27, so the last entry is 27 + 228 = 255 and the byte
            // increment never wraps.
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = val2++;
            }

            byte[] comb = new byte[list.Length + medium.Length];
            medium.CopyTo(comb, 0);
            list.CopyTo(comb, medium.Length);
            return comb;
        }

        internal byte[] possibleMediums = new byte[] { 0x10, 0x11, 0x12, 0x13, 0x14 };
        private byte? mediumForGroupingData = null;
    }
}
