/*
 * Adds to IView a read-only DatenBankName string that callers can only query.
 */
namespace Act46FormsView
{
    public interface IDatenbankView : IView
    {
        string DatenBankName { get; }
    }
}
