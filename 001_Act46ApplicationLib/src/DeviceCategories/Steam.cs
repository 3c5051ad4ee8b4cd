/*
 * Declares the category for medium 0x05 and uses that same byte as its grouping medium, so
 * DeviceCategory gives it the Steam display name and groups it alone.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 05h
    //Medium Description: Heat, Steam
    public class Steam : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x05 };

        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x05;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
