/*
 * Declares the category for medium 0x08 and returns 0x08 as its grouping medium, so this medium
 * maps to the Hkve display name and groups alone.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 08h
    //Medium Description: Heating Cost Allocator
    public class Hkve : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x08 };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x08;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
