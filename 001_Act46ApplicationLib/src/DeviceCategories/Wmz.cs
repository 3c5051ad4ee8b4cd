
/*
 * Wmz category: accepts medium bytes 4 and 12, but grouping data uses only 12, the second of the
 * two.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    public class Wmz : DeviceCategorieSelection
    {
        internal override byte[] PossibleMediums { get { return possibleMediums; } }

        internal override byte? MediumForGroupingData => mediumForGroupingData;

        private byte[] possibleMediums = new byte[2] { 4, 12 };
        private byte? mediumForGroupingData = 12;
    }
}
