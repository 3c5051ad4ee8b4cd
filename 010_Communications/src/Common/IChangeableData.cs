/*
 * Exposes a settable Modified flag for marking or clearing pending changes.
 */
using CommonTools.CommonHandlers;

namespace Communications.Common
{
	public interface IChangeableData
	{
		bool Modified
		{
			get;
			set;
		}
	}
}
