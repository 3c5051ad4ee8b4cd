
/*
 * Pressure category: medium byte 24 is the single accepted value and also the one returned for
 * grouping data.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    public class Pressure : DeviceCategorieSelection
    {
        internal override byte[] PossibleMediums { get { return possibleMediums; } }
        internal override byte? MediumForGroupingData => mediumForGroupingData;

        private byte[] possibleMediums = new byte[]{ 24 };
        private byte? mediumForGroupingData = 24;
    }
}
