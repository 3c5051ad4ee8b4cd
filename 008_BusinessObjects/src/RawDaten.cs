/*
 * Carries one raw data entry as a business object: the text in Daten, its TimeStamp, the id of the
 * object package it belongs to and its own Rawdatenid. Every property reads or writes one backing
 * field without checks.
 */
using System;

namespace BusinessObjects
{
    public class RawDaten : BusinessObject
    {
        private DateTime dateTime;

        private int rawdatenid;

        private int objectpackageid;

        private string daten;

        public RawDaten()
			: base()
		{
		}

        public RawDaten(int rawdatenid, int objectpackageid, DateTime dateTime, string daten)
			: this()
		{
            TimeStamp = dateTime;
            Rawdatenid = rawdatenid;
            Objectpackageid = objectpackageid;
            Daten = daten;
		}

        /// <summary>
        /// Omits the entry id, so Rawdatenid keeps its default of 0 until it is set through the
        /// property.
        /// </summary>
        public RawDaten(int objectpackageid, DateTime dateTime, string daten)
			: this()
		{
            TimeStamp = dateTime;
            Objectpackageid = objectpackageid;
            Daten = daten;
		}
        
        public int Rawdatenid
        {
            get { return rawdatenid;}
            set { rawdatenid=value;}
        }

        public int Objectpackageid
        {
            get { return objectpackageid;}
            set { objectpackageid=value;}
        }

        public string Daten
        {
            get { return daten;}
            set { daten=value;}
        }
        
        public DateTime TimeStamp
        {
            get { return dateTime; }
            set { dateTime = value; }
        }
    }
}
