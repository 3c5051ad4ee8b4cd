/*
 * Byte-level transport contract: buffer and single-byte reads and writes, a position, a send
 * event, capability flags, and the underlying Stream.
 */
using System.IO;
using CommonTools.CommonHandlers;

namespace Communications.Common
{
	public interface ICommunication
	{
    event OnDataSendHandler OnDataSend;
		int  Read(out byte[] buffer);
	  void Write(byte[] buffer,int length);
		int  ReadByte();
		void WriteByte(byte value);
		long Position { get; set;}
		void BreakAsync();
		bool DataReady { get; }
		bool CanSeek { get; }
		bool CanReadAsync { get;}
		Stream Stream { get;}
  }
}
