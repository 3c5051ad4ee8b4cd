/*
 * Extends the asynchronous transport with open/close and a switch for ignoring received data.
 */
namespace Communications.Common
{
	public interface ICommunicationAsync : ICommunication, IAsync
	{
		bool Open();
		void Close();
		bool IgnoreReceivedData { get; set;}
	}
}
