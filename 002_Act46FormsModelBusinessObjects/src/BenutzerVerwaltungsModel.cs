/*
 * Plain data holder: each property reads and writes its backing field directly, with no checks, so
 * null or empty strings pass through unchanged.
 */
namespace Act46FormsModel.BusinessObjects
{
    public class BenutzerVerwaltungsModel
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string password;

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        private string klasse;

        public string Klasse
        {
            get { return klasse; }
            set { klasse = value; }
        }

        /// <summary>
        /// These flags default to false, so a new instance grants no delete, create or change right
        /// until each one is set.
        /// </summary>
        private bool loeschen;
        private bool anlegen;
        private bool aendern;

        public bool Loeschen
        {
            set { loeschen = value; }
            get { return loeschen; }
        }

        public bool Anlegen
        {
            set { anlegen = value; }
            get { return anlegen; }
        }

        public bool Aendern
        {
            set { aendern = value; }
            get { return aendern; }
        }
    }
}
