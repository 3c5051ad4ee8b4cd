/*
 * Column indices of the PLT layout, numbered 0 to 5 with no gaps, which each PLT column returns as
 * both Id and Position.
 */
namespace ACT46ModelImport.Plt
{
    public class PltColumns
    {
        #region Public Constructors

        public PltColumns()
        {
        }

        #endregion Public Constructors

        #region Public Fields

        public const int SEQUENTIAL_NUMBER = 0;
        public const int MANUFACTURER_CODE = 1;
        public const int DEVICE_ID = 2;
        public const int SERIAL_NUMBER = 3;
        public const int SOFTWARE_VERSION = 4;
        public const int DEVICE_TYPE = 5;

        #endregion Public Fields
    }
}
