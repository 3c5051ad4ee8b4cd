/*
 * Declares a contract for turning an object into a string and restoring it.
 */
namespace CommonTools
{
	public interface IDataExchange
	{
		string ToExString();
		void LoadFromString(string data);
	}
}
