/*
 * Adds to IView two read-only strings, UserName and PassWord, for callers to query.
 */
namespace Act46FormsView
{
    public interface ILoginView : IView
    {
        string UserName { get; }
        string PassWord { get; }
    }
}
