/*
 * Reads a value information block: one VIF byte followed by as many extension bytes as the
 * extension bit 0x80 chains together, and classifies the result. Parse fills vif and the vife list
 * and counts the bytes consumed in ReadLength. The Get...VifType methods then turn the first
 * extension byte into a type code plus packed low bits, depending on whether vif selects the main
 * extension table, the alternate one, manufacturer-specific data or plain text, each tagging the
 * code with its own high bits.
 */
using System.Collections.Generic;

namespace MbusLib
{
    class MbusValueInformationBlock : MbusValueInformationField
    {
        internal const byte EXTENSION_BIT = 0x80;


        private List<byte> vife = new List<byte>();
        private byte readLength = 0;


        public MbusValueInformationBlock()
        {

        }

        public override void Parse(MbusStreamReader streamReader)
        {
            // State is reset so the same block object can be parsed again without stale extension
            // bytes.
            vife.Clear();
            readLength = 0;

            bool eof;
            vif = streamReader.GetByte(out eof);

            if (eof)
            {
                throw new MbusStreamEofFound();
            }

            readLength++;
            byte b = vif;
            int count = 0;

            // Example: bytes 0xFD 0x97 0x1D read vif 0xFD, then 0x97 (bit 7 set, continue) and
            // 0x1D (bit 7 clear, stop), leaving vife = [0x97, 0x1D] and ReadLength 3.
            while ((b & EXTENSION_BIT) > 0)
            {
                b = streamReader.GetByte(out eof);
                if (eof)
                {
                    throw new MbusStreamEofFound();
                }

                vife.Add(b);
                count++;

                // The eleventh extension byte has already been consumed from the stream when this
                // throws, and it is not counted in readLength.
                if (count > 10)
                {
                    throw new MbusWrongItemSequence();
                }

                readLength++;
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
                return MBUS_VIB;
            }
        }

        /// <summary>
        /// packedData is always 0. For a plain-text VIF such as 0xFC the result is 0x7C | 0x800 =
        /// 0x87C; for any other VIF only 0x800 is returned.
        /// </summary>
        public int GetPlainTextVifType(out int packedData)
        {
            packedData = 0;
            int vifType = 0;

            if (IsPlainTextVif)
            {
                vifType = vif & 0x7F;
            }

            return vifType | 0x800;
        }

        /// <summary>
        /// Splits the first extension byte after an 0xFB VIF into a type and packed low bits,
        /// trying the 3-bit, then 2-bit, then 1-bit groups; anything else keeps all 7 bits with
        /// packedData 0. Example: 0x6B masked with 0x78 is 0x68, so the type is 0x68 and packedData
        /// 3. The result is ORed with ADDITIONAL; without an extension byte it is ADDITIONAL alone.
        /// </summary>
        public int GetAlternateExtensionVifType(out int packedData)
        {
            packedData = 0;
            int vifType = 0;

            if (IsAlternateExtensionVif)
            {
                byte bVal = vife[0];
                switch (bVal & 0x78)
                {
                    case 0x68:
                    case 0x78:
                        vifType = bVal & 0x78;
                        packedData = bVal & 0x07;
                        break;
                    default:
                        switch (bVal & 0x7C)
                        {
                            case 0x04:
                            case 0x0C:
                            case 0x3C:
                            case 0x58:
                            case 0x5C:
                            case 0x60:
                            case 0x70:
                            case 0x74:
                                vifType = bVal & 0x7C;
                                packedData = bVal & 0x03;
                                break;
                            default:
                                switch (bVal & 0x7E)
                                {
                                    case 0x00:
                                    case 0x02:
                                    case 0x08:
                                    case 0x0A:
                                    case 0x10:
                                    case 0x12:
                                    case 0x18:
                                    case 0x28:
                                    case 0x2A:
                                    case 0x30:
                                        vifType = bVal & 0x7E;
                                        packedData = bVal & 0x01;
                                        break;
                                    default:
                                        vifType = bVal & 0x7F;
                                        break;
                                }
                                break;
                        }
                        break;
                }

            }

            return vifType | ADDITIONAL;
        }

        /// <summary>
        /// Only the first extension byte after an 0xFF VIF is used, with bit 7 dropped and 0x400
        /// added; packedData stays 0.
        /// </summary>
        public int GetManufacturerSpecificVifType(out int packedData)
        {
            packedData = 0;
            int vifType = 0;

            if (IsManufacturerSpecificVif)
            {
                byte bVal = vife[0];
                vifType = bVal & 0x7F;
            }

            return vifType | 0x400;
        }

        /// <summary>
        /// Same scheme for the 0xFD table: the 0x40 and 0x50 groups carry 4 packed bits, e.g. 0x4A
        /// gives type 0x40 and packedData 0x0A; the listed 2-bit groups carry 2; the rest keep all
        /// 7 bits. The result is ORed with INTERNAL.
        /// </summary>
        public int GetMainExtensionVifType(out int packedData)
        {
            packedData = 0;
            int vifType = 0;

            if (IsMainExtensionVif)
            {
                byte bVal = vife[0];

                switch (bVal & 0x70)
                {
                    case 0x40:
                    case 0x50:
                        vifType = bVal & 0x70;
                        packedData = bVal & 0x0F;
                        break;
                    default:
                        switch (bVal & 0x7C)
                        {
                            case 0x00:
                            case 0x02:
                            case 0x04:
                            case 0x30:
                            case 0x34:
                            case 0x3C:
                            case 0x68:
                            case 0x6C:

                                vifType = bVal & 0x7C;
                                packedData = bVal & 0x03;
                                break;
                            default:
                                vifType = bVal & 0x7F;
                                break;
                        }
                        break;
                }
            }

            return vifType | INTERNAL;
        }

        /// <summary>
        /// Each of these checks also requires at least one extension byte, which guarantees vife[0]
        /// exists when the Get methods read it.
        /// </summary>
        public bool IsMainExtensionVif
        {
            get
            {
                return vif == 0xfd && vife.Count > 0;
            }
        }
        public bool IsAlternateExtensionVif
        {
            get
            {
                return vif == 0xfb && vife.Count > 0;
            }
        }
        public bool IsManufacturerSpecificVif
        {
            get
            {
                return vif == 0xff && vife.Count > 0;
            }
        }

        /// <summary>
        /// Bytes consumed by the last Parse, VIF plus extensions, for the caller's length
        /// bookkeeping.
        /// </summary>
        public byte ReadLength
        {
            get
            {
                return readLength;
            }
        }
    }
}
