/*
 * Protocol contracts sharing one disposable base for command-and-data send and receive,
 * specialised for either a synchronous or an asynchronous communication transport.
 */
using System;

namespace Communications.Common
{
  public interface IProtocol : IProtocolBase
  {
		ICommunication Communication { get; set;}
  }

	public interface IProtocolAsync : IProtocolBase, IAsync
	{
		ICommunicationAsync Communication { get; set; }
	}

	public interface IProtocolBase : IDisposable
	{
	  object Receive(out int commandOut, out object dataOut);
	  void   Send(int commandIn,object dataIn);
		void BreakAsync();
		bool DataReady { get;}
		bool CanAsyncRead { get;}
		int  Id { get; }
	}
}
