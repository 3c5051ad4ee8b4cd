/*
 * Holds one source file name with its index and, optionally, the table it belongs to, as a
 * business object. It can be built field by field or from an index-name pair such as a dictionary
 * entry; the pair form leaves TableId at 0.
 */
using System;
using System.Collections.Generic;

namespace BusinessObjects
{
    public class MultiMergeFileNameData : BusinessObject
    {
        public MultiMergeFileNameData(Int32 tableIdI_, Int32 fileNameIdxI_, string fileNameS_)
        {
            TableId=tableIdI_;
            FileNameIdx=fileNameIdxI_;
            FileName=fileNameS_;
        }

        public MultiMergeFileNameData(Int32 fileNameIdxI_, string fileNameS_)
        {
            SetCtorValues(fileNameIdxI_, fileNameS_);
        }

        /// <summary>
        /// Key becomes FileNameIdx and Value becomes FileName.
        /// </summary>
        public MultiMergeFileNameData(KeyValuePair<Int32, string> keyValuePair_)
        {
            SetCtorValues(keyValuePair_.Key, keyValuePair_.Value);
        }

        private void SetCtorValues(Int32 fileNameIdxI_, string fileNameS_)
        {
            FileNameIdx = fileNameIdxI_;
            FileName = fileNameS_;
        }

        public Int32 TableId { get; set; }

        public Int32 FileNameIdx { get; set; }

        public string FileName { get; set; }
    }
}
