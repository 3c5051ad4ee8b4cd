/*
 * Reads and writes a short frame. The start byte and the C and A fields sit in a marshalled header
 * struct, and the trailing checksum and end byte are handled by a footer object. Parse checks
 * there is room, fills the header and takes validity from the footer. Write serialises the header,
 * sums every header byte after the start byte for the checksum, and appends the footer with end
 * byte 0x16. Both calls set their SetState marker false on entry and true only on normal return,
 * so an exception leaves it false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CommonTools;
using System.Collections;

namespace MbusLib
{
    public class MbusShortFrame : MbusRWItemBase
    {
        /// <summary>
        /// Header whose marshalled bytes are exactly what Write emits before the footer.
        /// </summary>
        MbusShortFrameStruct header;
        /// <summary>
        /// Created on the first Parse or Write and reused afterwards. While it is null, Valid is
        /// false.
        /// </summary>
        MbusFooter footer = null;

        public MbusShortFrame()
        {

        }

        public override void Parse(MbusStreamReader streamReader)
        {
            SetState(1, false);

            int structSize = 0;
            // Test buffer size
            {
                System.Type structType = header.GetType();
                structSize = Marshal.SizeOf(structType);
                // Needs the header size plus two footer bytes still available, and throws before
                // consuming anything otherwise.
                if (structSize + 2> (streamReader.Length - streamReader.Position))
                    throw new MbusStreamTooSmall();
            }

            if (footer == null)
            {
                footer = new MbusFooter(structSize - 1);
            }

            bool eofFound = false;
            header.startId = streamReader.GetByte(out eofFound);
            if (eofFound == false)
            {
                footer.Parse(streamReader);

                header.CField = streamReader.GetByte(out eofFound);
                if (eofFound == false)
                {
                    header.AField = streamReader.GetByte(out eofFound);
                    // These reads advance past the two trailing bytes. Their values are not used
                    // here, and validity comes from the footer.
                    byte checkSum = streamReader.GetByte(out eofFound);
                    byte endId = streamReader.GetByte(out eofFound);

                    SetValid(footer.Valid);
                }
            }
            // A reported end of stream throws here instead of leaving a partly filled header
            // marked complete.
            if (eofFound)
                throw new MbusStreamEofFound();

            SetState(1, true);

        }

        public override void Write(MbusStreamWriter streamWriter)
        {
            SetState(2, false);

            byte[] streamBuffer = Convertor.CopyStructToBytes<MbusShortFrameStruct>(header);

            streamWriter.Write(streamBuffer);
            // Sums the header bytes from index 1, so the start byte is excluded, with wraparound
            // modulo 256. With C 0x40 and A 0x01 following the start byte, the checksum is 0x41.
            byte checkSum = MbusStreamHelper.CalculateChecksum(streamBuffer, 1);// header.CField + header.AField;

            // On a appris qu on en avait besoin
            if (footer == null)
            {
                footer = new MbusFooter(2);
            }

            footer.CheckSum = checkSum;
            footer.EndId = 0x16; // MBUS_END_ID
            footer.Write(streamWriter);

            SetState(2, true);
        }

        /// <summary>
        /// Returns three description rows with fixed numeric keys, with C and A shown as two hex
        /// digits.
        /// </summary>
        public override IList GetList()
        {
            List<DescriptionItem> list = new List<DescriptionItem>();
            DescriptionItem item = null;
            item = new DescriptionItem(0x400D, "Valid", this.Valid.ToString(), "");
            list.Add(item);
            item = new DescriptionItem(0x400E, "CField", this.CField.ToString("X02"), "");
            list.Add(item);
            item = new DescriptionItem(0x400F, "AField", this.AField.ToString("X02"), "");
            list.Add(item);
            return list;
        }

        public override bool ContainsListCollection
        {
            get 
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 0x71 is named directly. Otherwise a low nibble of 0 or 1 selects CNF_ACK or CNF_NACK,
        /// and bits 0x20 and 0x10 are reported as acd and dfc; for example, 0x21 gives "CNF_NACK
        /// acd True dfc False". Other nibbles keep the placeholder text.
        /// </summary>
        public override string ToString()
        {
            string msg = "uknown";
            string msg2 = msg;
            byte cString = this.CField;
            
            bool acd = false;
            bool dcf = false;

            if (cString == 0x71)
            {
                msg = "RSP_UD (RAS)";
                msg2 = msg;
            }
            else
            {
                if ((cString & 0x0F) == 0x0)
                {
                    msg = "CNF_ACK";
                }
                else if ((cString & 0x0F) == 0x1)
                {
                    msg = "CNF_NACK";
                }
                acd = ((cString & 0x20) > 0);
                dcf = ((cString & 0x10) > 0);

                msg2 = String.Format("{0} acd {1} dfc {2}", msg, acd, dcf);
           }

            return msg2;
        }

        public override bool Valid
        {
            get
            {
                bool isValid = true;

                if (header.startId != 0x10)
                    isValid = false;

                if (footer == null || footer.Valid == false)
                    isValid = false;

                return isValid;
            }
        }

        public override int ItemId
        {
            get 
            {
                return MBUS_SHORT_FRAME;
            }
        }

        /// <summary>
        /// Clears bit 0x20, the bit the request builders set for the frame count, so 0x7A and 0x5A
        /// both give 0x5A.
        /// </summary>
        public virtual byte MasterCommand
        {
            get
            {
                return (byte)(header.CField & 0xDF);
            }
        }

        /// <summary>
        /// Clears bits 0x20 and 0x10 so that answers compare by command whatever their
        /// access-demand and data-flow-control flags; for example, 0x31 gives 0x01.
        /// </summary>
        public virtual byte SlaveCommand
        {
            get
            {
                return (byte)(header.CField & 0xCF);
            }
        }

        public byte StartId
        {
            get
            {
                return header.startId;
            }
            set
            {
                header.startId = value;
            }
        }

        public byte CField
        {
            get
            {
                return header.CField;
            }
            set
            {
                header.CField = value;
            }
        }

        public byte AField
        {
            get
            {
                return header.AField;
            }
            set
            {
                header.AField = value;
            }
        }
    }
}
