/*
 * Adds to IView three string members that can be both read and written.
 */
namespace Act46FormsView
{
    public interface IUserRoleView : IView
    {
        string NameUr { get; set; }
        string PasswordUr { get; set; }
        string RoleNameUr { get; set; }
    }
}
