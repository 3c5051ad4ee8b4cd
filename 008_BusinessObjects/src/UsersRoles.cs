/*
 * Pairs a user's ID and name with a role name for display in user management. It has only the full
 * constructor and attaches no rules.
 */
using System;


namespace BusinessObjects
{
    /// <summary>
    /// Object for Usermanagement to display Users with their roles
    /// </summary>
    public class UsersRoles : BusinessObject
    {
        private int userId;
        private string name;
        private string roleName;

        /// <summary>
        /// There is no parameterless constructor, so every instance must be built with all three
        /// values.
        /// </summary>
        public UsersRoles(int userid, string name, string rolename)
        {
            this.UserId = userid;
            this.Name = name;
            this.RoleName = rolename; 
        }

        #region Original Properties

        public int UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }

        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

   

        public String RoleName
        {
            get { return this.roleName; }
            set { this.roleName = value; }
        }

        #endregion
    }
}
