/*
 * Holds one raw-data row: its id, the object package id, a timestamp and the data as a string.
 * Mapper copies it in both directions.
 */
using System;

namespace Act46FormsModel.BusinessObjects
{
    public class RawDataModel
    {
        public RawDataModel()
        { }

        private int rawdatenid;
        public int Rawdatenid
        {
            get { return rawdatenid; }
            set { rawdatenid = value; }
        }
        private int objectpackageid;
        public int Objectpackageid
        {
            get { return objectpackageid; }
            set { objectpackageid = value; }
        }
        /// <summary>
        /// The property is spelled TimStamp while the transfer type uses TimeStamp, and Mapper
        /// bridges the two.
        /// </summary>
        private DateTime timeStamp;
        public DateTime TimStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
        private string daten = "";
        public string Daten
        {
            get { return daten; }
            set { daten = value; }
        }
    }
}
