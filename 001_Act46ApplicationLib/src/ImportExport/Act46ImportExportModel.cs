/*
 * Builds and wires the import and export machinery around one database model. The constructor
 * creates the AHW and plant models over one shared AhwPlantMobDataModel. MainInitImportExport then
 * builds the XML node tree, attaches row sources and error handlers, and fills the Import and
 * Export lists. Most exporters read ReceivedDevicePackageModels, whose OnLoadRow event is answered
 * by devicePackageModelList_OnLoadRow: it turns each raw DevicePackageModel into a typed row
 * chosen by report id and load type. AHW rows are completed from current device data, and errors
 * from wired parts are forwarded as text and title through ErrorOccured.
 */
using System;
using System.Linq;
using System.Reflection;
using Act46ApplicationLib.Database;
using Act46FormsModel;
using Act46FormsModel.BusinessObjects;
using ACT46ModelImport;
using Rep1 = ACT46ModelImport.Rep1;
using Rep2 = ACT46ModelImport.Rep2;
using Communicator = ACT46ModelImport.Communicator;
using FixedDataHeader = ACT46ModelImport.FixedDataHeader;
using CollectorDeviceDataPoints = ACT46ModelImport.CollectorDeviceDataPoints;
using DataPoint = ACT46ModelImport.DataPoint;
using CollectorDevice = ACT46ModelImport.CollectorDevice;
using DeviceAttr = ACT46ModelImport.DeviceAttr;
using Network = ACT46ModelImport.Network;

namespace Act46ApplicationLib.ImportExport {
	/// <summary>
	/// Owns every importer, exporter and XML node for its lifetime; the readonly ones are created
	/// with the instance, the ones starting as null are created inside MainInitImportExport.
	/// </summary>
	public class Act46ImportExportModel {
		#region private variables
		private readonly AhwExport _ahwExport = new AhwExport();
		private readonly AhwImport _ahwImport = new AhwImport();
		private readonly AhwImportExportModel _ahwImportExportModel;
		private readonly AhwPlantMobDataModel _ahwPlantMobDataModel;
		private readonly Export _export = new Export();
		private readonly Import _import = new Import();
		private readonly PlantExport _pltExport = new PlantExport();
		private readonly PlantImport _pltImport = new PlantImport();
		private readonly PlantImportExportModel _plantImportExportModel;
		/// <summary>
		/// _devCount, _exportDateTime and _repExportName are read only when part-one report rows
		/// are built in devicePackageModelList_OnLoadRow, so they must be set through the public
		/// properties before that export runs.
		/// </summary>
		private int _devCount = 0;
		private Database.Act46DatabaseModel _databaseModel;
		private DateTime _exportDateTime;
		private string _repExportName = string.Empty;
		/// <summary>
		/// Each report export pairs a part-one and a part-two column definition; the part-two
		/// instances are not put in the Export list but attached behind part one in
		/// MainInitImportExport.
		/// </summary>
		private readonly RepExportDefault _repExportDefault = new RepExportDefault(new Rep1.RepColumnsDefinitionPart1(), 1);
		private readonly RepExportDefault _repExportDefaultPart2 = new RepExportDefault(new Rep2.RepColumnsDefinitionPart2(), 2);
		private readonly RepExportOzw _repExportOzw = new RepExportOzw(new Rep1.RepColumnsDefinitionPart1(), 1);
		private readonly RepExportOzw _repExportOzwPart2 = new RepExportOzw(new Rep2.RepColumnsDefinitionPart2(), 2);
		private readonly XmlExport _xmlExport = new XmlExport();
		/// <summary>
		/// These collections and nodes start null and are created under null checks in
		/// MainInitImportExport; several nodes take others as constructor arguments, so those must
		/// exist first.
		/// </summary>
		private XmlExportCollectorDeviceCollection _xmlExportCollectorDeviceCollection = null;
		private XmlExportCommunicationDataCollection _xmlExportCommunicationDataCollection = null;
		private XmlExportDataPointCollection _xmlExportDataPointsCollectorDeviceCollection = null;
		private XmlExportDataPointCollection _xmlExportDataPointsMeasureDeviceCollection = null;
		private XmlExportDataPointCollection _xmlExportDataPointsMeasureDeviceCollectionRwm = null;
		private XmlExportFixedDataHeaderCollection _xmlExportFixedDataHeaderCollection = null;
		private XmlExportMeasureDeviceCollection _xmlExportMeasureDeviceCollection = null;
		private XmlExportNetworkCollection _xmlExportNetworkCollection = null;
		private readonly XmlNodeCommunicator _xmlNodeCommunicator = new XmlNodeCommunicator(new Communicator.XmlColumnsDescriptionCommunicator());
		private XmlNodeCollectorDevice _xmlNodeCollectorDevice = null;
		private XmlNodeDataPoint _xmlNodeDataPointsCollectorDevice = null;
		private XmlNodeDataPoint _xmlNodeDataPointsMeasureDevice = null;
		private XmlNodeDataPoint _xmlNodeDataPointsMeasureDeviceRwm = null;
		private readonly XmlNodeFixedDataHeader _xmlNodeFixedDataHeader = new XmlNodeFixedDataHeader(new FixedDataHeader.XmlColumnsDescriptionFixedDataHeader());
		private XmlNodeMeasureDevice _xmlNodeMeasureDeviceBase = null;
		private XmlNodeMeasureDevice _xmlNodeMeasureDeviceRwm = null;
		private XmlNodeNetwork _xmlNodeNetwork = null;
		#endregion

		/// <summary>
		/// Raised with message text and title whenever a wired error handler forwards an error;
		/// with no subscriber the error is dropped.
		/// </summary>
		public event EventHandler<Act46ImportExportErrorEventArgs> ErrorOccured;

		/// <summary>
		/// The same AhwPlantMobDataModel instance goes to both the AHW and the plant import/export
		/// model, so both read and write one shared set of view fields.
		/// </summary>
		public Act46ImportExportModel(Database.Act46DatabaseModel databaseModel_) {
			_databaseModel = databaseModel_;
			_ahwPlantMobDataModel = new AhwPlantMobDataModel();
			_ahwImportExportModel = new AhwImportExportModel(databaseModel_.MainModel, _ahwPlantMobDataModel);
			_plantImportExportModel = new PlantImportExportModel(databaseModel_.MainModel, _ahwPlantMobDataModel);
			MainInitImportExport();
		}

		/// <summary>
		/// Takes the odd-indexed parts of the import filter split on '|', the pattern half of each
		/// description/pattern pair, and looks up the localized prefix joined to the lower-cased
		/// extension. The result is 1-based and 0 when nothing matches, since IndexOf gives -1.
		/// Example: filter "A|*.x|B|*.y" gives patterns ["*.x", "*.y"]; if prefix plus extension
		/// equals "*.y", IndexOf is 1 and the method returns 2.
		/// </summary>
		public int GetImportFilterIndex(string extension_) {
			var retList =
					(Import.GetFilter().Split('|')).Where((item_, index_) => (index_%2 == 1)).ToList();
			return retList.IndexOf(MultiLang.ml.ml_string(19, "*") + extension_.ToLowerInvariant()) + 1;
		}

		/// <summary>
		/// Rebuilds the export list from scratch, so repeated calls don't duplicate entries; the
		/// AHW export, when allowed, comes first and the others follow in fixed order.
		/// </summary>
		public void InitExport(bool ahwExportAllowed) {
			Export.Clear();
			if(ahwExportAllowed) {
				Export.Add(_ahwExport);
			}
			Export.Add(_pltExport);
			Export.Add(_repExportDefault);
			Export.Add(_repExportOzw);
			Export.Add(_xmlExport);
		}

		/// <summary>
		/// Called from the constructor; the creation order below matters because later nodes take
		/// earlier ones as arguments.
		/// </summary>
		private void MainInitImportExport() {
			if(_xmlExportCommunicationDataCollection == null) {
				_xmlExportCommunicationDataCollection = new XmlExportCommunicationDataCollection();
			}
			if(_xmlExportFixedDataHeaderCollection == null) {
				_xmlExportFixedDataHeaderCollection =
						new XmlExportFixedDataHeaderCollection(_databaseModel.ReceivedDevicePackageModels);
			}
			if(_xmlExportDataPointsCollectorDeviceCollection == null) {
				_xmlExportDataPointsCollectorDeviceCollection =
						new XmlExportDataPointCollection(
								_databaseModel.ReceivedDevicePackageModels, new CollectorDeviceDataPoints.XmlExportDataPointCollectorDeviceValues());
				// Created here so the node already exists when the collector device node below
				// takes it.
				_xmlNodeDataPointsCollectorDevice =
						new XmlNodeDataPoint(
								new DataPoint.XmlColumnsDescriptionDataPoint());
			}
			if(_xmlExportDataPointsMeasureDeviceCollection == null) {
				_xmlExportDataPointsMeasureDeviceCollection =
						new XmlExportDataPointCollection(
								_databaseModel.ReceivedDevicePackageModels, XmlExportDataPointMeasureDeviceValues.CreateNewInstance<XmlExportDataPointMeasureDeviceValuesBase>());
				_xmlNodeDataPointsMeasureDevice =
						new XmlNodeDataPoint(
								new DataPoint.XmlColumnsDescriptionDataPoint());
			}
			if(_xmlExportDataPointsMeasureDeviceCollectionRwm == null) {
				_xmlExportDataPointsMeasureDeviceCollectionRwm =
						new XmlExportDataPointCollection(
								_databaseModel.ReceivedDevicePackageModels, XmlExportDataPointMeasureDeviceValues.CreateNewInstance<XmlExportDataPointMeasureDeviceValuesRwm>());
				_xmlNodeDataPointsMeasureDeviceRwm =
						new XmlNodeDataPoint(
								new DataPoint.XmlColumnsDescriptionDataPoint());
			}
			if(_xmlExportCollectorDeviceCollection == null) {
				_xmlExportCollectorDeviceCollection =
						new XmlExportCollectorDeviceCollection(_databaseModel.ReceivedDevicePackageModels);
				// The fixed-data header node and the collector data point node must already exist,
				// because this column description keeps them as child nodes.
				_xmlNodeCollectorDevice =
						new XmlNodeCollectorDevice(
								new CollectorDevice.XmlColumnsDescriptionCollectorDevice(_xmlNodeFixedDataHeader,
																														_xmlNodeDataPointsCollectorDevice), new DeviceAttr.XmlColumnsDescriptionDeviceAttr());
			}
			if(_xmlExportMeasureDeviceCollection == null) {
				_xmlExportMeasureDeviceCollection =
						new XmlExportMeasureDeviceCollection(_databaseModel.ReceivedDevicePackageModels);
				// The base and Rwm measure device nodes differ in node type and in their data
				// point node; both are later pointed at the same measure device collection.
				_xmlNodeMeasureDeviceBase =
						new XmlNodeMeasureDeviceBase(
								new XmlColumnsDescriptionMeasureDevice(_xmlNodeFixedDataHeader, _xmlNodeDataPointsMeasureDevice), new DeviceAttr.XmlColumnsDescriptionDeviceAttr());
				_xmlNodeMeasureDeviceRwm =
						new XmlNodeMeasureDeviceRwm(
								new XmlColumnsDescriptionMeasureDevice(_xmlNodeFixedDataHeader, _xmlNodeDataPointsMeasureDeviceRwm), new DeviceAttr.XmlColumnsDescriptionDeviceAttr());
			}
			if(_xmlExportNetworkCollection == null) {
				_xmlExportNetworkCollection = new XmlExportNetworkCollection();
				// Built last because its column description takes the collector, base measure and
				// Rwm measure device nodes as children.
				_xmlNodeNetwork = new XmlNodeNetwork(
						new Network.XmlColumnsDescriptionNetwork(new XmlNodeExport[] {
								_xmlNodeCollectorDevice,
								_xmlNodeMeasureDeviceBase,
								_xmlNodeMeasureDeviceRwm
						}));
			}
			// From here handlers and row sources are attached; a node's LoadRowInterface decides
			// which collection it pulls rows from during export.
			_ahwImport.OnError += ahwImport_OnError;
			_ahwImport.SaveRowData = _ahwImportExportModel;
			_pltImport.OnError += pltImport_OnError;
			_pltImport.SaveRowData = _plantImportExportModel;
			_ahwExport.OnError += ahwExport_OnError;
			_ahwExport.OnExportStarted += ahwExport_OnExportStarted;
			_ahwExport.LoadRowInterface = _ahwImportExportModel;

			_xmlExport.OnError += xmlExport_OnError;
			_xmlNodeCommunicator.OnError += xmlNodeCommunicator_OnError;
			_xmlNodeCommunicator.LoadRowInterface = _xmlExportCommunicationDataCollection;
			_xmlNodeFixedDataHeader.OnError += xmlNodeFixedDataHeader_OnError;
			_xmlNodeFixedDataHeader.LoadRowInterface = _xmlExportFixedDataHeaderCollection;
			_xmlNodeCollectorDevice.OnError += xmlNodeCollectorDevice_OnError;
			_xmlNodeCollectorDevice.LoadRowInterface = _xmlExportCollectorDeviceCollection;
			_xmlNodeMeasureDeviceBase.OnError += xmlNodeMeasureDeviceBase_OnError;
			_xmlNodeMeasureDeviceBase.LoadRowInterface = _xmlExportMeasureDeviceCollection;
			_xmlNodeMeasureDeviceRwm.OnError += xmlNodeMeasureDeviceRwm_OnError;
			_xmlNodeMeasureDeviceRwm.LoadRowInterface = _xmlExportMeasureDeviceCollection;
			_xmlNodeNetwork.OnError += xmlNodeNetwork_OnError;
			_xmlNodeNetwork.LoadRowInterface = _xmlExportNetworkCollection;

			// All three data point nodes share one handler whose body is empty, so their errors do
			// not reach ErrorOccured.
			_xmlNodeDataPointsCollectorDevice.OnError += xmlNodeDataPoint_OnError;
			_xmlNodeDataPointsCollectorDevice.LoadRowInterface = _xmlExportDataPointsCollectorDeviceCollection;
			_xmlNodeDataPointsMeasureDevice.OnError += xmlNodeDataPoint_OnError;
			_xmlNodeDataPointsMeasureDevice.LoadRowInterface = _xmlExportDataPointsMeasureDeviceCollection;
			_xmlNodeDataPointsMeasureDeviceRwm.OnError += xmlNodeDataPoint_OnError;
			_xmlNodeDataPointsMeasureDeviceRwm.LoadRowInterface = _xmlExportDataPointsMeasureDeviceCollectionRwm;

			// Only the communicator and network nodes are added to the XML export directly;
			// device, header and data point nodes are passed into the network node's column
			// description instead.
			_xmlExport.AddNode(_xmlNodeCommunicator);
			_xmlExport.AddNode(_xmlNodeNetwork);

			_pltExport.OnError += pltExport_OnError;
			_pltExport.LoadRowInterface = _databaseModel.ReceivedDevicePackageModels;

			// Every exporter reading ReceivedDevicePackageModels relies on this handler to turn
			// raw rows into typed export rows.
			_databaseModel.ReceivedDevicePackageModels.OnLoadRow += devicePackageModelList_OnLoadRow;

			_repExportDefault.OnError += repExport_OnError;
			_repExportDefault.LoadRowInterface = _databaseModel.ReceivedDevicePackageModels;
			_repExportDefaultPart2.LoadRowInterface = _databaseModel.ReceivedDevicePackageModels;

			// Part two is attached to part one through AddExportSequence rather than getting its
			// own Export list entry.
			_repExportDefault.AddExportSequence(_repExportDefaultPart2);

			_repExportOzw.OnError += repExport_OnError;
			_repExportOzw.LoadRowInterface = _databaseModel.ReceivedDevicePackageModels;
			_repExportOzwPart2.LoadRowInterface = _databaseModel.ReceivedDevicePackageModels;

			_repExportOzw.AddExportSequence(_repExportOzwPart2);

			// Lets AHW rows be completed with current device readings as they are loaded.
			_ahwImportExportModel.OnLoadRow += ahwPresenter_OnExportRow;
			_import.Add(_ahwImport);
			_import.Add(_pltImport);
			// Starts without the AHW export; InitExport(true) adds it later.
			InitExport(false);
		}

		private void ahwExport_OnExportStarted(object sender, StartExportEventsArgs arg) {
		}

		private void xmlNodeDataPoint_OnError(object sender, CommonTools.ErrorEventArgs arg) {
		}

		private void xmlNodeNetwork_OnError(object sender, CommonTools.ErrorEventArgs arg) {
			string errorMessageBoxTitle;
			var errorMessageBoxText = _xmlNodeNetwork.OnErrorHelper(arg, out errorMessageBoxTitle);
			RaiseError(errorMessageBoxText, errorMessageBoxTitle);
		}

		private void xmlNodeMeasureDeviceBase_OnError(object sender, CommonTools.ErrorEventArgs arg) {
		}

		private void xmlNodeMeasureDeviceRwm_OnError(object sender, CommonTools.ErrorEventArgs arg) {
		}

		private void xmlNodeCollectorDevice_OnError(object sender, CommonTools.ErrorEventArgs arg) {
			string errorMessageBoxTitle;
			var errorMessageBoxText = _xmlNodeCollectorDevice.OnErrorHelper(arg, out errorMessageBoxTitle);
			RaiseError(errorMessageBoxText, errorMessageBoxTitle);
		}

		private void xmlNodeFixedDataHeader_OnError(object sender, CommonTools.ErrorEventArgs arg) {
		}

		private void xmlNodeCommunicator_OnError(object sender, CommonTools.ErrorEventArgs arg) {
		}

		private void xmlExport_OnError(object sender, CommonTools.ErrorEventArgs arg) {
		}

		/// <summary>
		/// Converts a raw DevicePackageModel into a typed row by ReportId and LoadType; any other
		/// combination leaves ConvertedRow unset. For report id 3, load type 1 builds a part-one
		/// row stamped with the current export time, device count and export name, while load type
		/// 2 needs only the row.
		/// </summary>
		private void devicePackageModelList_OnLoadRow(object sender, EventArgs e) {
			var arg = e as DevicePackageModelEventArgs;
			if(arg != null) {
				if(arg.ReportId == 3) {
					if(arg.LoadType == 1) {
						var obj = new RepExportDataPart1(_exportDateTime, _devCount);
						obj.Load(arg.DataRow);
						obj.File = _repExportName;
						arg.ConvertedRow = obj;
					} else if(arg.LoadType == 2) {
						var obj = new RepExportDataPart2();
						obj.Load(arg.DataRow);
						arg.ConvertedRow = obj;
					}
				} else if(arg.ReportId == 4) { // XML-Export
					if(arg.LoadType == 1) {  // XmlExportCollectorDeviceData
						var obj = new XmlExportCollectorDeviceData();
						((XmlExportDeviceData)obj).Load(arg.DataRow);
						arg.ConvertedRow = obj;
					} else if(arg.LoadType == 2) { // XmlExportMeasureDeviceData
						// A null row is rejected here, before the subtype check would dereference
						// it.
						DevicePackageModel devObj = arg.DataRow;
						if(devObj == null) {
							throw new ArgumentNullException("devObj");
						}
						object item;
						// Subtype 26 gets the Rwm measure data class, every other subtype the base
						// class.
						if((int)devObj.DeviceSubType == 26) {
							item = XmlExportMeasureDeviceData.CreateNewInstance<XmlExportMeasureRwmDeviceData>();
						} else {
							item = XmlExportMeasureDeviceData.CreateNewInstance<XmlExportMeasureBaseDeviceData>();
						}
						// The instance is typed as object, so Load is found and called through
						// reflection; this throws if the runtime type has no single public method
						// named Load.
						MethodInfo loadInfo = item.GetType().GetMethod("Load");
						loadInfo.Invoke(item, new object[] { arg.DataRow });
						arg.ConvertedRow = item;
					}
				}
			}
		}

		/// <summary>
		/// Tries Type.GetType first, which finds assembly-qualified names and types in the calling
		/// assembly or core library, then scans the assemblies loaded in the current AppDomain in
		/// order and returns the first match, or null if none has it.
		/// </summary>
		public Type IdentifyTypeOfString(string typeName) {
			Type type = Type.GetType(typeName);
			if(type == null) {
				foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
					type = assembly.GetType(typeName);
					if(type != null) {
						break;
					}
				}
			}
			return type;
		}

		/// <summary>
		/// Runs for each AHW row as it is loaded. When GER_NR11 parses as an integer device id and
		/// that device exists, the row's reading day, start time and value are overwritten with the
		/// device's current date, time and meter value; rows with a non-numeric id or an unknown
		/// device stay unchanged.
		/// </summary>
		private void ahwPresenter_OnExportRow(object sender, EventArgs e) {
			var arg = e as AhwImportExportModel.AhwEventArgs;
			int id;
			if(arg != null && int.TryParse(arg.DataRow.GER_NR11, out id)) {
				DevicePackageModel row = _databaseModel.MainModel.GetDevice(id);
				if(row != null) {
					var date = row.ActualDate;
					arg.DataRow.ABL_TAG = date;
					CommonTools.TimeOfDay time = row.ActualTime;
					arg.DataRow.ABL_BEG = time.ToString();
					CommonTools.MeterValue value = row.MeterReadingValue;
					if(value != null) {
						arg.DataRow.ABL_WERT = value.Value;
					} else {
						// A missing meter reading is stored as NaN so the row still carries a
						// value.
						arg.DataRow.ABL_WERT = Double.NaN;
					}
				}
			}
		}

		private void repExport_OnError(object sender, CommonTools.ErrorEventArgs arg) {
			string errorMessageBoxTitle;
			// Reference comparison picks the helper: only the OZW export uses its own, every other
			// sender falls back to the default report helper.
			var errorMessageBoxText = sender == _repExportOzw ? _repExportOzw.OnErrorHelper(arg, out errorMessageBoxTitle) : _repExportDefault.OnErrorHelper(arg, out errorMessageBoxTitle);
			RaiseError(errorMessageBoxText, errorMessageBoxTitle);
		}

		private void ahwExport_OnError(object sender, CommonTools.ErrorEventArgs arg) {
			string errorMessageBoxTitle;
			var errorMessageBoxText = _ahwExport.OnErrorHelper(arg, out errorMessageBoxTitle);
			RaiseError(errorMessageBoxText, errorMessageBoxTitle);
		}

		private void ahwImport_OnError(object sender, CommonTools.ErrorEventArgs arg) {
			string errorMessageBoxTitle;
			var errorMessageBoxText = _ahwImport.OnErrorHelper(arg, out errorMessageBoxTitle);
			RaiseError(errorMessageBoxText, errorMessageBoxTitle);
		}

		private void pltExport_OnError(object sender, CommonTools.ErrorEventArgs arg) {
			string errorMessageBoxTitle;
			var errorMessageBoxText = _pltExport.OnErrorHelper(arg, out errorMessageBoxTitle);
			RaiseError(errorMessageBoxText, errorMessageBoxTitle);
		}

		private void pltImport_OnError(object sender, CommonTools.ErrorEventArgs arg) {
			string errorMessageBoxTitle;
			string errorMessageBoxText = _pltImport.OnErrorHelper(arg, out errorMessageBoxTitle);
			RaiseError(errorMessageBoxText, errorMessageBoxTitle);
		}

		private void RaiseError(string message_, string title_) {
			// Copying the delegate to a local keeps the null check and the call on the same
			// snapshot if a handler unsubscribes in between.
			EventHandler<Act46ImportExportErrorEventArgs> handler = ErrorOccured;
			if(handler != null) {
				handler(this, new Act46ImportExportErrorEventArgs(message_, title_));
			}
		}

		#region public interface
		public Import Import {
			get {
				return _import;
			}
		}

		public Export Export {
			get {
				return _export;
			}
		}

		public AhwImportExportModel AhwImportExportModel {
			get {
				return _ahwImportExportModel;
			}
		}

		public PlantImportExportModel PlantImportExportModel {
			get {
				return _plantImportExportModel;
			}
		}

		public AhwPlantMobDataModel AhwPlantMobDataModel {
			get {
				return _ahwPlantMobDataModel;
			}
		}

		public int DeviceCount {
			get {
				return _devCount;
			}
			set {
				_devCount = value;
			}
		}

		public DateTime ExportDateTime {
			get {
				return _exportDateTime;
			}
			set {
				_exportDateTime = value;
			}
		}

		public string ExportName {
			get {
				return _repExportName;
			}
			set {
				_repExportName = value;
			}
		}

		#endregion
	}
}
