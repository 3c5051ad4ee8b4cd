/*
 * Reads a VIF as exactly one byte, with no extension bytes even when bit 0x80 is set, and reports
 * it under its own item id.
 */
namespace MbusLib
{
    class MbusWbDSValueInformationFileld : MbusValueInformationField
    {
        public override void Parse(MbusStreamReader streamReader)
        {
            bool eof;
            vif = streamReader.GetByte(out eof);

            if (eof)
            {
                throw new MbusStreamEofFound();
            }
        }

        public override byte[] RawData
        {
            get
            {
                return null;
            }
        }

        public override bool Valid
        {
            get
            {
                bool result = true;

                return result;
            }
        }

        public override int ItemId
        {
            get
            {
                return MBUS_WBDS_VIF;
            }
        }
    }
}
