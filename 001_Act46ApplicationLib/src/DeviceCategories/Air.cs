/*
 * Declares the category that accepts only medium 0x09 and groups it under 0x09 itself; its display
 * name comes from the base class's resource key for Air.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 09h
    //Medium Description: Air
    public class Air : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x09 };

        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x09;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
