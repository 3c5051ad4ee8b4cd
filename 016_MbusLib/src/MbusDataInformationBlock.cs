/*
 * Parses an M-Bus data information block from a stream: one DIF byte, followed by DIFE bytes for
 * as long as the byte read last has its top bit set. Parse must run before the properties are
 * read, because they all decode the stored DIF and DIFE bytes. Field type and function come from
 * the DIF alone. The storage number combines one DIF bit with the low nibble of each DIFE, and
 * ReadLength reports how many bytes Parse consumed.
 */
using CommonTools;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MbusLib
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    /// <summary>
    /// Data Information Block
    /// </summary>
    public class MbusDataInformationBlock : MbusDataInformationField
    {
        // bit mask of the DIB.
        public const byte EXTENSION_BIT = 0x80;
        /// <summary>
        /// DIFE bytes in stream order, not including the DIF; cleared at the start of each Parse,
        /// so a reused block holds only the bytes of its last parse.
        /// </summary>
        private List<byte> dife = new List<byte>();
        /// <summary>
        /// Bytes consumed by the last Parse, DIF included; a DIF 0x84 followed by a DIFE 0x01 gives
        /// 2.
        /// </summary>
        private byte readLength = 0;

        public enum EFunctionField
        {
            InstanteneousValue,
            MaximumValue,
            MinimumValue,
            ValueDuringErrorState
        }

        internal MbusDataInformationBlock()
        {
        }

        public override void Parse(MbusStreamReader streamReader)
        {
            dife.Clear();
            readLength = 0;
            bool eof;
            // lese den DIF
            dif = streamReader.GetByte(out eof);
            if (eof == true) throw new MbusStreamEofFound();
            readLength++;

            byte loByte = dif;
            int cnt = 0;

            // The loop tests the byte read last, so the chain ends at the first DIFE without the
            // extension bit, and a DIF without it reads no DIFE at all.
            while ((loByte & EXTENSION_BIT) > 0)
            {
                loByte = streamReader.GetByte(out eof);
                if (eof == true) throw new MbusStreamEofFound();
                // lese die DIFE
                dife.Add(loByte);

                // The count is checked after the byte is stored, so the eleventh DIFE throws
                // MbusWrongItemSequence and at most ten are accepted.
                cnt++;
                // Mehr als 11 DIFE ist verboten - Steht so in der Spec.
                if (cnt > 10) throw new MbusWrongItemSequence();
                readLength++;
            }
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
                return MBUS_DIB;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The low nibble of the DIF indexes EDataFieldType in declaration order: 0x04 gives
        /// Integer32 and 0x0C gives Bcd8; BytesSequence (16) cannot come from four bits.
        /// </summary>
        public override EDataFieldType DataFieldType
        {
            get
            {
                // lower 4 bits data fiels type
                return (EDataFieldType)(dif & 0x0F);
            }
        }

        /// <summary>
        /// Takes DIF bits 4 and 5 (mask 0x30) as a value from 0 to 3, so every DIF maps to one of
        /// the four members; DIF 0x24 gives 2, MinimumValue.
        /// </summary>
        public EFunctionField FunctionField
        {
            get
            {
                // bit 5+6
                return (EFunctionField)((dif & 0x30) >> 4);
            }
        }

        /// <summary>
        /// LSB of storage number
        /// </summary>
        public bool LsbOfStorageNumber
        {
            get
            {
                return ((dif & 0x40) > 0);
            }
        }

        /// <summary>
        /// Storage number
        /// </summary>
        public byte StorageNumber
        {
            get
            {
                // DIF bit 6 becomes bit 0 of the result, and each DIFE's low nibble fills the next
                // four bits. DIF 0x40 with DIFE 0x02 yields 1 | (2 << 1) = 5. The final cast keeps
                // only the low eight bits.
                int storageNumber = LsbOfStorageNumber ? 1 : 0;
                for (int i = 0; i < dife.Count; i++)
                    storageNumber |= (dife[i] & 0x0F) << (1 + 4 * i);
                return (byte)storageNumber;
            }
        }

        /// <summary>
        /// Länge im M-Bus-Telegramm
        /// </summary>
        public byte ReadLength
        {
            get
            {
                return readLength;
            }
        }

        #endregion
    }
}
