/*
 * Starts an asynchronous read whose incoming data is delivered through the OnDataRecieved event.
 */
using CommonTools.CommonHandlers;

namespace Communications.Common
{
	public interface IAsync
	{
		event OnDataRecievedHandler OnDataRecieved;
		void ReadAsyncStart();
	}
}
