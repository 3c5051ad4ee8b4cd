/*
 * Runs an action on a Windows Forms control's UI thread, inline if already there, else via a
 * blocking Control.Invoke.
 */
using System;
using System.Windows.Forms;

namespace Act46ApplicationLib.ReadoutController
{
	public class WinFormsInvoker : IGuiInvoker
	{
		private readonly Control _invokeOn;

		public WinFormsInvoker(Control invokeOn_)
		{
			_invokeOn = invokeOn_;
		}

		public void Invoke(Action action)
		{
			if(_invokeOn.InvokeRequired)
			{
				_invokeOn.Invoke(action);
			}
			else
			{
				action.Invoke();
			}
		}

	}
}
