/*
 * Defines the category for medium byte 0x19, which it also returns as its grouping medium, so
 * DeviceCategory maps 0x19 to this category and groups it only with itself.
 */
using System;

namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 19h
    //Medium Description: A/D Converter
    public class ADConverter : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x19 };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x19;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
