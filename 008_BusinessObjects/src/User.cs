/*
 * Represents an application user with an ID, a name, a password and a role ID. The parameterless
 * constructor attaches rules for both IDs and for a required, length-limited name and password.
 * The other constructors chain to it, so every User carries these rules.
 */
using System;
using BusinessObjects.BusinessRules;

namespace BusinessObjects
{
    public class User : BusinessObject
    {
        private int userId;
        private string name;
        private string password;
        private int roleId;

        #region Original Constructors

        public User()
        {
            // Name and Password each get a required rule and a length rule with bounds 1 and 100.
            // A 101-character name, for example, falls outside those bounds.
            AddRule(new ValidateId("UserId"));
            AddRule(new ValidateRequired("Name"));
            AddRule(new ValidateLength("Name", 1, 100));
            AddRule(new ValidateRequired("Password"));
            AddRule(new ValidateLength("Password", 1, 100));
            AddRule(new ValidateId("RoleId"));
        }

        public User(int userid, String name, String password,int roleid)
            : this()
        {
            this.UserId = userid;
            this.Name = name;
            this.Password = password;
            this.RoleId = roleid;
        }

        /// <summary>
        /// UserId is not set here, so it stays 0.
        /// </summary>
        public User(String name, String password, int roleid)
            : this()
        {
            this.Name = name;
            this.Password = password;
            this.RoleId = roleid;
        }
        #endregion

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

        public String Password
        {
            get { return this.password; }
            // The password is stored as the given string; this class does not transform it.
            set { this.password = value; }
        }

        public int RoleId
        {
            get { return this.roleId; }
            set { this.roleId = value; }
        }

        #endregion
    }
}
