/*
 * Byte-sum checksum helpers plus a stream wrapper for writing frames. MbusStreamWriter writes raw
 * bytes, hex strings or single bytes to its stream. SaveCurrentStreamPosition marks a start;
 * CalculateChecksum later rereads from that mark up to the current position, sums those bytes, and
 * then restores the position. Both of those calls need a seekable stream.
 */
using System;
using System.IO;
using CommonTools;

namespace MbusLib
{
    public static class MbusStreamHelper
    {
        public static byte CalculateChecksum(byte[] buffer)
        {
            return CalculateChecksum(buffer, 0);
        }

        /// <summary>
        /// Adds the bytes from startPos to the end using byte arithmetic, so the sum wraps modulo
        /// 256; for example, 0xF0 and 0x20 give 0x10. An out-of-range start returns 0.
        /// </summary>
        public static byte CalculateChecksum(byte[] buffer, int startPos)
        {
            byte checkSum = 0;

            if ((startPos >= 0) &&
                (startPos < buffer.Length))
            {
                for (int i = startPos; i < buffer.Length; i++)
                {
                    byte data = buffer[i];
                    checkSum += data;
                }
            }
            return checkSum;
        }

    }

    public class MbusStreamWriter : IDisposable
    {
        Stream writeStream = null;
        /// <summary>
        /// -1 means no mark has been saved, and CalculateChecksum then starts from position 0.
        /// </summary>
        long savePosition = -1;

        public MbusStreamWriter(Stream readStream)
        {
            this.writeStream = readStream;
        }

        public MbusStreamWriter(byte[] buffer)
        {
            // A MemoryStream over the caller's array cannot grow, so writing past the array's
            // length throws.
            this.writeStream = new MemoryStream(buffer);
        }

        public void SaveCurrentStreamPosition()
        {
            if (writeStream != null)
            {
                if (writeStream.CanSeek == false)
                    throw new MbusStreamNotSupportSeek();

                savePosition = writeStream.Position;
            }
        }

        public byte CalculateChecksum()
        {
            byte checkSum = 0;
            if (writeStream != null)
            {
                if (writeStream.CanSeek == false)
                    throw new MbusStreamNotSupportSeek();

                long currentPosition = writeStream.Position;
                long startPosition = savePosition;
                if (startPosition < 0)
                    startPosition = 0;

                try
                {
                    long streamSize = currentPosition - startPosition;

                    // Accepts spans of 1 to 256 bytes. Example: a mark at 3 and a position of 10
                    // sum the seven bytes at offsets 3 to 9.
                    if (streamSize <= 0 || streamSize > 256)
                        throw new MbusWrongStreamPositionForChecksumCalculation(streamSize);

                    writeStream.Position = startPosition;
                    byte[] buffer = new byte[streamSize];

                    // The stream must also be readable; a MemoryStream built from a byte array is.
                    writeStream.Read(buffer, 0, (int)streamSize);
                    checkSum = MbusStreamHelper.CalculateChecksum(buffer);
                }
                finally
                {
                    // Restored in finally so later writes continue where they were, even when the
                    // size check throws.
                    writeStream.Position = currentPosition;
                }
            }
            return checkSum;
        }


        public MbusStreamWriter(string buffer)
        {
            // The hex text becomes a fixed-size memory stream of the decoded bytes.
            byte[] byteBuf = Convertor.HexStringToBytes(buffer);
            writeStream = new MemoryStream(byteBuf);
        }

        public virtual void Write(byte[] buffer)
        {
            writeStream.Write(buffer, 0, buffer.Length);
        }

        public virtual void Write(string buffer)
        {
            byte[] byteBuf = Convertor.HexStringToBytes(buffer);
            writeStream.Write(byteBuf, 0, byteBuf.Length);
        }

        public virtual void Write(byte data)
        {
            this.writeStream.WriteByte(data);
        }

        public long Length
        {
            get
            {
                // -1 signals that there is no stream.
                long length = -1;
                if (this.writeStream != null)
                {
                    length = writeStream.Length;
                }
                return length;
            }
        }

        public Stream WriteStream
        {
            get
            {
                return writeStream;
            }
        }


        /// <summary>
        /// Flushes and drops the stream reference without closing it, so the underlying stream
        /// stays open. Any later write through this instance fails.
        /// </summary>
        public void Dispose()
        {
            this.writeStream.Flush();
            this.writeStream = null;
        }
    }

}
