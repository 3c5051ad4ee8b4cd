/*
 * Wraps the two NetworkStreams of a Qlog5.LoopbackPair in End streams, a Host end for the program
 * and a Device end for the collector. End forwards reads and writes to its NetworkStream, turns a
 * socket read timeout into TimeoutException, sleeps Lag milliseconds before each write and drops
 * the bytes while Silent is set. Disposing the line disposes the pair.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Act46.Tests.WalkBy
{
    // A line between the program and the collector stand-in, over TCP on the loopback interface. Each end reads
    // as a serial port's stream does: a read timeout gives a TimeoutException. An end can answer late or fall silent.
    internal sealed class SerialLine : IDisposable
    {
        private readonly Qlog5.LoopbackPair _pair = new Qlog5.LoopbackPair();

        public SerialLine()
        {
            Host = new End(_pair.Host);
            Device = new End(_pair.Device);
        }

        public End Host { get; private set; }

        public End Device { get; private set; }

        public void Dispose()
        {
            _pair.Dispose();
        }

        internal sealed class End : Stream
        {
            /// <summary>
            /// Timeouts set through ReadTimeout and WriteTimeout below go straight to this stream.
            /// </summary>
            private readonly NetworkStream _stream;

            public End(NetworkStream stream_)
            {
                _stream = stream_;
            }

            // What is written while silent is dropped
            public volatile bool Silent;

            // Milliseconds each write waits
            public volatile int Lag;

            /// <summary>
            /// Only timeouts are translated: an IOException whose inner SocketException is
            /// WouldBlock or TimedOut becomes a TimeoutException, as a serial port throws; any
            /// other IOException is rethrown unchanged.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                try
                {
                    return _stream.Read(buffer, offset, count);
                }
                catch (IOException ex)
                {
                    var socketException = ex.InnerException as SocketException;
                    if (socketException != null && (socketException.SocketErrorCode == SocketError.WouldBlock || socketException.SocketErrorCode == SocketError.TimedOut))
                        throw new TimeoutException();
                    throw;
                }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // The sleep comes before the Silent check, so even a dropped write takes Lag
                // milliseconds.
                Thread.Sleep(Lag);
                if (!Silent)
                    _stream.Write(buffer, offset, count);
            }

            public override void Flush() { _stream.Flush(); }
            public override bool CanRead { get { return true; } }
            public override bool CanWrite { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanTimeout { get { return true; } }
            public override int ReadTimeout { get { return _stream.ReadTimeout; } set { _stream.ReadTimeout = value; } }
            public override int WriteTimeout { get { return _stream.WriteTimeout; } set { _stream.WriteTimeout = value; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }

            /// <summary>
            /// Close on the End, as the hang-up test calls it, reaches this with disposing true and
            /// closes the NetworkStream.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    _stream.Close();
                base.Dispose(disposing);
            }
        }
    }
}
