using BusinessObjects;

namespace DataObjects
{
    /// <summary>
    /// Schnittstelle für den Zugriff auf CurrentUserRoleDao in der Datenbank
    /// </summary>
    public interface ICurrentUserRoleDao
    {

        CurrentUserRole GetCurrentUserRole(string name, string pw);

        ///<summary>
        ///prüft, ob von Anwender und Passwort vorhanden, mit verschlüsselndem Password
        /// </summary>
        bool CheckUserPasswordEncrypt(string name, string pw);

    }
}
