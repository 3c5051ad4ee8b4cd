namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 0Ah or 0Bh
    //Medium Description: Heat (Outlet) or Heat (Inlet) respectively
    public class Kmz : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x0A, (byte)0x0B };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x0A;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
