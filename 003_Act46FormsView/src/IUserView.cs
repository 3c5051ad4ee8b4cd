/*
 * Adds to IView four members that can be both read and written, two of type int and two of type
 * string.
 */
namespace Act46FormsView
{
    public interface IUserView : IView
    {
        int UserId { get; set; }
        string NameView { get; set; }
        string Password { get; set; }
        int RoleId { get; set; }
    }
}
