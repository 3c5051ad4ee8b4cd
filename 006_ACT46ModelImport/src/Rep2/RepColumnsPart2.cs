namespace ACT46ModelImport.Rep2
{
    /// <summary>
    /// Différents indices des valeurs du rep2.
    /// </summary>
    public static class RepColumnsPart2
    {
        /// <summary>
        /// Colonne se trouvant le numéro d'identification de l'appareil.
        /// </summary>        
        public const int NUMBER = 0;

        /// <summary>
        /// Colonne se trouvant le numéro d'identification du noeud.
        /// </summary>    
        public const int NWNODE = 1;

        /// <summary>
        /// Colonne se trouvant la date de relevé des informations.
        /// </summary>        
        public const int READOUT_DATE = 2;

        /// <summary>
        /// Colonne se trouvant l'heure de relevé des informations.
        /// </summary>        
        public const int READOUT_TIME = 3;

        /// <summary>
        /// Colonne se trouvant l'identification de l'appareil.
        /// </summary>   
        public const int DEVICE_ID = 4;

        /// <summary>
        /// Colonne se trouvant le nom du fabriquant.
        /// </summary>   
        public const int MANUFACTURER = 5;
 
        /// <summary>
        /// Colonne se trouvant la version du software.
        /// </summary>        
        public const int SOFTWARE_VERSION = 6;

        /// <summary>
        /// Colonne se trouvant le code de l'erreur actuelle.
        /// </summary>   
        public const int ERROR_CODE = 7;

        /// <summary>
        /// Colonne se trouvant la date de l'erreur.
        /// </summary>        
        public const int ERROR_DATE = 8;

        /// <summary>
        /// Colonne se trouvant l'heure de l'erreur.
        /// </summary>        
        public const int ERROR_TIME = 9;

        /// <summary>
        /// Colonne se trouvant l'énergie cumulée.
        /// </summary>        
        public const int CUM_ENERGY = 10;

        /// <summary>
        /// Colonne se trouvant la dimension de l'énergie cumulée.
        /// </summary>        
        public const int DIM_CUM_ENERGY = 11;

        /// <summary>
        /// Colonne se trouvant le volume cumulé.
        /// </summary>        
        public const int CUM_VOLUME = 12;

        /// <summary>
        /// Colonne se trouvant la dimension du volume cumulé.
        /// </summary>        
        public const int DIM_CUM_VOLUME = 13;

        /// <summary>
        /// Colonne se trouvant le média (par défaut vaut 1: électricité).
        /// </summary>   
        public const int MEDIUM = 14;

        /// <summary>
        /// Colonne se trouvant la valeur de référence, à la fin de la journée sélectionnée.
        /// </summary>        
        public const int SET_DAY_VALUE = 15;

        /// <summary>
        /// Colonne se trouvant la dimension de la valeur de référence, à la fin de la journée sélectionnée.
        /// </summary>        
        public const int DIM_SET_DAY_VALUE = 16;

        /// <summary>
        /// Colonne se trouvant la date de la valeur de réference.
        /// </summary>        
        public const int SET_DAY_DATE = 17;

        /// <summary>
        /// Colonne se trouvant la date à laquelle les valeurs statistiques ont été calculées.
        /// </summary>        
        public const int STATISTIC_DATE = 18;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 1.
        /// </summary>        
        public const int STAT_VALUE1 = 19;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 2.
        /// </summary>        
        public const int STAT_VALUE2 = 20;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 3.
        /// </summary>        
        public const int STAT_VALUE3 = 21;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 4.
        /// </summary>        
        public const int STAT_VALUE4 = 22;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 5.
        /// </summary>        
        public const int STAT_VALUE5 = 23;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 6.
        /// </summary>        
        public const int STAT_VALUE6 = 24;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 7.
        /// </summary>        
        public const int STAT_VALUE7 = 25;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 8.
        /// </summary>        
        public const int STAT_VALUE8 = 26;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 9.
        /// </summary> 
        public const int STAT_VALUE9 = 27;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 10.
        /// </summary>        
        public const int STAT_VALUE10 = 28;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 11.
        /// </summary>        
        public const int STAT_VALUE11 = 29;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 12.
        /// </summary>        
        public const int STAT_VALUE12 = 30;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 13.
        /// </summary>        
        public const int STAT_VALUE13 = 31;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 14.
        /// </summary>        
        public const int STAT_VALUE14 = 32;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 15.
        /// </summary>        
        public const int STAT_VALUE15 = 33;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 16.
        /// </summary>        
        public const int STAT_VALUE16 = 34;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 17.
        /// </summary>        
        public const int STAT_VALUE17 = 35;

        /// <summary>
        /// Colonne se trouvant la valeur statistique de numéro 18.
        /// </summary>        
        public const int STAT_VALUE18 = 36;

        /// <summary>
        /// Colonne se trouvant la dimension des valeurs statistiques.
        /// </summary>   
        public const int DIM_OF_STAT = 37;

        /// <summary>
        /// Colonne se trouvant la valeur cumulée du tarif 1.
        /// </summary>        
        public const int CUM_VALUE_TARIFF1 = 38;

        /// <summary>
        /// Colonne se trouvant la dimension de la valeur cumulée du tarif 1.
        /// </summary>        
        public const int DIM_CUM_VALUE_TARIFF1 = 39;

        /// <summary>
        /// Colonne se trouvant la valeur de début de jour du tarif 1.
        /// </summary>        
        public const int SET_DAY_VALUE_TARIFF1 = 40;

        /// <summary>
        /// Colonne se trouvant la dimension de la valeur de début de jour du tarif 1.
        /// </summary>        
        public const int DIM_SET_DAY_VALUE_TARIFF1 = 41;
    }
}
