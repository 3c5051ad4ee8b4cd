using System.Collections.Generic;
using BusinessObjects;
using System.Data;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf Ahwdaten in der Datenbank
    /// </summary>
	public interface IAhwDao
	{
        /// <summary>
        /// Ahwdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>Ahwdaten</returns>
        IList<AhwDaten> GetAhwDaten(bool isMultiMergeDataBase = false);

        /// <summary>
        /// Ahwdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <returns>Ahwdaten</returns>
        IList<AhwDaten> GetAhwDaten(string sortExpression, bool isMultiMergeDataBase = false);

        IList<AhwDaten> GetAhwDaten(int iFile_Name_Idx);

        /// <summary>
        /// Ahwdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <param name="sortExpression">Ausdruck, nachc dem sortiert wird</param>
        /// <param name="empfangen">true oder false</param>
        /// <returns>Ahwdaten</returns>
        IList<AhwDaten> GetAhwDatenEmpfangen(string sortExpression, bool empfangen);
        /// <summary>
        /// Ahwdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>Ahwdaten</returns>
        IList<AhwDaten> GetAhwDatenEmpfangen();

        void RemoveAHWsNotWhere(int iFile_Name_Idx);

        /// <summary>
        /// Ahwdaten in die Datenbank einfügen.
        /// </summary>
        /// <param name="ahwdaten">Ahwdaten Objekt</param>
        void InsertAhw(AhwDaten ahwdaten);

        void InsertAhws(IList<AhwDaten> lstAhwdaten_);

        /// <summary>
        /// Ahwdaten aktualisieren.Nur Empfangen wird upgedatet.Darum in der upddate Methhode die csv
        /// Funktion nicht verwenden, sondern nur ausdrücklich angeben.Es wird nach gerätenummer upgedatet.
        /// </summary>
        /// <param name="ahwDaten">Ahwdaten Objekt</param>
        /// <returns>Anzahl der betroffenen Zeilen.</returns>
        int UpdateAhwEmpfangen(AhwDaten ahwDaten);

        int UpdateAhwListEmpfangen(IList<AhwDaten> ahwdaten);

        /// <summary>
        /// Prüfen ob in Ahwdaten in der Datenbank vorhanden ist.
        /// Es wird über Geraetenummer und Auft geprüft.
        /// </summary>
        /// <param name="geraetenr">geraetenr</param>
        /// <param name="titel">titel</param>
        /// <returns>Anzahl der betroffenen Zeilen.</returns>
        bool CheckDatensatzExists(string geraetenr, string titel);

        /// <summary>
        /// AhwDaten DataTable laden.
        /// </summary>
        /// <returns>DataTable</returns>
        DataTable GetAhwDataTable();

        /// <summary>
        /// AhwDaten DataSet laden.
        /// </summary>
        /// <returns>DataTable</returns>
        DataSet GetAhwDataSet();

        ///<summary>
        ///Erstellt eine Liste mit Ahwdaten aus der uebergebenen DataTable.
        /// </summary>
        IList<AhwDaten> MakeAhws(DataTable dt, bool isMultiMergeDataBase = false);
    }
}
