using System.Collections.Generic;
using BusinessObjects;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf MbusValue-Daten in der Datenbank
	/// </summary>
	public interface IMbusValueDao
	{
		/// <summary>
		/// MbusValue aus der aktuellen Datenbank laden.
		/// </summary>
		/// <returns>MbusValue</returns>
		IList<MbusValue> GetMbusValues();

        /// <summary>
		/// MbusValue aus der aktuellen Datenbank laden.
		/// </summary>
		/// <returns>MbusValue</returns>
        IList<MbusValue> GetMbusValues(string sortExpression);

		/// <summary>
		/// Geeigneten MbusValue-Id finden
		/// </summary>
		/// <returns>MbusValue</returns>
		MbusValue GetMbusValue(int id);

		/// <summary>
		/// Füge mbusValue_ in der Tabelle wieder oder update es.
		/// </summary>
		/// <param name="mbusValue_">mbusValue_</param>
		void StoreMbusValue(MbusValue mbusValue_);

        void StoreMbusValues(IList<MbusValue> listmbusValue_);

    }
}
