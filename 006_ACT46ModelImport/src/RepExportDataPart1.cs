using BusinessObjects;
using CommonTools;
using System;

namespace ACT46ModelImport
{
    /// <summary>
    /// enthält die Datenbestandteile für den Report RepPart1Date für
    /// die Datenübergabe an das die Logik zum Schreiben der Daten.
    /// Diese Daten werden mit Hilfe einer Instanz einer Klasse gekapselt.
    /// </summary>
    public class RepExportDataPart1
    {
        private String file;
        private int deviceId;
        private int fabricationNo;
        private int softwareVersion;
        private DateTime date;
        private int dayOfWeek;
        private TimeOfDay time;
        private int operatingHours;
        private int errorCode;
        private DateTime errorDate;
        private TimeOfDay errorTime;
        private int numberOfDev;
        private String type;

        private DateTime currDate = new DateTime();

        /// <summary>
        /// Liefert eine neue Instanz der Datenklasse RepPart1Data
        /// </summary>
        /// <param name="currDate">
        /// Meldezeitpunkt des Reports
        /// </param>
        /// <param name="deviceCount">
        /// Anzahl der Endgeräte des Sammlers (Anzahl Spalten im Report)
        /// </param>
        public RepExportDataPart1(DateTime currDate, int deviceCount)
        {
            this.currDate = currDate;
            this.date = new DateTime(currDate.Year, currDate.Month, currDate.Day);
            this.dayOfWeek = (int)this.date.DayOfWeek;
            if (this.dayOfWeek == 0) this.dayOfWeek = 7;
            this.time = new TimeOfDay(currDate);
            this.errorTime = TimeOfDay.ErrorTime;
            this.numberOfDev = deviceCount;
            this.type = "W"; // WirelessM-Bus: wir lesen immer einzeln
        }

        /// <summary>
        /// Setzt dieses Objekt anhand der vorgegebenen Parameter auf die
        /// Werte des zu exportierenden Geräts.
        /// </summary>
        /// <param name="devicePackage">
        /// Enthält die Daten des zu exportierenden DataEntry
        /// </param>
        public void Load(DevicePackage devicePackage)
        {
            deviceId = Convert.ToInt32( devicePackage.DeviceNumber);
            fabricationNo = devicePackage.SerialNumber;
            softwareVersion = devicePackage.SoftwareVersion;
            operatingHours = devicePackage.OperatingHours;
            errorCode = devicePackage.Status;
            errorDate = devicePackage.ErrorDate;
        }
        /// <summary>
        /// Reportname mit Meldezeitpunkt
        /// </summary>
        /// <param name="dateTime">Meldezeitpunkt</param>
        /// <returns></returns>
        public static string GetFileName(DateTime dateTime)
        {
            return dateTime.ToString("yyyyMMddHHmm");
        }
        /// <summary>
        /// diese Eigenschaft enthält den Namen der zugehörigen Daten-
        /// datei, die mit Hilfe dieser Instanz exportiert werden kann.
        /// </summary>
        public string File
        {
            get { return this.file; }
            set { this.file = value; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die eindeutige Gerätenummer
        /// </summary>
        public int DeviceId
        {
            get { return this.deviceId; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Seriennummer des Geräts.
        /// </summary>
        public int FabricationNo
        {
            get { return this.fabricationNo; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Softwareversion des Geräts.
        /// </summary>
        public int SoftwareVersion
        {
            get { return this.softwareVersion; }
        }
        /// <summary>
        /// diese Eigenschaft enthält das Tagesdatum der Zeile (Spalte0)
        /// </summary>
        public DateTime Date
        {
            get { return this.date; }
        }
        /// <summary>
        /// diese Eigenschaft enthält das Wochentag der Zeile (Spalte1)
        /// Mo=1 bis So=7
        /// </summary>
        public int DayOfWeek
        {
            get { return this.dayOfWeek; }
        }
        /// <summary>
        /// diese Eigenschaft enthält die Uhrzeit der Zeile (Spalte2)
        /// </summary>
        public TimeOfDay Time
        {
            get { return this.time; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Betriebsstunden des Geräts.
        /// </summary>
        public int OperatingHours
        {
            get { return this.operatingHours; }
        }

        /// <summary>
        /// diese Eigenschaft enthält den vollständigen Fehlerstatus des Geräts.
        /// </summary>
        public int ErrorCode
        {
            get { return this.errorCode; }
        }

        /// <summary>
        /// diese Eigenschaft enthält das Datum, seit wann das Gerät im
        /// Fehlerstatus ist.
        /// </summary>
        public DateTime ErrorDate
        {
            get { return this.errorDate; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Uhrzeit, seit wann das Gerät im
        /// Fehlerstatus ist.
        /// </summary>
        public TimeOfDay ErrorTime
        {
            get { return this.errorTime; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Anzahl Geräte des Sammlers
        /// </summary>
        public int NumberOfDev
        {
            get { return this.numberOfDev; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Art der Datenübertragung:
        /// M = mobil, W = wire-gebunden.
        /// </summary>
        public String Type
        {
            get { return this.type; }
        }

    }
}
