using System.Collections.Generic;
using BusinessObjects;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf User-Daten in der Datenbank
    /// </summary>
	public interface IUserDao
    {
        /// <summary>
        /// Nutzer aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>Liste von Usern</returns>
        IList<User> GetUsers();

        /// <summary>
        /// Nutzer aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>Liste von Usern</returns>
        IList<User> GetUsers(string sortExpression);

        /// <summary>
        /// Nutzer aus der aktuellen Datenbank mit
        /// Filter auf Rolle laden.
        /// </summary>
        /// <param name="roleName">Role-Name</param>
        /// <returns>Liste von Usern</returns>
        IList<User> GetUsersByRole(string roleName);

        /// <summary>
        /// Nutzer aus der aktuellen Datenbank finden
        /// </summary>
        /// <param name="userId">UserId der gesucht wird</param>
        /// <returns>User</returns>
        User GetUser(int userId);

        /// <summary>
        /// Nutzer aus der aktuellen Datenbank finden
        /// </summary>
        /// <param name="name">Anwender der gesucht wird</param>
        /// <returns>User</returns>
        User GetUser(string name);
        bool CheckUserExists(string user);
        bool CheckNameBenutzerklasse(string user, string klasse);

        /// <summary>
        /// User User in die Datenbank einfügen.
        /// </summary>
        /// <param name="user">Nutzer Objekt</param>
        void InsertUser(User user);

        /// <summary>
        /// Anwender aus der Datenbank anhand like löschen
        /// </summary>
        /// <param name="likeuser">like user Name </param>
        int DeleteUsers(string likeuser);

        /// <summary>
        /// Anwender aus der Datenbank löchen
        /// </summary>
        int DeleteUsers();

        /// <summary>
        /// Einen bestimmen Anwender aus der Datenbank löchen
        /// </summary>
        /// <param name="name">Anwendername</param>
        int DeleteUser(string name);

        /// <summary>
        /// Identity Spalte wieder auf 0 setzen
        /// </summary>
        /// <param name="start">start</param>
        /// <param name="increment">increment</param>

        int ResetIdentityColumnUsersTo0(int start, int increment);

        /// <summary>
        /// Update UserPassword
        /// </summary>
        /// <param name="user"></param>
        /// <returns>1 wenn erfolgreich</returns>

        int UpdateUserPassword(User user);

    }
}
