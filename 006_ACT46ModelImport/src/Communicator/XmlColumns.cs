namespace ACT46ModelImport.Communicator
{
    /// <summary>
    /// Définition des colonnes en format XML.
    /// </summary>
    public static class XmlColumns
    {
        /// <summary>
        /// Nom du champ name.
        /// </summary>
        public const int NAME = 0;

        /// <summary>
        /// Nom du champ formatId.
        /// </summary>
        public const int TYPE = 1;

        /// <summary>
        /// Nom du champ version.
        /// </summary>
        public const int VERSION = 2;

        /// <summary>
        /// Nom du champ SerialNumber.
        /// </summary>
        public const int SERIAL_NUMBER = 3;
        
    }
}
