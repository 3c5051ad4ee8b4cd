namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 07h 
    //Medium Description: Water Cooler (KWZ)
    //possible role as error channels for calculators or heat meters
    public class Kwz : DeviceCategorieSelection
    {
        byte[] possibleMediums = new byte[] { (byte)0x07 };

        internal override byte[] PossibleMediums
        {
            get { return possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x07;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
