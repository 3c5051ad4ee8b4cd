/*
 * Reads the Roles table into Role objects and can reset the identity settings of RoleId. GetRoles
 * builds a SELECT with an optional ORDER BY, and GetRole looks up a single name after
 * quote-doubling it with EscapeLiteral. MakeRole reads the id, name and description plus eight
 * boolean columns, each through bool.Parse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BusinessObjects;

namespace DataObjects.AdoNet.SqlCe
{
    public class SqlCeRoleDao : IRoleDao
    {
        public IList<Role> GetRoles()
        {
            // The default sort is RoleId ascending.
            return GetRoles("RoleId ASC");
        }


        public IList<Role> GetRoles(string sortExpression)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" Select * FROM Roles");

            // A null or empty sortExpression means no ORDER BY; any other text is appended
            // verbatim.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                sql.Append(" ORDER BY " + sortExpression);
            }


            DataTable dt = Db.GetDataTable(sql.ToString());

            return MakeRoles(dt);
        }

        public Role GetRole(string rolename)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT * ");
            sql.Append("   FROM Roles");
            // EscapeLiteral doubles each single quote, so a'b becomes 'a''b' inside the literal.
            sql.Append("  WHERE Rolename = '" + EscapeLiteral(rolename) + "'");

            DataRow row = Db.GetDataRow(sql.ToString());

            if (row == null) return null;


            return MakeRole(row);
        }

        /// <summary>
        /// The integers are inserted as written, so (1,1) produces ALTER TABLE Roles ALTER COLUMN
        /// RoleId IDENTITY (1,1). Returns the result of Db.Update, or 0 if it throws.
        /// </summary>
        public int ResetIdentityColumnRolesTo0(int start, int increment)
        {
            var sql = new StringBuilder();
            sql.Append($"ALTER TABLE Roles ALTER COLUMN RoleId IDENTITY ({start},{increment})");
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
            // Null becomes an empty string, then every ' is doubled.
            return (value ?? string.Empty).Replace("'", "''");
        }

        private IList<Role> MakeRoles(DataTable dt)
        {
            return
                (from DataRow row in dt.Rows select MakeRole(row)).ToList();
        }

        Role MakeRole(DataRow row)
        {

            // bool.Parse in the lines below accepts only True or False (any case), so a DBNull or
            // other text in a permission column throws.
            int iId = int.Parse(row["RoleId"].ToString());
            string sRolename = row["Rolename"].ToString();
            string sDescription = row["Description"].ToString();
            bool bAnwenderLoeschen = bool.Parse(row["AnwenderLoeschen"].ToString());
            bool bAnwenderAnlegen = bool.Parse(row["AnwenderAnlegen"].ToString());
            bool bPasswordAendern = bool.Parse(row["PasswordAendern"].ToString());
            bool bBenutzerVerwaltung = bool.Parse(row["BenutzerVerwaltung"].ToString());
            bool bAuslesung = bool.Parse(row["Auslesung"].ToString());
            bool bDatenExport = bool.Parse(row["DatenExport"].ToString());
            bool bEinstAendern = bool.Parse(row["EinstAendern"].ToString());
            bool bProtokoll = bool.Parse(row["Protokoll"].ToString());

            return new Role(iId, sRolename, sDescription, bAnwenderLoeschen, bAnwenderAnlegen, bPasswordAendern,
                bBenutzerVerwaltung, bAuslesung, bDatenExport, bEinstAendern, bProtokoll);
        }
    }
}
