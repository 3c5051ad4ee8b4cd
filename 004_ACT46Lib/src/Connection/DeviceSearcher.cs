/*
 * Base class for connection searchers. A subclass implements SearchCore, which runs on a pool task
 * and reports each find through OnNewDeviceFound. It also implements Apply, which turns found
 * connection data into connection parameters.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ACT46Lib.Connection
{
	public class NewDeviceFoundEventArgs : EventArgs
	{
		internal NewDeviceFoundEventArgs(ConnectionData connectionData_)
		{
			ConnectionData = connectionData_;
		}

		public ConnectionData ConnectionData { get; private set; }
	}

	internal abstract class DeviceSearcher
	{
		public event EventHandler<NewDeviceFoundEventArgs> NewDeviceFound;

		public Task Search(CancellationToken cancellationToken_)
		{
			// If the token is already canceled when the task is scheduled, the task ends canceled
			// without running SearchCore.
			return Task.Factory.StartNew(() => SearchCore(cancellationToken_), cancellationToken_);
		}

		protected void OnNewDeviceFound(ConnectionData connectionData_)
		{
			var handler = NewDeviceFound;
			if (handler != null)
			{
				handler(this, new NewDeviceFoundEventArgs(connectionData_));
			}
		}

		protected abstract void SearchCore(CancellationToken cancellationToken_);
		public abstract ConnectionParameters Apply(ConnectionData connectionData_);
	}
}
