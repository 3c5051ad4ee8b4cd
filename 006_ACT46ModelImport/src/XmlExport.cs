/*
 * Supplies the building blocks of the XML export: an exporter type with file filter and report id,
 * loaders that hand objects to the export one after another, and data classes that copy one
 * DevicePackage into read-only properties. XmlExportParentLoad and its subclasses forward
 * InitLoad, Load, Current and CloseLoad to an owner loader. The communication loader and the
 * fixed-header loader each return a single object once per InitLoad and null after that. Each
 * device data class calls the base Load first, then adds fields for collectors, measuring devices,
 * RWM devices or devices with monthly statistics.
 */
using BusinessObjects;
using ControllerLayer;
using CommonTools;
using System;
using System.Xml.Serialization;
using S05_Datenimport.ImportLogic;
using System.Reflection;

namespace ACT46ModelImport
{
    /// <summary>
    /// Describes the XML report to the export framework. Column definitions and error texts are not
    /// provided for it; both members throw NotImplementedException.
    /// </summary>
    public class XmlExport : ExportXmlFile
    {
        #region Export XML

        public override string GetFilterString()
        {
            return MultiLang.ml.ml_string(62, "XML-Dateien *.xml|*.xml");
        }
        public override ColumnsDefinition GetColumnsDefinition
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override string ErrorCodeToString(int errorId)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// The XML export reports the load type none.
        /// </summary>
        public override int LoadType { get { return (int)ReportController.LoadType.none; } }
        public override int ReportId
        {
            get { return (int)ReportController.ReportType.XML; }
        }
        #endregion
    }
    /// <summary>
    /// Kommunikationsdaten hat es nur einmal, daher nicht fix hardcodiert oder überschreibbar
    /// </summary>
    public class XmlExportCommunicationDataCollection : ILoad
    {
        #region Events
        public event EventHandler<EventArgs> OnLoadRow;
        #endregion
        #region  Private Felder
        /// <summary>
        /// The single communication record is built once in the constructor and returned again in
        /// every load cycle.
        /// </summary>
        private XmlExportCommunicationData data = null;
        /// <summary>
        /// Counts how often the record was handed out in the current cycle; it only takes the
        /// values 0 and 1.
        /// </summary>
        private int counter = 0;
        #endregion
        #region  Konstruktoren
        public XmlExportCommunicationDataCollection()
        {
            // The executing assembly's version goes into the communication data together with the
            // fixed values "ACT46" and "W".
            string appVers = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.data = new XmlExportCommunicationData("ACT46",  "W", appVers, String.Empty);
        }

        #endregion
        #region ILoad Implementation
        /// <summary>
        /// Resetting the counter makes the next Load return the record again. The parameters are
        /// not used.
        /// </summary>
        public void InitLoad(int loadType, int reportId)
        {
            counter = 0;
        }
        public void CloseLoad()
        {
            counter = 0;
        }
        public object Load()
        {
            object retValue = null;
            // The first call in a cycle returns the record. Every later call returns null until
            // InitLoad or CloseLoad sets the counter back to 0.
            if (counter == 0)
            {
                retValue = data;
                counter++; // Verhindert, dass load erneut gelesen wird

            }
            return retValue;
        }
        public object Current
        {
            // This loader has no current object; reading Current throws NotImplementedException.
            get { throw new NotImplementedException(); }
        }

        #endregion
    }

    /// <summary>
    /// Parent Load für alle Loads deren Aufbau sich nicht verändert
    /// OwnerLoad muss keinen anderen Load sein, kann auch ein IQueryProcessor sein
    /// </summary>
    public abstract class XmlExportParentLoad : ILoad
    {
        /// <summary>
        /// The loader this one delegates to. It may be null; then Load and Current return null, and
        /// InitLoad and CloseLoad only reset Counter.
        /// </summary>
        private ILoad ownerLoader = null;
        private int counter = 0;

        #region Konstruktoren

        public XmlExportParentLoad(ILoad ownerLoader)
        {
            this.ownerLoader = ownerLoader;
        }

        #endregion

        #region ILoad
        public event EventHandler<EventArgs> OnLoadRow;
        protected void InvokeOnLoadRow(EventArgs e)
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            EventHandler<EventArgs> invokeOnLoadRow = this.OnLoadRow;
            if (invokeOnLoadRow != null)
                invokeOnLoadRow(this, e);
        }
        /// <summary>
        /// Resets the counter, then initializes the owner with the same arguments, so the whole
        /// chain starts a new cycle together.
        /// </summary>
        public virtual void InitLoad(int loadType, int reportId)
        {
            Counter = 0;
            if (ownerLoader != null)
                ownerLoader.InitLoad(loadType, reportId);
        }
        public virtual void CloseLoad()
        {
            Counter = 0;
            if (ownerLoader != null)
                ownerLoader.CloseLoad();
        }
        /// <summary>
        /// Whatever the owner returns, including null, is passed back unchanged.
        /// </summary>
        public virtual object Load()
        {
            object retValue = null;
            if (ownerLoader != null)
                retValue = ownerLoader.Load();
            return retValue;
        }
        public virtual object Current
        {
            get 
            {
                object retValue = null;
                if (ownerLoader != null)
                    retValue = ownerLoader.Current;
                return retValue;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gives subclasses and callers access to the delegate, for example to read its Current
        /// object.
        /// </summary>
        public ILoad OwnerLoader
        {
            get { return ownerLoader; }
        }
        /// <summary>
        /// hält fest, dass ganze Queryergebnis geladen ist
        /// </summary>
        public int Counter
        {
            get { return counter; }
            // The protected setter lets subclasses count how often they returned data within one
            // cycle.
            protected set { counter = value; }
        }
        #endregion
    }
    // Die Gruppierungen <xml> und <Data> können nicht abgekürzt werden und müssen dargestellt werden
    // Interne Seriennummer
    // Signatur
    // Anzahl, wie oft gelesen
    public class XmlExportFixedDataHeaderCollection : XmlExportParentLoad
    {
        public XmlExportFixedDataHeaderCollection(ILoad ownerLoader) :
            base(ownerLoader)
        { }

        /// <summary>
        /// CloseLoad is inherited and still forwards to the owner; only InitLoad leaves the owner
        /// untouched.
        /// </summary>
        public override void InitLoad(int loadType, int reportId)
        {
            // ohne ownerload, weil ownerload als einziges Element nur einmal eingelesen werden soll
            Counter = 0;
        }
        public override object Load()
        {
            object retValue = null;
            // Returns at most one object per cycle: the owner's Current if it already holds one,
            // otherwise the result of a fresh owner Load. Later calls return null until InitLoad
            // resets Counter.
            if (Counter == 0)
            {
                // wenn nicht schon zwischengeladen worden ist (SerialNumber, SignatureCollection)
                retValue = base.Current;
                if (retValue == null)
                    retValue = base.Load();
                Counter++;
            }
            return retValue;
        }
    }
    /// <summary>
    /// alle gelesenen Geräte
    /// </summary>
    public class XmlExportDevice : XmlExportParentLoad
    {
        /// <summary>
        /// Adds nothing to the parent, so every call goes to the owner loader.
        /// </summary>
        public XmlExportDevice(ILoad ownerLoader) :
            base(ownerLoader)
        { }
        
    }

    /// <summary>
    /// Holds the fields common to all devices. Load copies them from one DevicePackage, and the
    /// properties only return the copied values.
    /// </summary>
    public class XmlExportDeviceData
    {
        private int serialNumber ;
        private string modelVersion ;
        private string paramSet;
        private int operatingHours;
        private int errorFlag ;
        private DateTime errorDate;
        private DateTime actualDate;
        private TimeOfDay actualTime;
        private string subnet;
        private string receiver;
        private string powerConsumptionMainBattery;
        private int deviceNumber;
        private int manufacturerId;
        private int softwareVersion;
        private int deviceSubType;
        private int accessNumber;
        private int status;
        private int signature;
        private int counter;

        /// <summary>
        /// Virtual so that subclasses call this first and then copy their own fields.
        /// </summary>
        public virtual void Load(DevicePackage devicePackage_) 
        {
            this.serialNumber = devicePackage_.SerialNumber;
            this. modelVersion = devicePackage_.ModelVersion;
            this.paramSet = devicePackage_.ParameterSetIdent;
            
            this.operatingHours = devicePackage_.OperatingHours;

            // XML-Spezifikation, kein Fehler = "0"
            // status 32768 = kein Fehler aber was anderes
            this.errorFlag = devicePackage_.ErrorFlag; 
            this.errorDate = devicePackage_.ErrorDate;
            this.actualDate = devicePackage_.ActualDate;
            this.actualTime = devicePackage_.ActualTime;
            // When both the time and the date are defined, the time's hours and minutes are merged
            // into the date and the seconds are set to 0. For example, a date with the time 14:37
            // becomes that day at 14:37:00. Otherwise the date stays as delivered.
            if (actualTime != TimeOfDay.ErrorTime && actualDate != DataExchange.NotDefinedDate)
                actualDate = new DateTime(actualDate.Year, actualDate.Month, actualDate.Day, actualTime.Time.Hours, actualTime.Time.Minutes, 0);

            // Subnet and receiver are written as "0" for every device.
            this.subnet = "0";
            this.receiver = "0";
            this.powerConsumptionMainBattery = "";
            // Only a positive value is formatted; for example, 85 gives "85% BATT". Zero or a
            // negative value leaves the empty string.
            if (devicePackage_.PowerConsumptionMainBattery > 0)
            {
                this.powerConsumptionMainBattery = String.Format("{0}% BATT", devicePackage_.PowerConsumptionMainBattery);
            }
            
            this.deviceNumber = devicePackage_.DeviceNumber;
            // The package's manufacturer id is converted to an int by Convertor.ToManufacturerId.
            this.manufacturerId = Convertor.ToManufacturerId(devicePackage_.ManufacturerId);
            this.softwareVersion =devicePackage_.SoftwareVersion;
            this.deviceSubType =  devicePackage_.DeviceSubType;
            this.accessNumber = devicePackage_.AccessNumber;
            this.status = devicePackage_.Status;
            this.signature = devicePackage_.Signature;
            // Counter holds the package's Position, not a count of loads.
            this.counter = devicePackage_.Position;
        }
        public int SerialNumber
        {
            get { return serialNumber; }
        }

        public string ModelVersion
        {
            get { return modelVersion; }
        }

        public string ParamSet
        {
            get { return paramSet; }
        }

        public int OperatingHours
        {
            get { return operatingHours; }
        }

        public int ErrorFlag
        {
            get { return errorFlag; }
        }

        public DateTime ErrorDate
        {
            get { return errorDate; }
        }

        public DateTime ActualDate
        {
            get { return actualDate; }
        }

        public TimeOfDay ActualTime
        {
            get { return actualTime; }
        }

        public string Subnet
        {
            get { return subnet; }
        }

        public string Receiver
        {
            get { return receiver; }
        }

        public string PowerConsumptionMainBattery
        {
            get { return powerConsumptionMainBattery; }
        }

        public int DeviceNumber
        {
            get { return deviceNumber; }
        }

        public int ManufacturerId
        {
            get { return manufacturerId; }
        }

        public int SoftwareVersion
        {
            get { return softwareVersion; }
        }

        public int DeviceSubType
        {
            get { return deviceSubType; }
        }

        public int AccessNumber
        {
            get { return accessNumber; }
        }

        public int Status
        {
            get { return status; }
        }

        public int Signature
        {
            get { return signature; }
        }

        public int Counter
        {
            get { return counter; }
        }
    }
    /// <summary>
    /// Collector variant that adds the remote control value and the parameter set ident. The ident
    /// comes from the same package property as ParamSet in the base class.
    /// </summary>
    public class XmlExportCollectorDeviceData : XmlExportDeviceData 
    {
        private int remoteControl ;
        private string parameterSetIdent;

        public override void Load(DevicePackage devicePackage_) 
        {
            base.Load(devicePackage_);
            this.remoteControl = devicePackage_.RemoteControl;
            this.parameterSetIdent = devicePackage_.ParameterSetIdent;
        }

        public int RemoteControl
        {
            get { return remoteControl; }
        }
        public string ParameterSetIdent
        {
            get { return parameterSetIdent; }
        }
    }

    /// <summary>
    /// Adds the measurement units and the cut-off and month-end dates that all measuring devices
    /// share. The values themselves and StatValueCount are set by subclasses.
    /// </summary>
    public class XmlExportMeasureDeviceData : XmlExportDeviceData
    {
        private string _actualValueMeasureUnit;
        private string _meterReadingValueMeasureUnit;
        private DateTime _cutOffDate;
        private string _statValueMeasureUnit;
        private string _lastMonthEndValueMeasureUnit;
        private DateTime _lastMonthEndDate;

        /// <summary>
        /// Generic factory for any measuring-device subclass with a parameterless constructor. It
        /// only creates the instance; Load still has to be called.
        /// </summary>
        public static T CreateNewInstance<T> ()
            where T : XmlExportMeasureDeviceData, new()
        {
            T newInstance = new T();
            return newInstance;
        }
        public override void Load(DevicePackage devicePackage_)
        {
            base.Load(devicePackage_);
            this._actualValueMeasureUnit = devicePackage_.ActualValueMeasureUnit;
            this._meterReadingValueMeasureUnit = devicePackage_.MeterReadingValueMeasureUnit;
            this._cutOffDate = devicePackage_.CutOffDate;
            this._statValueMeasureUnit = devicePackage_.StatisticMeasureUnit;
            this._lastMonthEndValueMeasureUnit = devicePackage_.LastMonthEndValueMeasureUnit;
            this._lastMonthEndDate = devicePackage_.LastMonthEndDate;

        }

        public string ActualValueMeasureUnit
        {
            get { return _actualValueMeasureUnit; }
        }

        public string MeterReadingValueMeasureUnit
        {
            get { return _meterReadingValueMeasureUnit; }
        }

        public DateTime CutOffDate
        {
            get { return _cutOffDate; }
        }

        public string StatValueMeasureUnit
        {
            get { return _statValueMeasureUnit; }
        }

        public string LastMonthEndValueMeasureUnit
        {
            get { return _lastMonthEndValueMeasureUnit; }
        }

        public DateTime LastMonthEndDate
        {
            get { return _lastMonthEndDate; }
        }
        /// <summary>
        /// Anzahl der Statistiken (SZW); in XML wird auch der letzte Monatswert gespeichert wird, wenn vorhanden
        /// </summary>
        public int StatValueCount { get; set; }

    }

    /// <summary>
    /// War nötig, weil ein RWM-Zähler keine Statistiken erkennt
    /// </summary>
    public class XmlExportMeasureRwmDeviceData : XmlExportMeasureDeviceData
    {
        private MeterValue _actualValue;
        private MeterValue _meterReadingValue;
        private MeterValue _dismantleCounter;
        private DateTime _dismantleDate;
        private MeterValue _functionTestCounter;
        private DateTime _functionTestDate;
        private MeterValue _alertCounter;
        private DateTime _alertDate;
        /// <summary>
        /// These two fields back properties that hide the base ErrorFlag and ErrorDate. Which value
        /// a caller gets depends on whether it reads through this type or through the base type.
        /// </summary>
        private DateTime _errorDate;
        private int _errorFlag;

        /// <summary>
        /// Runs the whole measuring-device Load first, then copies the current and cut-off values
        /// and the RWM counters with their dates.
        /// </summary>
        public override void Load(DevicePackage devicePackage_)
        {
            base.Load(devicePackage_);
            _actualValue = devicePackage_.ActualValue;
            _meterReadingValue = devicePackage_.MeterReadingValue;
            _dismantleCounter = devicePackage_.DismantleCounter;
            _dismantleDate = devicePackage_.DismantleDate;
            _functionTestCounter = devicePackage_.FunctionTestCounter;
            _functionTestDate = devicePackage_.FunctionTestDate;
            _alertCounter = devicePackage_.AlertCounter;
            _alertDate = devicePackage_.AlertDate;
            // an den 2 höchsten Ziffern muss erkennbar sein, ob ein Fehler aufgetreten ist oder nicht
            _errorFlag = devicePackage_.ErrorFlag & 65535;
            _errorDate = devicePackage_.ErrorDate;
        }
        /// <summary>
        /// Returns the masked value: Load keeps only the low 16 bits of the package flag, so 98304
        /// (0x18000) gives 32768 (0x8000). The hidden base ErrorFlag still holds the unmasked flag.
        /// </summary>
        public int ErrorFlag
        {
            get { return _errorFlag; }
        }
        public MeterValue ActualValue
        {
            get { return _actualValue; }
        }
        public MeterValue DismantleCounter
        {
            get { return _dismantleCounter; }
        }
        public DateTime DismantleDate
        {
            get { return _dismantleDate; }
        }
        public MeterValue FunctionTestCounter
        {
            get { return _functionTestCounter; }
        }
        public DateTime FunctionTestDate
        {
            get { return _functionTestDate; }
        }
        public MeterValue AlertCounter
        {
            get { return _alertCounter; }
        }
        public DateTime AlertDate
        {
            get { return _alertDate; }
        }

        /// <summary>
        /// Hides the base ErrorDate; Load fills both from the same package value.
        /// </summary>
        public DateTime ErrorDate
        {
            get { return _errorDate; }
        }
        public MeterValue MeterReadingValue
        {
            get { return _meterReadingValue; }
        }
    }

    /// <summary>
    /// Measuring device with a current value, a cut-off value, twelve monthly values and the last
    /// month-end value.
    /// </summary>
    public class XmlExportMeasureBaseDeviceData : XmlExportMeasureDeviceData
    {
        private MeterValue actualValue;
        private MeterValue meterReadingValue;
        private MeterValue[] statValues;
        private MeterValue lastMonthEndValue;

        public override void Load(DevicePackage devicePackage_)
        {
            base.Load(devicePackage_);

            this.actualValue = devicePackage_.ActualValue;
            this.meterReadingValue = devicePackage_.MeterReadingValue;
            // There are always 12 slots. Slot i holds month i + 1, and a month the package does
            // not deliver keeps MeterValue.Default instead of null.
            this.statValues = new MeterValue[12];
            for (int i = 0; i < 12; i++)
            {
                this.statValues[i] = MeterValue.Default;
                MeterValue value = devicePackage_.GetStatisticForMonth(i + 1);
                if (null != value)  // manche fehlen, siehe DevicePackage
                {
                    this.statValues[i] = value;
                }
                // Counted for every month, whether a value was found or not. A fresh instance
                // therefore ends at 12, or at 13 when a last month-end value exists. The count
                // adds to the current value and is not reset first.
                this.StatValueCount++;
            }
            this.lastMonthEndValue = devicePackage_.LastMonthEndValue;
            if (this.lastMonthEndValue != null) this.StatValueCount++;
        }

        public MeterValue ActualValue
        {
            get { return this.actualValue; }
        }

        public MeterValue MeterReadingValue
        {
            get { return this.meterReadingValue; }
        }


        /// <summary>
        /// The array only exists after Load; reading these properties before Load throws
        /// NullReferenceException.
        /// </summary>
        public MeterValue StatValue1 { get { return this.statValues[0]; } }
        public MeterValue StatValue2 { get { return this.statValues[1]; } }
        public MeterValue StatValue3 { get { return this.statValues[2]; } }
        public MeterValue StatValue4 { get { return this.statValues[3]; } }
        public MeterValue StatValue5 { get { return this.statValues[4]; } }
        public MeterValue StatValue6 { get { return this.statValues[5]; } }
        public MeterValue StatValue7 { get { return this.statValues[6]; } }
        public MeterValue StatValue8 { get { return this.statValues[7]; } }
        public MeterValue StatValue9 { get { return this.statValues[8]; } }
        public MeterValue StatValue10 { get { return this.statValues[9]; } }
        public MeterValue StatValue11 { get { return this.statValues[10]; } }
        public MeterValue StatValue12 { get { return this.statValues[11]; } }

        public MeterValue LastMonthEndValue
        {
            get { return lastMonthEndValue; }
        }

    }
    /// <summary>
    /// The collector and measuring collections differ only in their type. Both delegate everything
    /// to their owner loader.
    /// </summary>
    public class XmlExportCollectorDeviceCollection : XmlExportDevice
    {
        public XmlExportCollectorDeviceCollection(ILoad ownerLoader) :
            base(ownerLoader)
        { }
    }

    public class XmlExportMeasureDeviceCollection : XmlExportDevice
    {
        public XmlExportMeasureDeviceCollection(ILoad ownerLoader) :
            base(ownerLoader)
        { }

    }
}
