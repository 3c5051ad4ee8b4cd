using BusinessObjects;
using System.IO;

namespace ACT46ModelImport
{
    /// <summary>
    /// Interface définissant les méthodes devant être utilisées 
    /// dans toutes les classes d'importation des données.
    /// </summary>
    public interface IImport
    {
        /// <summary>
        /// Méthode pour récupérer les données à charger dans l'application.
        /// </summary>
        /// <param name="stream">Données à parser.</param>
        /// <returns>Collection de données importées</returns>
        DataCollection Parse(Stream stream);

        /// <summary>
        /// Méthode pour récupérer les filtres à appliquer sur la fenêtre d'importation de données.
        /// </summary>
        /// <returns>Filtres à appliquer sur la fenêtre d'importation de données.</returns>
        string GetFilterString();
    }
}
