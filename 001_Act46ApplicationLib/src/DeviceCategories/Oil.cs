
/*
 * Oil category: its only accepted medium byte is 1, and that same value 1 is returned as the
 * grouping medium.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    public class Oil : DeviceCategorieSelection
    {
        internal override byte[] PossibleMediums { get { return possibleMediums; } }

        internal override byte? MediumForGroupingData => mediumForGroupingData;

        private byte[] possibleMediums = new byte[1] { 1 };
        private byte? mediumForGroupingData = 1;
    }
}
