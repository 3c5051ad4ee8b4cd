/*
 * Holds a role: its ID, name, description, a set of boolean permission flags and a list of the
 * users assigned to it. The parameterless constructor creates an empty user list and attaches an
 * ID rule for RoleId. The full constructor copies the given values into the properties. No code
 * here links one flag to another.
 */
using System;
using System.Collections.Generic;
using BusinessObjects.BusinessRules;


namespace BusinessObjects
{
    public class Role:BusinessObject
    {
        /// <summary>
        /// Becomes an empty List&lt;User&gt; when the parameterless constructor runs; the setter
        /// replaces the whole list.
        /// </summary>
        private IList<User> users;
        private int roleId;
        private string roleName;
        private string description;
        /// <summary>
        /// Each permission flag is read and written on its own, so setting Benutzerverwaltung, for
        /// example, leaves AnwenderAnlegen unchanged.
        /// </summary>
        private bool anwenderLoeschen;
        private bool anwenderAnlegen;
        private bool passworAendern;
        private bool benutzerverwaltung;
        private bool auslesung;
        private bool datenExport;
        private bool einstellungAendern;
        private bool protokol;

        #region Original Constructors

        public Role()
        {
            Users = new List<User>();

            // The property is named by a string, not by reference, so if RoleId is renamed, this
            // string must be updated too.
            AddRule(new ValidateId("RoleId"));
        }

        public Role(int roleid, String rolename, String description, bool anwenderloeschen, bool anwenderanlegen, bool passwordaendern,
            bool benutzerverwaltung, bool auslesung, bool datenexport, bool einstaendern, bool protokol) : this()
        {
            // Values are stored exactly as given, with no checks on the ID or the name.
            this.RoleId = roleid;
            this.RoleName = rolename;
            this.Description = description;
            this.AnwenderLoeschen = anwenderloeschen;
            this.AnwenderAnlegen = anwenderanlegen;
            this.PassworAendern = passwordaendern;
            this.Benutzerverwaltung = benutzerverwaltung;
            this.Auslesung = auslesung;
            this.DatenExport = datenexport;
            this.EinstellungAendern = einstaendern;
            this.Protokol = protokol;
        }

        #endregion

        #region Original Properties

        public IList<User> Users
        {
            // Returns the list itself, so a caller that adds or removes users changes this role's
            // list directly.
            get { return users; }
            set { users = value; }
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

        #endregion
    }
}
