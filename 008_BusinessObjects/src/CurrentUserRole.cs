/*
 * Holds one signed-in user's identity and role together with that role's permission flags, as a
 * single mutable object derived from BusinessObject. The constructor takes every value at once and
 * routes each one through its public property setter, so all fields are filled before the object
 * is returned. Every property is a plain read-write pair over its field with no checks, so any
 * holder of the object can later change a permission flag or the stored password.
 */
using System;

namespace BusinessObjects
{
    public class CurrentUserRole : BusinessObject
    {
        /// <summary>
        /// The user id and the role id are kept side by side. The eight bool fields below belong to
        /// the role named by roleId and roleName.
        /// </summary>
        private int userId;
        private String name;
        private String password;
        private int roleId;
        private String roleName;
        private String description;
        private bool anwenderLoeschen;
        private bool anwenderAnlegen;
        /// <summary>
        /// The field is spelled passworAendern, and its constructor parameter passwordaendern maps
        /// onto it.
        /// </summary>
        private bool passworAendern;
        private bool benutzerverwaltung;
        private bool auslesung;
        private bool datenExport;
        private bool einstellungAendern;
        private bool protokol;

        /// <summary>
        /// The eight bool parameters are positional and share one type, so swapping two of them
        /// still compiles but silently grants the wrong permission.
        /// </summary>
        public CurrentUserRole(int userid, String name, String password,
            int rolid, String rolename,
            String description,
            bool anwenderloeschen, bool anwenderanlegen, bool passwordaendern, bool benutzerverwaltung,
            bool auslesung, bool datenexport, bool einstellungaendern, bool protokol)
        {
            // The setters hold no logic, so assigning through the properties here has the same
            // effect as writing the fields directly.
            UserId = userid;
            Name = name;
            Password = password;
            RoleId = rolid;
            RoleName = rolename;
            Description = description;
            AnwenderLoeschen = anwenderloeschen;
            AnwenderAnlegen = anwenderanlegen;
            PassworAendern = passwordaendern;
            Benutzerverwaltung = benutzerverwaltung;
            Auslesung = auslesung;
            DatenExport = datenexport;
            EinstellungAendern = einstellungaendern;
            Protokol = protokol;
        }


        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// The password string is stored and returned exactly as the caller passed it, with no
        /// change made inside this class.
        /// </summary>
        public String Password
        {
            get { return password; }
            set { password = value; }
        }
        public int RoleId
        {
            get { return roleId; }
            set { roleId = value; }
        }
        public String RoleName
        {
            get { return roleName; }
            set { roleName = value; }
        }
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
        public bool AnwenderLoeschen
        {
            get { return anwenderLoeschen; }
            set { anwenderLoeschen = value; }
        }
        public bool AnwenderAnlegen
        {
            get { return anwenderAnlegen; }
            set { anwenderAnlegen = value; }
        }
        public bool PassworAendern
        {
            get { return passworAendern; }
            set { passworAendern = value; }
        }
        public bool Benutzerverwaltung
        {
            get { return benutzerverwaltung; }
            set { benutzerverwaltung = value; }
        }
        public bool Auslesung
        {
            get { return auslesung; }
            set { auslesung = value; }
        }
        public bool DatenExport
        {
            get { return datenExport; }
            set { datenExport = value; }
        }
        public bool EinstellungAendern
        {
            get { return einstellungAendern; }
            set { einstellungAendern = value; }
        }
        public bool Protokol
        {
            get { return protokol; }
            set { protokol = value; }
        }
    }
}
