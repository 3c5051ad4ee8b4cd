/*
 * Manages the Users table: listing, lookups by id, name or role, existence checks, inserts,
 * deletes, password updates and a reset of the UserId identity settings. String values placed in
 * hand-built SQL go through EscapeLiteral, which doubles quotes, or through Db.Escape. Passwords
 * pass through Crypto.ActionEncrypt before they are inserted or updated. Rows are mapped by
 * MakeUsers and MakeUser, which read only UserId, Name, Password and RoleId. The delete,
 * identity-reset and password-update methods turn any exception into 0, while InsertUser does not
 * catch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Encryption;
using BusinessObjects;

namespace DataObjects.AdoNet.SqlCe
{
    public class SqlCeUserDao : IUserDao
    {
        /// <summary>
        /// Nutzer aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>Liste von Usern</returns>
        public IList<User> GetUsers()
        {
            // The default sort is UserId ascending.
            return GetUsers("UserId ASC");
        }

        /// <summary>
        /// Nutzer aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>Liste von Usern</returns>
        public IList<User> GetUsers(string sortExpression)
        {
            StringBuilder sql = new StringBuilder();
            //Hersteller soll nicht angezeigt werden
            sql.Append(" Select * FROM Users");
            // Joins Roles so that rows whose role is named Hersteller can be excluded. Because the
            // join returns columns from both tables, a sort column that exists in both, such as
            // RoleId, needs a table prefix.
            sql.Append(" INNER JOIN Roles ON Users.RoleId = Roles.RoleId ");
            sql.Append("WHERE (NOT (Roles.Rolename = N'Hersteller'))");

            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }
            

            DataTable dt = Db.GetDataTable(sql.ToString());

            return MakeUsers(dt);
        }

        public IList<User> GetUsersByRole(string roleName)
        {
            // A null or empty role name returns null, not an empty list.
            if (string.IsNullOrEmpty(roleName))
            {
                return null;
            }

            StringBuilder sql = new StringBuilder();


            // Selects only the columns MakeUser reads, plus Rolename. Results are ordered by user
            // name.
            sql.Append("SELECT Users.UserId, Users.Name, Users.Password, Users.RoleId, Roles.Rolename ");

            sql.Append(" FROM Roles INNER JOIN ");
            sql.Append(" Users ON Roles.RoleId = Users.RoleId ");
            sql.Append(" WHERE (Roles.Rolename = N'" + EscapeLiteral(roleName) + "')");

            sql.Append(" ORDER BY Users.Name ASC");

            DataTable dt = Db.GetDataTable(sql.ToString());

            return MakeUsers(dt);
        }



        public User GetUser(int userId)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT * ");
            sql.Append("   FROM Users");
            // userId is an int, so it goes into the SQL unquoted.
            sql.Append("  WHERE UserId = " + userId);

            DataRow row = Db.GetDataRow(sql.ToString());

            if (row == null)
            {
                return null;
            }

            return MakeUser(row);
        }

        public User GetUser(string name)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT * ");
            sql.Append("   FROM Users");
            sql.Append("  WHERE Name = '" + EscapeLiteral(name) + "'");

            DataRow row = Db.GetDataRow(sql.ToString());

            if (row == null) return null;

            return MakeUser(row);
        }

        public bool CheckUserExists(string user)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM Users");
            sql.Append(" Where Name = '" + EscapeLiteral(user) + "'");

            DataTable dt = Db.GetDataTable(sql.ToString());


            // Returns true when at least one row has this name. MakeUsers still maps every row
            // first, so a row that fails to parse throws here.
            MakeUsers(dt);
            if (dt.Rows.Count >= 1)
            {
                return true;
            }
            return false;
        }

        public bool CheckNameBenutzerklasse(string user, string klasse)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT Users.Name, Roles.Rolename");
            sql.Append(" FROM Users INNER JOIN");
            sql.Append(" Roles ON Users.RoleId = Roles.RoleId");
            // Returns true when a user with this name has the role named klasse. The N prefix
            // marks the literals as Unicode.
            sql.Append(" WHERE  (Roles.Rolename = N'" + EscapeLiteral(klasse) + "') AND (Users.Name = N'" + EscapeLiteral(user) + "')");

            DataRow row = Db.GetDataRow(sql.ToString());

            if (row == null)
            {
                return false;
            }
            return true;
        } 


        public void InsertUser(User user)
        {
			StringBuilder sql = new StringBuilder();

            sql.Append(" INSERT INTO Users (Name, Password, RoleId) ");
            sql.Append("  VALUES( " + Db.Escape(user.Name) + ", ");
            // Stores the output of Crypto.ActionEncrypt, not user.Password itself. RoleId is
            // appended unquoted.
            sql.Append("          " + Db.Escape(Crypto.ActionEncrypt(user.Password)) + ", ");
			sql.Append("          " + user.RoleId + ") ");

            var newId = Db.Insert(sql.ToString(), true);
            // The value returned by Db.Insert becomes the user's UserId.
            user.UserId = newId;
        }

        public int DeleteUsers(string likeuser)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" DELETE FROM Users  ");
            // Adds a trailing % to the pattern: test removes every name beginning with test, and
            // an empty string matches every non-null name. Since EscapeLiteral only doubles
            // quotes, % and _ inside likeuser still act as wildcards.
            sql.Append("  WHERE Name like  '" + EscapeLiteral(likeuser) + "%'");

            try
            {
                return Db.Update(sql.ToString());
            }
            catch
            {
                return 0;
            }
        }

        public int DeleteUsers()
        {
            StringBuilder sql = new StringBuilder();

            // Without a WHERE clause, this deletes every row in Users.
            sql.Append(" DELETE FROM Users  ");

            try
            {
                return Db.Update(sql.ToString());
            }
            catch
            {
                return 0;
            }
        }

        public int DeleteUser(string name)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" DELETE FROM Users  ");
            sql.Append("  WHERE Name =  '" + EscapeLiteral(name) + "'");

            try
            {
                return Db.Update(sql.ToString());
            }
            catch
            {
                return 0;
            }
        }

        public int ResetIdentityColumnUsersTo0(int start, int increment)
        {
            var sql = new StringBuilder();
            // With (1,1) this produces ALTER TABLE Users ALTER COLUMN UserId IDENTITY (1,1).
            // Returns the result of Db.Update, or 0 if it throws.
            sql.Append($"ALTER TABLE Users ALTER COLUMN UserId IDENTITY ({start},{increment})");
            try
            {
                return Db.Update(sql.ToString());
            }
            catch
            {
                return 0;
            }
            
        }

        /// <summary>
        /// Update UserPassword
        /// </summary>
        /// <param name="user"></param>
        /// <returns>1 wenn erfolgreich</returns>
        public int UpdateUserPassword(User user)
        {

            StringBuilder sql = new StringBuilder();
            sql.Append(" Update Users  ");
            // Matches on Name, so every row with that name gets the same new stored password. The
            // result is the value from Db.Update, or 0 on an exception.
            sql.Append(" SET Password = '" + EscapeLiteral(Crypto.ActionEncrypt(user.Password)) + "'");
            sql.Append(" WHERE Name =  '" + EscapeLiteral(user.Name) + "'");
            try
            {
                return Db.Update(sql.ToString());
            }
            catch
            {
                return 0;
            }
        }

        //Hilfsmethoden für lokale Funktionen

        private static string EscapeLiteral(string value)
        {
            // Null becomes an empty string, and every ' is doubled so the value stays inside one
            // quoted literal.
            return (value ?? string.Empty).Replace("'", "''");
        }

        private IList<User> MakeUsers(DataTable dt)
        {
            var users = new List<User>();
            foreach (DataRow row in dt.Rows)
            {
                users.Add(MakeUser(row));
            }
            return users;
        }

        User MakeUser(DataRow row)
        {

            // Ids are parsed from their string form, so a null or non-numeric value throws.
            var id = int.Parse(row["UserId"].ToString());
            var name = row["Name"].ToString();
            var password = row["Password"].ToString();
            var roleId = int.Parse(row["RoleId"].ToString());


            return new User(id, name, password, roleId);
        }
    }
}
