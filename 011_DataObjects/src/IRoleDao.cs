using System.Collections.Generic;
using BusinessObjects;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf Role-Daten in der Datenbank
    /// </summary>
	public interface IRoleDao
    {

        IList<Role> GetRoles();

        /// <summary>
        /// Rollen aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>Liste von Rollen</returns>
        IList<Role> GetRoles(string sortExpression);

        Role GetRole(string rolename);

    }
}
