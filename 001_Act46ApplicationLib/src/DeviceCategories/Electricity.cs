/*
 * Declares the category for medium 0x02 and returns that same byte as its grouping medium, so
 * DeviceCategory keeps electricity readings in a group of their own.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 02h
    //Medium Description: Electricity
    public class Electricity : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x02 };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x02;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
