/*
 * Hooks for tracing raw buffers and transforming them on read and write; the write transformation
 * is given a per-byte write callback.
 */
using System;

namespace Communications.Comport
{
  public delegate void WriteByteHandler(byte value);

  public interface IBufferTransformer
  {
    void TraceRead(byte[] buffer, Int32 length);
    void TraceWrite(byte[] buffer, Int32 length);

    void ReadTransformation(byte[] bufferIn, ref Int32 bufferLength, out byte[] bufferOut);
    void WriteTransformation(ref byte[] buffer, ref Int32 bufferLength, WriteByteHandler writeByteHandler);
  }
}
