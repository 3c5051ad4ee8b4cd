/*
 * Adds to IView a single write-only list through which UserModel records are passed in.
 */
using System.Collections.Generic;
using Act46FormsModel.BusinessObjects;

namespace Act46FormsView
{
    public interface IUsersView : IView
    {
        IList<UserModel> Users { set; }
    }
}
