/*
 * Runs actions synchronously on a WPF dispatcher's thread.
 */
using System;
using System.Windows.Threading;

namespace Act46ApplicationLib.ReadoutController
{
	public class DispatcherInvoker : IGuiInvoker
	{
		private readonly Dispatcher _dispatcher;
		public DispatcherInvoker(Dispatcher dispatcher_)
		{
			_dispatcher = dispatcher_;
		}

		public void Invoke(Action action_)
		{
			// When already on that thread, the action runs inline; otherwise Dispatcher.Invoke
			// blocks until the action completes there.
			if(_dispatcher.CheckAccess())
			{
				action_.Invoke();
			}
			else
			{
				_dispatcher.Invoke(action_);
			}
		}
	}
}
