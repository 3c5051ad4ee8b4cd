namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 15h, 16h, 17h
    //Medium Description: Reserved for meters with pulse output and W1-Bus output
    public class Waz : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x15, (byte)0x16, (byte)0x17 };
        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        //Not relevant here
        private byte? mediumForGroupingData;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
