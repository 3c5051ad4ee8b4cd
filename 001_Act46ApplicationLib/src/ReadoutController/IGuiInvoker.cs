using System;

namespace Act46ApplicationLib.ReadoutController
{
	public interface IGuiInvoker
	{
		void Invoke(Action action_);
	}
}
