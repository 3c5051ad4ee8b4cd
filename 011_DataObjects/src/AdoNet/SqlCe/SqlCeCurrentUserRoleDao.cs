/*
 * Logs a user in against the Users and Roles tables. The plain password is hashed with
 * Crypto.ActionEncrypt and compared in SQL with the stored value, and a matching row becomes a
 * CurrentUserRole holding the user's data and the role's permission flags.
 */
using System.Data;
using System.Text;
using BusinessObjects;
using Encryption;

namespace DataObjects.AdoNet.SqlCe
{
    public class SqlCeCurrentUserRoleDao : ICurrentUserRoleDao
    {
        /// <summary>
        /// Anwender mit seiner Rolle laden, wenn Name und Passwort stimmen, sonst null.
        /// </summary>
        public CurrentUserRole GetCurrentUserRole(string name, string pw)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT Users.UserId, Users.Name, Users.Password, Roles.*");
            sql.Append(" FROM Users INNER JOIN");
            sql.Append(" Roles ON Users.RoleId = Roles.RoleId");
            // Both name and hashed password must match. The inner join also drops users whose
            // RoleId has no Roles row, so they get null as well.
            sql.Append(" WHERE (Users.Name = @Name) AND (Users.Password = @Password)");

            DataRow row = Db.GetDataRow(sql.ToString(), name, Crypto.ActionEncrypt(pw));

            if (row == null) return null;

            // Each permission is read with bool.Parse on the column's text, so a NULL flag throws
            // instead of counting as false.
            return new CurrentUserRole(int.Parse(row["UserId"].ToString()), row["Name"].ToString(), row["Password"].ToString(),
                int.Parse(row["RoleId"].ToString()), row["Rolename"].ToString(), row["Description"].ToString(),
                bool.Parse(row["AnwenderLoeschen"].ToString()), bool.Parse(row["AnwenderAnlegen"].ToString()),
                bool.Parse(row["PasswordAendern"].ToString()), bool.Parse(row["BenutzerVerwaltung"].ToString()),
                bool.Parse(row["Auslesung"].ToString()), bool.Parse(row["DatenExport"].ToString()),
                bool.Parse(row["EinstAendern"].ToString()), bool.Parse(row["Protokoll"].ToString()));
        }

        /// <summary>
        /// prüft, ob von Anwender und Passwort vorhanden, mit verschlüsselndem Password
        /// </summary>
        public bool CheckUserPasswordEncrypt(string name, string pw)
        {
            return GetCurrentUserRole(name, pw) != null;
        }
    }
}
