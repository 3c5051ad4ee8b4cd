/*
 * Wraps a System.IO.Stream for M-Bus parsing. It offers byte reads and little-endian word reads,
 * BCD decoding, a checksum over a span, and a stack of saved positions so parsers can read ahead
 * and then return. Callers push before a look-ahead and pop afterwards, and popping needs a
 * seekable stream. Constructors taking arrays or hex text wrap them in a MemoryStream, and RawData
 * lazily copies short streams whole. Dispose drops the stream reference without closing it; Close
 * closes the stream.
 */
using CommonTools;
using System;
using System.Collections.Generic;

namespace MbusLib
{
    public class MbusStreamReader : IDisposable
    {
        #region Members

        /// <summary>
        /// Saved positions, last in first out; each PopPosition returns to the most recent
        /// PushPosition.
        /// </summary>
        Stack<long> positionStack = new Stack<long>();
        private System.IO.Stream readStream = null;
        /// <summary>
        /// Set up front by the hex-string constructor, otherwise filled on the first RawData
        /// access.
        /// </summary>
        private byte[] rawData = null;

        #endregion

        #region Konstruktor

        public MbusStreamReader(System.IO.Stream readStream)
        {
            this.readStream = readStream;
        }

        public MbusStreamReader(byte[] buffer, Int32 bufferLength)
        {
            this.readStream = new System.IO.MemoryStream(buffer, 0, bufferLength);
        }

        public MbusStreamReader(byte[] buffer, Int32 index, Int32 count)
        {
            this.readStream = new System.IO.MemoryStream(buffer, index, count);
        }

        public MbusStreamReader(string buffer)
        {
            rawData = Convertor.HexStringToBytes(buffer);
            this.readStream = new System.IO.MemoryStream(rawData);
        }

        #endregion

        public byte GetChecksum(Int32 length)
        {
            byte retVal = 0x00;

            // Reads length bytes from the current position, looping because Read may return fewer.
            // If the stream ends first, the rest of the array stays zero and still enters the
            // checksum. The position advances by the bytes read. A length of 0 or less reads
            // nothing and returns 0.
            if (length > 0)
            {
                byte[] data = new byte[length];
                int offset = 0;
                int n;
                while (offset < data.Length && (n = readStream.Read(data, offset, data.Length - offset)) > 0) offset += n;
                retVal = MbusStreamHelper.CalculateChecksum(data);
            }

            return retVal;
        }

        #region Stream Funktionen..

        /// <summary>
        /// Rohsdaten des geladenen Mbus-Streams. 
        /// </summary>
        public byte[] RawData
        {
            get
            {
                // Only streams under 300 bytes are copied; longer ones give null unless the
                // hex-string constructor already set the array. The position is saved and restored
                // around the copy, so reading RawData does not disturb parsing.
                if ((rawData == null) && (readStream.Length < 300))
                {
                    // Die Rohdaten laden.
                    rawData = new byte[readStream.Length];
                    PushPosition();
                    readStream.Position = 0;
                    readStream.Read(rawData, 0, (int)(readStream.Length - readStream.Position));
                    PopPosition();
                }

                return rawData;
            }
        }

        public Int64 PushPosition()
        {
            positionStack.Push(Position);
            return Position;
        }

        public Int64 PopPosition()
        {
            // Der akt. Wert
            Int64 retVal = -1;
            // nur ausführen wenn das Stream lebt.
            if (readStream != null)
            {
                // Muss die Positions von Anfang an abgreifen können..
                if (readStream.CanSeek == false) throw new System.IO.InvalidDataException(MultiLang.ml.ml_string(142, "stream must support seek") /* tumb:*/);

                // With an empty stack the result stays -1 and no seek happens, so an unmatched pop
                // leaves the position unchanged.
                if (positionStack.Count > 0) retVal = positionStack.Pop();
                // Direkt sprung wenn gültig..
                if (retVal >= 0)
                {
                    readStream.Seek(retVal, System.IO.SeekOrigin.Begin);
                }
            }
            return retVal;
        }

        public virtual Int32 Read(byte[] buffer)
        {
            return readStream.Read(buffer, 0, buffer.Length);
        }

        #endregion

        #region Get Funktionen

        public byte GetByte(out bool eof)
        {
            Int32 val = readStream.ReadByte();
            eof = false;
            // ReadByte returns -1 at the end, which the cast turns into 0xFF; callers must check
            // eof rather than the value.
            if (val == -1) eof = true;

            return (byte)val;
        }

        public Int16 GetWord()
        {
            // Low byte first: 0x34 then 0x12 gives 0x1234. There is no end-of-stream check, and a
            // missing byte reads as 0xFF.
            return (Int16)((byte)readStream.ReadByte() | ((byte)readStream.ReadByte() << 8));
        }

        public Int32 GetDWord()
        {
            return ((byte)readStream.ReadByte() | ((byte)readStream.ReadByte() << 8) | ((byte)readStream.ReadByte() << 16) | ((byte)readStream.ReadByte() << 24));
        }

        public byte GetBcdByte()
        {
            byte unValue = (byte)readStream.ReadByte();
            return (byte)Convertor.Bcd2ToByte(unValue, false);
        }

        public SByte GetBcdSByte()
        {
            byte unValue = (byte)readStream.ReadByte();
            return Convertor.Bcd2ToByte(unValue, true);
        }

        public int GetBcdWord()
        {
            int val = 0x7FFF;
            byte b1 = GetBcdByte();
            byte b2 = GetBcdByte();
            // A 0x7F from either byte leaves the 0x7FFF sentinel. Otherwise the second byte counts
            // hundreds, so b1 = 34 and b2 = 12 give 1234.
            if (b2 != 0x7F && b1 != 0x7F)
            {
                val = b2 * 100 + b1;
            }
            return val;
        }

        public int GetBcdDWord()
        {
            int val = 0x7FFFFFFF;
            int w1 = GetBcdWord();
            int w2 = GetBcdWord();
            // Same scheme one level up: w1 = 5678 and w2 = 1234 give 12345678, and a 0x7FFF
            // sentinel in either word yields 0x7FFFFFFF.
            if (w2 != 0x7FFF && w1 != 0x7FFF)
            {
                val = w2 * 10000 + w1;
            }
            return val;
        }

        #endregion

        #region Properties..

        /// <summary>
        /// Die restliche Länge im Stream.
        /// </summary>
        public Int64 RestLength { get { return (Length - Position); } }

        /// <summary>
        /// Die Länge des Streams
        /// </summary>
        public Int64 Length { get { return readStream.Length; } }

        /// <summary>
        /// Aktuelle Position im Stream.
        /// </summary>
        public Int64 Position
        {
            get
            {
                return readStream.Position;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Only the references are dropped and the stream stays open; any later call on this
            // reader dereferences the null fields.
            readStream = null;
            positionStack = null;
        }

        #endregion

        public void Close()
        {
            readStream.Close();
        }
    }
}
