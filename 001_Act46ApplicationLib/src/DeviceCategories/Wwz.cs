/*
 * Declares the category for medium 0x06 and returns 0x06 as its grouping medium, so DeviceCategory
 * gives it the Wwz display name and groups it alone.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 06h 
    //Medium Description: Warm Water (WWZ)
    public class Wwz : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x06 };

        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x06;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
