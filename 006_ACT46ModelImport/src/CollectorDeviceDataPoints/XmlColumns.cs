namespace ACT46ModelImport.CollectorDeviceDataPoints
{
    /// <summary>
    /// Définition des colonnes en format XML.
    /// </summary>
    public static class XmlColumns
    {
        /// <summary>
        /// Name du champ remote control (pour contrôle à distance).
        /// </summary>
        public const int REMOTE_CONTROL = 0;

        /// <summary>
        /// Name du champ identification du paramètrage du concentrateur.
        /// </summary>
        public const int PARAMETER_SET_IDENT = 1;
    }
}
