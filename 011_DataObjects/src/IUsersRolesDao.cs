using System.Collections.Generic;
using BusinessObjects;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf User-Role-Kombination in der Datenbank
    /// </summary>
    public interface IUsersRolesDao
    {

        ///<summary>
        ///Kombination von User und Role laden
        ///</summary>
        IList<UsersRoles> GetUsersRoles();

        /// <summary>
        /// Kombination von User und Role aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>Liste von UsersRoless</returns>
        IList<UsersRoles> GetUsersRoles(string sortExpression);
    }
}
