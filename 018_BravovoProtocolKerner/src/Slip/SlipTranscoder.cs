using System;
using System.IO;
using System.Threading;

namespace Bravovo.Protocol.Kerner.Slip
{
    /// <summary>
    /// SLIP framing (RFC 1055) on a stream: END C0 closes a frame, ESC DB escapes C0 (DB DC) and DB (DB DD).
    /// </summary>
    public class SlipTranscoder
    {
        private const byte End = 0xC0;
        private const byte Esc = 0xDB;
        private const byte EscEnd = 0xDC;
        private const byte EscEsc = 0xDD;

        private readonly Stream _stream;
        private readonly MemoryStream _frame = new MemoryStream();
        private readonly byte[] _readBuffer = new byte[256];
        private int _readPosition;
        private int _readCount;

        public SlipTranscoder(Stream stream_)
        {
            _stream = stream_;
        }

        /// <summary>
        /// The last frame read, decoded, at position 0.
        /// </summary>
        public MemoryStream Frame
        {
            get { return _frame; }
        }

        /// <summary>
        /// Writes the rest of the payload as one frame; it begins with END too, to end any noise on the line.
        /// </summary>
        public void Write(Stream payload_)
        {
            var encoded = new MemoryStream();
            encoded.WriteByte(End);
            int b;
            while ((b = payload_.ReadByte()) != -1)
            {
                switch (b)
                {
                    case End:
                        encoded.WriteByte(Esc);
                        encoded.WriteByte(EscEnd);
                        break;
                    case Esc:
                        encoded.WriteByte(Esc);
                        encoded.WriteByte(EscEsc);
                        break;
                    default:
                        encoded.WriteByte((byte)b);
                        break;
                }
            }
            encoded.WriteByte(End);

            _stream.Write(encoded.GetBuffer(), 0, (int)encoded.Length);
            _stream.Flush();
        }

        /// <summary>
        /// Reads up to the next END into Frame. With skipEmptyFrames_ an END right after an END gives no frame.
        /// A read that fails after the token was cancelled (the stream closed by a stop) throws OperationCanceledException.
        /// </summary>
        public void ReadNextFrame(CancellationToken cancellationToken_, bool skipEmptyFrames_)
        {
            _frame.SetLength(0);
            var escaped = false;
            while (true)
            {
                var b = ReadByte(cancellationToken_);
                if (b == End)
                {
                    if (_frame.Length > 0 || !skipEmptyFrames_)
                        break;
                }
                else if (b == Esc)
                {
                    escaped = true;
                }
                else
                {
                    if (escaped)
                    {
                        // RFC 1055: any other byte after ESC is taken as it is
                        b = b == EscEnd ? End : b == EscEsc ? Esc : b;
                        escaped = false;
                    }
                    _frame.WriteByte(b);
                }
            }
            _frame.Position = 0;
        }

        private byte ReadByte(CancellationToken cancellationToken_)
        {
            if (_readPosition == _readCount)
            {
                cancellationToken_.ThrowIfCancellationRequested();
                try
                {
                    _readCount = _stream.Read(_readBuffer, 0, _readBuffer.Length);
                }
                catch (Exception ex)
                {
                    if (cancellationToken_.IsCancellationRequested)
                        throw new OperationCanceledException("Stream closed after cancellation.", ex, cancellationToken_);
                    throw;
                }
                _readPosition = 0;

                if (_readCount == 0)
                {
                    cancellationToken_.ThrowIfCancellationRequested();
                    throw new EndOfStreamException();
                }
            }
            return _readBuffer[_readPosition++];
        }
    }
}
