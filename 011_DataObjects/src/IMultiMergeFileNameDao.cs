using System.Collections.Generic;
using BusinessObjects;

namespace DataObjects
{

    public interface IMultiMergeFileNameDao
    {
        /// <summary>
        /// MultiMergeFileNameData aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>MultiMergeFileNameData</returns>
        IList<MultiMergeFileNameData> GetDatas();

        /// <summary>
        /// MultiMergeFileNameData aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>MultiMergeFileNameData</returns>
        MultiMergeFileNameData GetData(int idxI_);

        /// <summary>
        /// MultiMergeFileNameData aus der aktuellen Datenbank laden.
        /// </summary>
        /// <returns>MultiMergeFileNameData</returns>
        MultiMergeFileNameData GetData(string fileNameS_);

        /// <summary>
        /// MultiMergeFileNameData in die Datenbank einfügen.
        /// </summary>
        /// <param name="multiMergeFileNameData_">MultiMergeFileNameData Objekt</param>
        void InsertData(MultiMergeFileNameData multiMergeFileNameData_);

        void InsertDatas(IList<MultiMergeFileNameData> multiMergeFileNameDatas_);

        void UpdateData(MultiMergeFileNameData multiMergeFileNameData_);

        void UpdateDatas(IList<MultiMergeFileNameData> multiMergeFileNameDatas_);
    }
}
