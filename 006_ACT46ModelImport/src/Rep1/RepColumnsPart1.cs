namespace ACT46ModelImport.Rep1
{
    /// <summary>
    /// Différents indices des valeurs du rep 1.
    /// </summary>
    public static class RepColumnsPart1
    {
        /// <summary>
        /// Colonne se trouvant le fichier.
        /// </summary>        
        public const int FILE = 0;

        /// <summary>
        /// Colonne se trouvant l'id du module.
        /// </summary>        
        public const int DEVICE_ID = 1;

        /// <summary>
        /// Colonne se trouvant le numéro de fabrication.
        /// </summary>        
        public const int FABRICATION_NO = 2;

        /// <summary>
        /// Colonne se trouvant la version du firmware.
        /// </summary>        
        public const int SOFTWARE_VERSION = 3;

        /// <summary>
        /// Colonne se trouvant la date de relevé des informations.
        /// </summary>        
        public const int DATE = 4;

        /// <summary>
        /// Colonne se trouvant le jour de la semaine.
        /// </summary>        
        public const int DAY_OF_WEEK = 5;

        /// <summary>
        /// Colonne se trouvant l'heure du relevé.
        /// </summary>        
        public const int TIME = 6;

        /// <summary>
        /// Colonne se trouvant le nombre d'heures de fonctionnement.
        /// </summary>        
        public const int OPERATING_HOURS = 7;

        /// <summary>
        /// Colonne se trouvant le code d'erreur actuel.
        /// </summary>        
        public const int ERROR_CODE = 8;

        /// <summary>
        /// Colonne se trouvant la date de l'erreur.
        /// </summary>        
        public const int ERROR_DATE = 9;

        /// <summary>
        /// Colonne se trouvant l'heure du relevé de l'erreur.
        /// </summary>
        public const int ERROR_TIME = 10;

        /// <summary>
        /// Colonne se trouvant le nombre de dispositifs enregistrés.
        /// </summary>        
        public const int NUMBER_OF_DEV = 11;

        /// <summary>
        /// Colonne se trouvant le type du compteur situé dans la table deviceTemplate.
        /// </summary>        
        public const int TYPE = 12;
    }
}
