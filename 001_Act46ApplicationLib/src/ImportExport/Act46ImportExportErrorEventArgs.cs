/*
 * Event arguments carrying the message and title of an import or export error, both fixed at
 * construction.
 */
using System;

namespace Act46ApplicationLib.ImportExport
{
	public class Act46ImportExportErrorEventArgs : EventArgs
	{
		public Act46ImportExportErrorEventArgs(string message_, string title_)
		{
			this.Message = message_;
			this.Title = title_;
		}

		public string Message
		{
			get;
			private set;
		}

		public string Title
		{
			get;
			private set;
		}

	}
}
