/*
 * Reads and writes the four-byte start block of an M-Bus long frame: start byte, length, the
 * length repeated, and the start byte again. Parse only loads the bytes. Checking is left to
 * Valid, which throws on a wrong start byte or on differing length copies, and otherwise reports
 * whether Parse completed. Write forces both start bytes to HEADER_START and relies on the Length
 * setter having filled both length bytes. MbusFooter checks its end byte against STOP_BYTE_ID.
 */
using CommonTools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MbusLib
{
    #region struct MbusHeaderStruct
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    /// <summary>
    /// Definiert den festen Teil des M-Bus-Headers.
    /// </summary>
    public struct MbusHeaderStruct
    {
        /// <summary>
        /// Satrt-Id, 0x68
        /// </summary>
        public byte startId1;

        /// <summary>
        /// Länge.
        /// </summary>
        public byte dataLength;

        /// <summary>
        /// Länge. Kopie.
        /// </summary>
        public byte dataLengthCopy;

        /// <summary>
        /// Start-Id, 0x68
        /// </summary>
        public byte startId2;
    }
    #endregion

    public class MbusHeader : MbusRWItemBase
    {
        #region Statics

        // http://m-bus.com/content/application-layer - Applications — Content of CI-field

        public const byte HEADER_START = 0x68;
        public const byte HEADER_START_SHORT = 0x10;
        public const byte STOP_BYTE_ID = 0x16;

        #endregion

        // Member..
        MbusHeaderStruct header;

        #region Konstruktor

        internal MbusHeader()
        {
        }

        #endregion

        #region Interface Abstract Methods

        public override void Parse(MbusStreamReader streamReader)
        {
            int structLength = 0;
            SetState(STATE_WAS_READ, false);
            // Überprüfen ob der Stream überhaupt lang genug ist.
            Type structType = header.GetType();
            structLength = Marshal.SizeOf(structType);
            // Marshal.SizeOf of the packed four-byte struct is 4, so at least four bytes must
            // remain after the current position.
            if (structLength > (streamReader.Length - streamReader.Position))
            {
                throw new MbusStreamTooSmall();
            }

            bool eof;
            // Header laden ..
            header.startId1 = streamReader.GetByte(out eof); if (eof == false) header.dataLength = streamReader.GetByte(out eof);
            if (eof == false) header.dataLengthCopy = streamReader.GetByte(out eof);
            if (eof == false) header.startId2 = streamReader.GetByte(out eof);
            if (eof == true) throw new MbusStreamEofFound();
            SetState(STATE_WAS_READ, true);
        }

        public override void Write(MbusStreamWriter streamWriter)
        {
            SetState(STATE_WAS_WRITE, false);
            // Both start bytes are forced to 0x68 on every write, which is the value Valid checks
            // for, whatever Parse stored earlier.
            header.startId1 = HEADER_START;
            header.startId2 = HEADER_START;
            byte[] data = Convertor.CopyStructToBytes<MbusHeaderStruct>(header);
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

                if (header.startId1 != HEADER_START) throw new MbusWrongItemFormatHeaderId();
                if (header.startId2 != HEADER_START) throw new MbusWrongItemFormatHeaderId();
				// Both length bytes must match exactly, otherwise MbusWrongItemFormatLength is
				// thrown before the read state is consulted.
				if (header.dataLength != header.dataLengthCopy) throw new MbusWrongItemFormatLength();				

                retVal = IsState(STATE_WAS_READ);
                return retVal;
            }
        }

        public override Int32 ItemId
        {
            get
            {
                return MBUS_HEADER;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Die Länge des M-Bus-Streams.
        /// </summary>
        internal byte Length
        {
            get { return header.dataLength; }
            // Sets both length bytes at once, so Write emits a pair that passes the comparison in
            // Valid.
            set
            {
                header.dataLength = value;
                header.dataLengthCopy = value;
            }
        }
        #endregion
    }
}
