/*
 * Declares the category that accepts medium 0x03 only and groups by 0x03 itself, giving gas
 * readings their own display name and grouping key.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 03h
    //Medium Description: Gas
    public class Gas : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x03 };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x03;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
