namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 0Fh
    //Medium Description: Other (typically old device, unknown)
    public class Unknown : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x0F };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x0F;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
