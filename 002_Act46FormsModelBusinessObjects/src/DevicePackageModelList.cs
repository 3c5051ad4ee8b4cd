using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using MbusLib;

namespace Act46FormsModel.BusinessObjects
{
    using BusinessObjects = global::BusinessObjects;

    /// <summary>
    /// Die empfangenen oder fehlenden Geraete, wie sie die Baeume zeigen. Als ILoad liefert die
    /// Liste den Exporten (PLT, REP, XML) die Geraete Zeile fuer Zeile; OnLoadRow kann jede Zeile
    /// in die Zeile des Exports umwandeln (DevicePackageModelEventArgs.ConvertedRow).
    /// </summary>
    public class DevicePackageModelList : ObservableCollection<DevicePackageModel>, CommonTools.ILoad
    {
        public enum ELoadDeviceSubType
        {
            IntBase,
            HKVE,
            RWM
        }

        private const int ReportIdRep = 3;
        private const int ReportIdXml = 4;
        /// <summary>
        /// REP Teil 1 und XML colectordev: der Datensammler; sonst die Messgeraete
        /// </summary>
        private const int LoadTypeCollectorDevice = 1;

        /// <summary>
        /// true: alle empfangenen Geraete exportieren, false: ohne die zusaetzlich empfangenen
        /// </summary>
        public static bool exportDatas = false;

        private int loadType;
        private int reportId;
        private int loadPosition;
        private object current;

        public event EventHandler<EventArgs> OnLoadRow;

        /// <summary>
        /// Beim Export einer Datei eines Multi-Imports: Tuple aus Dateiname, ihren Geraetenummern und
        /// den Nummern der zusaetzlich empfangenen Geraete; nur diese Geraete werden exportiert.
        /// </summary>
        public object MultiImportDictObject { get; set; }

        /// <summary>
        /// Der XML-Export laedt die Messgeraete getrennt nach LoadDeviceSubType (HKVE oder RWM)
        /// </summary>
        public bool LoadByXmlExport { get; set; }

        public ELoadDeviceSubType LoadDeviceSubType { get; set; }

        protected override void InsertItem(int index, DevicePackageModel item)
        {
            // Reihenfolge der Geraete wie in BusinessObjects.DevicePackageList.Add: Position ist die Nummer in der Liste
            item.Position = Count;
            base.InsertItem(index, item);
        }

        public void AddRange(DevicePackageModelList devicePackageModels)
        {
            foreach (DevicePackageModel devicePackageModel in devicePackageModels)
            {
                Add(devicePackageModel);
            }
        }

        public void CopyFrom(BusinessObjects.DevicePackageList devicePackages)
        {
            Clear();
            foreach (BusinessObjects.DevicePackage devicePackage in devicePackages)
            {
                Add(new DevicePackageModel(devicePackage));
            }
        }

        public DevicePackageModel Find(DevicePackageModel devicePackageModel, DevicePackageModelComparer comparer)
        {
            return this.FirstOrDefault(item_ => comparer.Equals(item_, devicePackageModel));
        }

        public DevicePackageModel Find(int id, BusinessObjects.DevicePackage.EDeviceType deviceType, DevicePackageModelComparer.ECompare compare)
        {
            var comparer = new DevicePackageModelComparer(compare);
            var searched = new BusinessObjects.DevicePackage(id, deviceType);
            return this.FirstOrDefault(item_ => comparer.Equals(item_, searched));
        }

        public int GetCount(BusinessObjects.DevicePackage.EDeviceType deviceType)
        {
            return this.Count(item_ => item_.DeviceType == deviceType);
        }

        #region ILoad
        public void InitLoad(int loadType, int reportId)
        {
            this.loadType = loadType;
            this.reportId = reportId;
            loadPosition = 0;
            current = null;
        }

        public object Load()
        {
            current = null;
            while (current == null && loadPosition < Count)
            {
                DevicePackageModel devicePackageModel = this[loadPosition++];
                if (IsToLoad(devicePackageModel))
                {
                    var e = new DevicePackageModelEventArgs(reportId, loadType, devicePackageModel);
                    EventHandler<EventArgs> handler = OnLoadRow;
                    if (handler != null)
                    {
                        handler(this, e);
                    }
                    current = e.ConvertedRow ?? devicePackageModel;
                }
            }
            return current;
        }

        public void CloseLoad()
        {
            loadPosition = 0;
            current = null;
        }

        public object Current
        {
            get { return current; }
        }
        #endregion

        private bool IsToLoad(DevicePackageModel devicePackageModel)
        {
            if (!devicePackageModel.Valid)
            {
                return false;
            }
            bool isCollector = devicePackageModel.DeviceType == BusinessObjects.DevicePackage.EDeviceType.CollectorDevice;
            if (loadType == LoadTypeCollectorDevice && (reportId == ReportIdRep || reportId == ReportIdXml))
            {
                return isCollector;
            }
            if (isCollector)
            {
                return false;
            }
            string deviceNumber = devicePackageModel.DeviceNumber.ToString();
            if (!exportDatas && devicePackageModel.DeviceItems.Count > 0
                && devicePackageModel.DeviceItems[0].Object_Storage == Model.IdAdditionalDevicesReceived)
            {
                return false;
            }
            if (LoadByXmlExport && reportId == ReportIdXml && LoadDeviceSubType != ELoadDeviceSubType.IntBase)
            {
                bool isRwm = devicePackageModel.DeviceSubType == (int)MbusConst.ESUB_TYPE_ID.RWM;
                if (isRwm != (LoadDeviceSubType == ELoadDeviceSubType.RWM))
                {
                    return false;
                }
            }
            var multiImport = MultiImportDictObject as Tuple<string, List<string>, List<string>>;
            return multiImport == null || multiImport.Item2.Contains(deviceNumber) || multiImport.Item3.Contains(deviceNumber);
        }
    }
}
