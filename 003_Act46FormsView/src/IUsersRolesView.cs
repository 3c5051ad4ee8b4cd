/*
 * Adds to IView readable and writable UserId, UserName and RoleName members, plus a write-only
 * list of UsersRolesModel records.
 */
using Act46FormsModel.BusinessObjects;
using System.Collections.Generic;

namespace Act46FormsView
{
    public interface IUsersRolesView : IView
    {
        int UserId { get; set; }
        string UserName { get; set; }
        string RoleName { get; set; }

        IList<UsersRolesModel> UsersRolesModel { set; }
    }
}
