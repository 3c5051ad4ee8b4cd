/*
 * Reads and writes the two-byte M-Bus frame trailer, made of a checksum byte and an end byte, and
 * checks them against a checksum computed over the frame body before them. The body length is
 * fixed at construction. Parse expects the stream to sit on the first byte the checksum covers. It
 * reads that many bytes through the reader's checksum helper, takes the two trailer bytes that
 * follow, then seeks back to where it started. Valid compares against checksumCalc, which only
 * Parse sets.
 */
using CommonTools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MbusLib
{
    #region struct MbusFooterStruct
    /// <summary>
    /// Sequential layout with Pack = 1 makes the struct exactly two bytes; Parse uses that size for
    /// its length check, and Write copies the struct byte for byte into the stream.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    /// <summary>
    /// Definiert den festen Teil des M-Bus-Footers.
    /// </summary>
    public struct MbusFooterStruct
    {
        /// <summary>
        /// Berechnete Prüfsumme. 8-Bit-Checksumme
        /// </summary>
        public byte checkSum;

        /// <summary>
        /// Stop-Id is immer 0x16
        /// </summary>
        public byte endId;
    }
    #endregion

    public class MbusFooter : MbusRWItemBase
    {
        #region Statics

        #endregion

        // Member..
        MbusFooterStruct footer;
        /// <summary>
        /// Number of bytes before the footer that the checksum covers; Parse passes it to
        /// GetChecksum.
        /// </summary>
        private readonly int blockLength = 0;
        /// <summary>
        /// Checksum computed during Parse; it stays 0 until Parse has run.
        /// </summary>
        private byte checkSumCalc = 0;

        #region Konstruktor

        internal MbusFooter(int blockLength)
        {
            this.blockLength = blockLength;
        }

        #endregion

        #region Interface Abstract Methods

        public override void Parse(MbusStreamReader streamReader)
        {
            int structLength = 0;
            SetState(STATE_WAS_READ, false);
            // Überprüfen ob der Stream überhaupt lang genug ist.
            Type structType = footer.GetType();
            structLength = Marshal.SizeOf(structType);
            // Compares only against the bytes left after the current position, i.e. whether the
            // two footer bytes would fit there.
            if (structLength > (streamReader.Length - streamReader.Position))
            {
                throw new MbusStreamTooSmall();
            }

            // Die Checksumme über die Länge gemessen vom Beginn berechnen.
            streamReader.PushPosition();
            // The position pushed just before lets PopPosition return the stream to the body start
            // afterwards, so the position after Parse equals the position before it.
            checkSumCalc = streamReader.GetChecksum(blockLength);

            bool eof;
            // Header laden ..
            footer.checkSum = streamReader.GetByte(out eof);
            footer.endId = streamReader.GetByte(out eof);
            if (eof == true) throw new MbusStreamEofFound();

            streamReader.PopPosition();

            SetState(STATE_WAS_READ, true);
        }

        /// <summary>
        /// Writes checkSum and endId exactly as held; nothing here computes the checksum or sets
        /// the end byte, so callers set CheckSum and EndId first.
        /// </summary>
        public override void Write(MbusStreamWriter streamWriter)
        {
            SetState(STATE_WAS_WRITE, false);
            byte[] data = Convertor.CopyStructToBytes<MbusFooterStruct>(footer);
            streamWriter.Write(data);
            SetState(STATE_WAS_WRITE, true);
        }

        public override IList GetList()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Interface Abstract Property

        public override bool ContainsListCollection
        {
            get { throw new NotImplementedException(); }
        }

        public override bool Valid
        {
            get
            {
                bool retVal = false;

                // Mismatches throw rather than return false; false only means Parse has not
                // completed.
                if (footer.checkSum != checkSumCalc) throw new MbusWrongChecksum();
                if (footer.endId != MbusHeader.STOP_BYTE_ID) throw new MbusWrongItemFormatEndChunk();

                retVal = IsState(STATE_WAS_READ);
                return retVal;
            }
        }

        public override Int32 ItemId
        {
            get
            {
                return MBUS_FOOTER;
            }
        }

        #endregion

        #region Public Properties

        public byte CheckSum
        {
            get { return footer.checkSum; }
            set { footer.checkSum = value; }
        }

        public byte EndId
        {
            get { return footer.endId; }
            set { footer.endId = value; }
        }

        #endregion
    }
}
