namespace Act46ApplicationLib.DeviceCategories
{
    //Medium Code: 1Ah
    //Medium Description: Heat Cost Allocator (typically measures a temperat- ure sensor temperature as well as a surface temperature. The temperature difference and the surface temperature are propor- tional to the heating power. Depending on type, the ambient temperature can be taken into account, too.
    public class Rwm : DeviceCategorieSelection
    {
        readonly byte[] _possibleMediums = new byte[] { (byte)0x1A };

        internal override byte[] PossibleMediums
        {
            get { return _possibleMediums; }
        }

        private byte? mediumForGroupingData = 0x1A;

        internal override byte? MediumForGroupingData
        {
            get { return mediumForGroupingData; }
        }
    }
}
