using System.Collections.Generic;
using BusinessObjects;
using System.Data;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf Rawdaten in der Datenbank
    /// </summary>
	public interface IRawDataDao
    {
        /// <summary>
        /// Rawdaten aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>Rawdaten</returns>
        IList<RawDaten> GetRawDatens();

        void InsertRawData(RawDaten rawDaten);

        DataTable GetRawDataTable();
        DataSet GetRawDataSet();
    }
}
