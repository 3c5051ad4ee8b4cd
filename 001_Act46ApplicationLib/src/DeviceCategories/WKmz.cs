
/*
 * WKmz category: accepts only medium byte 13, and the grouping override returns that same 13 from
 * a fixed field.
 */
namespace Act46ApplicationLib.DeviceCategories
{
    public class WKmz : DeviceCategorieSelection
    {
        internal override byte[] PossibleMediums { get { return possibleMediums; } }

        internal override byte? MediumForGroupingData => mediumForGroupingData;

        internal byte[] possibleMediums = new byte[1] { 13 };
        private byte? mediumForGroupingData = 13;
    }
}
