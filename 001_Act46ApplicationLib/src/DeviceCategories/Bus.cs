/*
 * Declares the category for medium 0x0E alone, using the same byte as its grouping medium, so a
 * Bus reading is never grouped with another medium.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 0Eh
    //Medium Description: Bus / System component
    public class Bus : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x0E };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x0E;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
