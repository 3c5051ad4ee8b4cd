/*
 * Decodes a single WBDS dimension and resolution byte, which Parse reads with no extension bytes.
 * Unlike the data information block, the data field type sits in the high nibble. Ratio takes the
 * low three bits, and bit 3 is not decoded here.
 */
using System;

namespace MbusLib
{
    /// <summary>
    /// Klasse für das Bit-er benutzerdefinierte Datenstruktur ( WBDS ) - Dimension und Auflösung - Byte
    /// Intern wird kein DRB genutzt.
    /// </summary>
    class MbusWbDSDimensionResolutionByte : MbusDataInformationField
    {
        public override void Parse(MbusStreamReader streamReader)
        {
            bool eof;
            // lese den DIF
            dif = streamReader.GetByte(out eof);
            if (eof == true) throw new MbusStreamEofFound();
        }

        #region Interface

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
                bool retVal = true;
                return retVal;
            }
        }

        public override int ItemId
        {
            get
            {
                return MBUS_WBDS_DRB;
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// 0x45 gives type 4, Integer32, and Ratio 5; GetDataSize in the base class switches on
        /// this high-nibble value.
        /// </summary>
        public override EDataFieldType DataFieldType
        {
            get
            { 
                // Bit 4-7
                return (EDataFieldType)((dif >> 4) & 0xF); 
            }
        }

        public int Ratio
        {
            get
            {
                // Bit 0-2
                return dif & 7;
            }
        }

        #endregion
    }
}
