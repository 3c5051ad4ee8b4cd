namespace Act46FormsModel.BusinessObjects
{
    /// <summary>
    /// Der angemeldete Benutzer mit den Rechten seiner Rolle
    /// </summary>
    public class UserRoleModel : RoleModel
    {
        public UserRoleModel(int userId, string name, string password, int roleId, string roleName, string description,
            bool anwenderLoeschen, bool anwenderAnlegen, bool passwordAendern, bool benutzerverwaltung, bool auslesung,
            bool datenExport, bool einstAendern, bool protokol)
        {
            UserId = userId;
            Name = name;
            Password = password;
            RoleId = roleId;
            RoleName = roleName;
            Description = description;
            AnwenderLoeschen = anwenderLoeschen;
            AnwenderAnlegen = anwenderAnlegen;
            PasswordAendern = passwordAendern;
            Benutzerverwaltung = benutzerverwaltung;
            Auslesung = auslesung;
            DatenExport = datenExport;
            EinstAendern = einstAendern;
            Protokol = protokol;
        }

        public int UserId { get; private set; }
        public string Name { get; private set; }
        public string Password { get; private set; }
    }
}
