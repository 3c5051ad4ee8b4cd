/*
 * Base for VIF readers: holds the VIF byte that subclasses fill in Parse and classifies it as a
 * primary, linear-extension or plain-text VIF.
 */
namespace MbusLib
{
    abstract class MbusValueInformationField : MbusReaderItemBase
    {
        protected byte vif = 0;

        public MbusValueInformationField()
        {

        }

        /// <summary>
        /// Splits a primary VIF into type and packed low bits: the groups 0x00, 0x10, 0x30, 0x40,
        /// 0x28 and 0x50 carry 3 bits, e.g. 0x13 gives type 0x10 and packedData 3; others carry 2,
        /// except the 0x6C and 0x78 groups which keep all 7 bits, e.g. 0x6D gives type 0x6D and
        /// packedData 0. Non-primary VIFs return 0.
        /// </summary>
        public int GetPrimaryVifType(out int packedData)
        {
            packedData = 0;
            int vifType = 0;

            if (IsPrimaryVif)
            {
                vifType = vif & 0x78;
                bool threeBitPacked;

                switch (vif & 0x70)
                {
                    case 0x00:
                    case 0x10:
                    case 0x30:
                    case 0x40:
                        threeBitPacked = true;
                        break;
                    default:
                        switch(vifType)
                        {
                            case 0x28:
                            case 0x50:
                                threeBitPacked = true;
                                break;
                            default:
                                threeBitPacked = false;
                                break;
                        }
                        break;
                }

                if (!threeBitPacked)
                {
                    vifType = vif & 0x7C;
                    if ((vifType == 0x6C) || (vifType == 0x78))
                    {
                        vifType = vif & 0x7F;
                    }
                    else
                    {
                        packedData = vif & 0x03;
                    }
                }
                else
                {
                    packedData = vif & 0x07;
                }
            }
            return vifType;
        }

        public bool IsPrimaryVif
        {
            get
            {
                // Bit 7 is ignored, so 0x7B to 0x7F and 0xFB to 0xFF are the only non-primary
                // values.
                return (vif & 0x7F) < 0x7B;
            }
        }
        public bool IsLinearVifExtension
        {
            get
            {

                return (vif == 0xfd || vif == 0xfb);
            }
        }
        public bool IsPlainTextVif
        {
            get
            {
                return (vif & 0x7F) == 0x7C;
            }
        }

        public byte Value
        {
            get
            {
                return vif;
            }
        }

    }
}
