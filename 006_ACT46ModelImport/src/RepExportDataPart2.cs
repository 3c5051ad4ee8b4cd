using BusinessObjects;
using CommonTools;
using System;

namespace ACT46ModelImport
{
    /// <summary>
    /// enthält die Datenbestandteile für den Report RepPart2Data für die
    /// Datenübergabe an das die Logik zum Schreiben der Daten. Diese
    /// Daten werden mit Hilfe einer Instanz einer Klasse gekapselt.
    /// </summary>
    public class RepExportDataPart2
    {

        private int number;
        private int nWNode;
        private DateTime readoutDate;
        private TimeOfDay readoutTime;
        private int deviceId;
        private int manufacturer;
        private int softwareVersion;
        private int errorCode;
        private DateTime errorDate;
        private TimeOfDay errorTime;
        private MeterValue cumEnergy;
        private String dimCumEnergy;
        private MeterValue cumVolume;
        private String dimCumVolume;
        private int medium;
        private MeterValue setDayValue;
        private String dimSetDayValue;
        private DateTime setDayDate;
        private DateTime statisticDate;
        private MeterValue statValue1;
        private MeterValue statValue2;
        private MeterValue statValue3;
        private MeterValue statValue4;
        private MeterValue statValue5;
        private MeterValue statValue6;
        private MeterValue statValue7;
        private MeterValue statValue8;
        private MeterValue statValue9;
        private MeterValue statValue10;
        private MeterValue statValue11;
        private MeterValue statValue12;
        private MeterValue statValue13;
        private MeterValue statValue14 = null;
        private MeterValue statValue15 = null;
        private MeterValue statValue16 = null;
        private MeterValue statValue17 = null;
        private MeterValue statValue18 = null;
        private String dimOfStat;
        private MeterValue cumValueTariff1 = null;
        private String dimCumValueTariff1;
        private MeterValue setDayValueTariff1 = null;
        private String dimSetDayValueTariff1;

        /// <summary>
        /// Liefert eine neue Instanz der Datenklasse RepExportDataPart2
        /// </summary>
        public RepExportDataPart2()
        {
            this.nWNode = 0;
            this.errorTime = TimeOfDay.ErrorTime;
            this.dimCumValueTariff1 = "x x x";
            this.dimSetDayValueTariff1 = "x x x";
        }

        private void UpdateMeasureUnit(ref string measureUnit)
        {
            if (measureUnit != null && measureUnit.Length == 0)
            {
                //Z.B. bei Versionsabfrage fehlt bei Statusfehler die MesswertEinheit der Zählerstände => leer defaultn
                measureUnit = "x x x";
            }
        }
        /// <summary>
        /// Setzt dieses Objekt anhand der vorgegebenen Parameter auf die Werte
        /// des zu exportierenden Geräts.
        /// </summary>
        /// <param name="devicePackage">
        /// Enthält die Daten des zu exportierenden Geräts.
        /// </param>
        public void Load(DevicePackage devicePackage)
        {
            number = devicePackage.Position;
            readoutDate = devicePackage.ActualDate;
            readoutTime = devicePackage.ActualTime;
            deviceId = Convert.ToInt32(devicePackage.DeviceNumber);
            manufacturer = Convertor.ToManufacturerId(devicePackage.ManufacturerId);
            softwareVersion = devicePackage.SoftwareVersion;
            errorCode = devicePackage.Status;
            errorDate = devicePackage.ErrorDate;
            cumVolume = null;
            dimCumVolume = "x x x";
            cumEnergy = devicePackage.ActualValue;
            dimCumEnergy = devicePackage.ActualValueMeasureUnit;
            switch (devicePackage.DeviceSubType)
            {
                case 1:
                case 6:
                case 7:
                case 22:
                case 23:
                    cumVolume = devicePackage.ActualValue;
                    dimCumVolume = devicePackage.ActualValueMeasureUnit;
                    cumEnergy = null;
                    dimCumEnergy = "x x x";
                    break;
                case 26:
                    MobMapping rwmErrorMapping =
                        devicePackage.FindItemInListByObjectId(devicePackage.GetRWMObject_ID("RWMErrorDate"));
                    if (rwmErrorMapping != null)
                    {
                        DateTime rwmErrorDate = DateTime.MinValue;
                        if (DateTime.TryParse(rwmErrorMapping.Value, out rwmErrorDate))
                            this.errorDate = rwmErrorDate;
                    }
                    break;
            }

            dimCumEnergy = dimCumEnergy.Replace(".", String.Empty);
            UpdateMeasureUnit(ref this.dimCumVolume);
            UpdateMeasureUnit(ref this.dimCumEnergy);

            this.medium = devicePackage.DeviceSubType;

            this.setDayValue = devicePackage.MeterReadingValue;
            this.dimSetDayValue = devicePackage.MeterReadingValueMeasureUnit;
            this.dimSetDayValue = this.dimSetDayValue.Replace(".", String.Empty);
            this.UpdateMeasureUnit(ref this.dimSetDayValue);


            
            this.setDayDate = devicePackage.CutOffDate;

            this.statisticDate = devicePackage.LastMonthEndDate;
            this.statValue1 = devicePackage.LastMonthEndValue;
            this.statValue2 = devicePackage.GetStatisticForMonth(1);
            this.statValue3 = devicePackage.GetStatisticForMonth(2);
            this.statValue4 = devicePackage.GetStatisticForMonth(3);
            this.statValue5 = devicePackage.GetStatisticForMonth(4);
            this.statValue6 = devicePackage.GetStatisticForMonth(5);
            this.statValue7 = devicePackage.GetStatisticForMonth(6);
            this.statValue8 = devicePackage.GetStatisticForMonth(7);
            this.statValue9 = devicePackage.GetStatisticForMonth(8);
            this.statValue10 = devicePackage.GetStatisticForMonth(9);
            this.statValue11 = devicePackage.GetStatisticForMonth(10);
            this.statValue12 = devicePackage.GetStatisticForMonth(11);
            this.statValue13 = devicePackage.GetStatisticForMonth(12);
            this.dimOfStat = devicePackage.StatisticMeasureUnit;
            this.UpdateMeasureUnit(ref this.dimOfStat);
            this.dimOfStat = this.dimOfStat.Replace(".", String.Empty);
        }

        /// <summary>
        /// diese Eigenschaft enthält die laufende Nummer der Zeile
        /// (bezogen auf einen Endgeräteabruf).
        /// </summary>
        public int Number
        {
            get { return this.number; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Nummer des N-Netz-Knotens (z.B.
        /// DCU/KON, Konzentrator, Aggregator etc.), über dessen Netz Daten vom
        /// N-Anwendungsmodul entgegengenommen und im N-Server archiviert wurden.
        /// </summary>
        public int NWNode
        {
            get { return this.nWNode; }
        }

        /// <summary>
        /// diese Eigenschaft enthält das Datum, an dem die Daten des Geräts
        /// über das AMR-System des N-Anwendungsmoduls ausgelesen wurden.
        /// </summary>
        public DateTime ReadoutDate
        {
            get { return this.readoutDate; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Zeit, an dem die Daten des Geräts
        /// über das AMR-System des N-Anwendungsmoduls ausgelesen wurden.
        /// </summary>
        public TimeOfDay ReadoutTime
        {
            get { return this.readoutTime; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die eindeutige Gerätebenummer.
        /// </summary>
        public int DeviceId
        {
            get { return this.deviceId; }
        }

        /// <summary>
        /// diese Eigenschaft enthält den Hersteller.
        /// </summary>
        public int Manufacturer
        {
            get { return this.manufacturer; }
        }

        /// <summary>
        ///  diese Eigenschaft enthält die Softwareversion des Geräts.
        /// </summary>
        public int SoftwareVersion
        {
            get { return this.softwareVersion; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Errorcode des Geräts.
        /// </summary>
        public int ErrorCode
        {
            get { return this.errorCode; }
        }

        /// <summary>
        /// diese Eigenschaft enthält das Datum, seit wann das Gerät den
        /// Erroristatus hat.
        /// </summary>
        public DateTime ErrorDate
        {
            get { return this.errorDate; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Zeit, seit wann das Gerät den
        /// Erroristatus hat.
        /// </summary>
        public TimeOfDay ErrorTime
        {
            get { return this.errorTime; }
        }

        /// <summary>
        /// diese Eigenschaft enthält den kumulierten Energiewert des Geräts.
        /// </summary>
        public MeterValue CumEnergy
        {
            get { return this.cumEnergy; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Einheit des kumulierten Energie-
        /// wertes des Geräts (kWh, MWh, GJ, usw.).
        /// </summary>
        public String DimCumEnergy
        {
            get { return this.dimCumEnergy; }
        }

        /// <summary>
        /// diese Eigenschaft enthält den kumulierten Volumemwert des Geräts.
        /// </summary>
        public MeterValue CumVolume
        {
            get { return this.cumVolume; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Einheit des kumulierten
        /// Volumenwertes des Geräts (m³, l, usw.).
        /// </summary>
        public String DimCumVolume
        {
            get { return this.dimCumVolume; }
        }

        /// <summary>
        /// diese Eigenschaft enthält das Medium des Geräts.
        /// </summary>
        public int Medium
        {
            get { return this.medium; }
        }

        /// <summary>
        /// diese Eigenschaft enthält den letzten Auslesewert des Geräts.
        /// </summary>
        public MeterValue SetDayValue
        {
            get { return this.setDayValue; }
        }

        /// <summary>
        /// diese Eigenschaft enthält die Einheit des letzten Auslesewerts
        /// des Geräts (kWh, MWh, GJ, m3, l, usw.).
        /// </summary>
        public String DimSetDayValue
        {
            get { return this.dimSetDayValue; }
        }

        /// <summary>
        /// diese Eigenschaft enthält das Datum des letzten Auslesedatum.
        /// </summary>
        public DateTime SetDayDate
        {
            get { return this.setDayDate; }
        }

        /// <summary>
        /// diese Eigenschaft enthält das Datum des letzten Monatsendwerts.
        /// </summary>
        public DateTime StatisticDate
        {
            get { return this.statisticDate; }
        }

        public MeterValue StatValue1
        {
            get { return this.statValue1; }
        }
        public MeterValue StatValue2
        {
            get { return this.statValue2; }
        }
        public MeterValue StatValue3
        {
            get { return this.statValue3; }
        }
        public MeterValue StatValue4
        {
            get { return this.statValue4; }
        }
        public MeterValue StatValue5
        {
            get { return this.statValue5; }
        }
        public MeterValue StatValue6
        {
            get { return this.statValue6; }
        }
        public MeterValue StatValue7
        {
            get { return this.statValue7; }
        }
        public MeterValue StatValue8
        {
            get { return this.statValue8; }
        }
        public MeterValue StatValue9
        {
            get { return this.statValue9; }
        }
        public MeterValue StatValue10
        {
            get { return this.statValue10; }
        }
        public MeterValue StatValue11
        {
            get { return this.statValue11; }
        }
        public MeterValue StatValue12
        {
            get { return this.statValue12; }
        }
        public MeterValue StatValue13
        {
            get { return this.statValue13; }
        }
        public MeterValue StatValue14
        {
            get { return this.statValue14; }
        }
        public MeterValue StatValue15
        {
            get { return this.statValue15; }
        }
        public MeterValue StatValue16
        {
            get { return this.statValue16; }
        }
        public MeterValue StatValue17
        {
            get { return this.statValue17; }
        }
        public MeterValue StatValue18
        {
            get { return this.statValue18; }
        }

        /// <summary>
        /// diese Eigenschaft enthält  die Einheit der zyklischen
        /// Zählerstände des Geräts (kWh, MWh, GJ, m3, l, usw.).
        /// </summary>
        public String DimOfStat
        {
            get { return this.dimOfStat; }
        }
        public MeterValue CumValueTariff1
        {
            get { return cumValueTariff1; }
        }
        public String DimCumValueTariff1
        {
            get { return dimCumValueTariff1; }
        }

        public MeterValue SetDayValueTariff1
        {
            get { return setDayValueTariff1; }
        }
        public String DimSetDayValueTariff1
        {
            get { return dimSetDayValueTariff1; }
        }
    }

}
