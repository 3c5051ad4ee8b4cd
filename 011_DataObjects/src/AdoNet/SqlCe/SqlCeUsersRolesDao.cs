using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BusinessObjects;

namespace DataObjects.AdoNet.SqlCe
{
	public class SqlCeUsersRolesDao : IUsersRolesDao
    {
       
        /// <summary>
        /// Kombination von User und Role aus der aktuellen Datenbank laden.
        /// Für Superuser und Hersteller wird das Ergebnis ausgeschlossen. Die dürfen nicht 
        /// zugewiesen werden.
        /// </summary>
        /// <returns>Liste von Kombination von Usern und Roles</returns>
        public IList<UsersRoles> GetUsersRoles()
        {
            return GetUsersRoles(" Name ASC");
        }

        /// <summary>
        /// Kombination von User und Role aus der aktuellen Datenbank laden.
        /// Für Superuser und Hersteller wird das Ergebnis ausgeschlossen. Die dürfen nicht 
        /// zugewiesen werden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>Liste von Kombination von Usern und Roles</returns>
        public IList<UsersRoles> GetUsersRoles(string sortExpression)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT Users.UserId, Users.Name, ");
            sql.Append("  Roles.Rolename");

            sql.Append(" FROM Roles INNER JOIN ");
            sql.Append("  Users ON Roles.RoleId = Users.RoleId");

            //Superuser und Hersteller sollen nicht angezeigt werden
            sql.Append(" WHERE (NOT (Roles.Rolename = N'Hersteller'))");
            sql.Append(" AND (NOT (Roles.Rolename = N'Superuser'))");

            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }

            DataTable dt = Db.GetDataTable(sql.ToString());

            return MakeRoles(dt);
        }

        //Hilfsmethoden für lokale Funktionen

        private IList<UsersRoles> MakeRoles(DataTable dt)
        {
            return
                (from DataRow row in dt.Rows select MakeRole(row)).ToList();
        }

        UsersRoles MakeRole(DataRow row)
        {

            var id = int.Parse(row["UserId"].ToString());
            var name = row["Name"].ToString();
            var role = row["Rolename"].ToString();

            return new UsersRoles(id, name, role);
        }
    }
}
