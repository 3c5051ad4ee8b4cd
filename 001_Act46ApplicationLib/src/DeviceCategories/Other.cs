
/*
 * Other category: accepts only medium byte 0 and reports 0 as its grouping medium, so both
 * overrides return fixed values.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    public class Other : DeviceCategorieSelection
    {
        internal override byte[] PossibleMediums { get { return possibleMediums; } }

        internal override byte? MediumForGroupingData => mediumForGroupingData;

        private byte[] possibleMediums = new byte[] { 0x00 };
        private byte? mediumForGroupingData = 0;
    }
}
