/*
 * Binds a source device-list file, or an existing .sdf database, to a working database and loads
 * its contents into observable collections for display and export. SetPaths or
 * SetPathsForMultiInput must run first: they fix the source location and the database file name,
 * and point the shared Model at that database. OpenDatabase and OpenDatabaseForMultiImport then
 * either load a .sdf directly or parse each source file through the import/export model, save the
 * result into a new database and reload it. LoadDatabase fills received device packages first,
 * then the AHW and plant lists, whose setters drop entries whose device number is already among
 * the received packages. For several inputs, each file gets a 1-based index in a shared
 * dictionary, and SetMultiImportModels groups the loaded models by that index under the file's
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;

using Act46ApplicationLib.ImportExport;
using Act46ApplicationLib.Settings;

using Act46FormsModel;
using Act46FormsModel.BusinessObjects;

namespace Act46ApplicationLib.Database
{ 
    public class Act46DatabaseModel
    {
        /// <summary>
        /// Strips directory and extension, e.g. "lists\site.xml" gives "site".
        /// </summary>
        public static string GetDatabaseNameFromSourceFilename(string sourceFilename_)
        {
            return Path.GetFileNameWithoutExtension(sourceFilename_);
        }

        /// <summary>
        /// The extension is appended after Path.Combine, so it lands on the file name, e.g.
        /// DatabasePath "db" and "lists\site.xml" give "db\site.sdf".
        /// </summary>
        public static string GetDatabaseFullPathFromSourceFilename(string sourceFilename_)
        {
            return Path.Combine(Act46Settings.Default.DatabasePath, GetDatabaseNameFromSourceFilename(sourceFilename_)) + DatabaseExtension;
        }

        /// <summary>
        /// Combines the source directory with the database name, not the source file name, so this
        /// points at a .sdf beside the source file; Path.Combine throws while either field is still
        /// null.
        /// </summary>
        public string GetSourcFilePath()
        {
            return Path.Combine(_sourceFilePath, _databaseName);
        }

        /// <summary>
        /// After SetPaths or SetPathsForMultiInput, _databasePath holds the configured
        /// DatabasePath, so this is where the working database lives.
        /// </summary>
        public string GetDataBasePath()
        {
            return Path.Combine(_databasePath, _databaseName);
        }

        public const string DatabaseExtension = ".sdf";
        public const string MultiInputDBName = "MultiMerge";

        /// <summary>
        /// Pairs of device number and source file name; SetMultiImportModels appends to it on each
        /// call, and nothing in this class removes entries.
        /// </summary>
        public List<KeyValuePair<string, string>> LstDevNumbers { get; private set; }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers see and can change the
        /// index-to-path map used by multi-import.
        /// </summary>
        public Dictionary<int, string> GetDictFilesForMultiImport()
        {
            return this._dictFilesForMultiImport;
        }

        /// <summary>
        /// Raised at the end of every LoadDatabase call, so a multi-import raises it once per
        /// successfully imported file.
        /// </summary>
        public event EventHandler DatabaseOpened;

        /// <summary>
        /// All collections are created once and are readonly; the property setters refill them in
        /// place, so views bound to them keep valid references.
        /// </summary>
        public Act46DatabaseModel(string path_, Model model_)
        {
            _receivedDevicePackageModels = new DevicePackageModelList();
            _missingDevicePackageModels = new DevicePackageModelList();
            _model = model_;
            // _model must already be assigned because SetPaths calls SetUserDb on it; a null or
            // empty path leaves every path field null.
            SetPaths(path_, null);

            _act46ImportExportModel = new Act46ImportExportModel(this);

            _ahwModels = new ObservableCollection<AhwModel>();
            _rawAhwModels = new ObservableCollection<AhwModel>();
            _rawPlantModels = new ObservableCollection<PlantModel>();
            _ahwMultiImportModels = new ObservableCollection<KeyValuePair<string, IList<AhwModel>>>();
            _plantModels = new ObservableCollection<PlantModel>();
            _plantMultiImportModels = new ObservableCollection<KeyValuePair<string, IList<PlantModel>>>();
            MobModels = new List<MobModel>();

            _dictFilesForMultiImport = new Dictionary<int, string>();
            LstDevNumbers = new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// MemberwiseClone copies field references, so the clone shares every collection, the Model
        /// and the import/export model with this instance.
        /// </summary>
        public System.Object CopyMemberwise()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Does nothing for a null or empty path. The database name is taken from
        /// overwriteDatabaseName_ when given, else from the source name, with directory and
        /// extension stripped: ("lists\site.xml", null) gives "site.sdf", ("lists\site.xml",
        /// "merged.xyz") gives "merged.sdf".
        /// </summary>
        public void SetPaths(string path_, string overwriteDatabaseName_)
        {
            if (!string.IsNullOrEmpty(path_))
            {
                _sourceFilePath = Path.GetDirectoryName(path_);
                _sourceFileName = Path.GetFileName(path_);

                _databaseName =
                    GetDatabaseNameFromSourceFilename(overwriteDatabaseName_ ?? _sourceFileName) + DatabaseExtension;

                _databasePath = Act46Settings.Default.DatabasePath;

                // Later Model calls work on this database file.
                _model.SetUserDb(Act46Settings.Default.DatabasePath, _databaseName);
            }
        }

        /// <summary>
        /// sets pathes to all input files used for multi-input
        /// </summary>
        /// <param name="paths_"></param>
        /// <param name="overwriteDatabaseName_"></param>
        public void SetPathsForMultiInput(string[] paths_, string overwriteDatabaseName_)
        {
            // An empty array makes paths_[0] throw IndexOutOfRangeException; a null or empty first
            // entry leaves all state unchanged.
            if (paths_ != null)
            {
                if (!string.IsNullOrEmpty(paths_[0]))
                {
                    // Clearing first drops the indexes of an earlier selection so numbering
                    // restarts at 1.
                    _dictFilesForMultiImport.Clear();
                    _sourceFilePath = Path.GetDirectoryName(paths_[0]);
                    _sourceFileName = Path.GetFileName(paths_[0]);
                    _sourceFilesForMultiImport = paths_;

                    // Indexes start at 1 because single-file import stamps index 0; {a.xml, b.xml}
                    // becomes {1: a.xml, 2: b.xml}, and a duplicated path gets two keys.
                    int fileIndex = 1;
                    Dictionary<int, string> dict_ = _dictFilesForMultiImport;
                    if (dict_ != null)
                    {
                        foreach (string path_ in paths_)
                        {
                            dict_[fileIndex++] = path_;
                        }
                    }

                    // One path names the database after that file; several paths give
                    // "MultiMerge.sdf" unless overwriteDatabaseName_ is set.
                    _databaseName = GetDatabaseNameFromSourceFilename(overwriteDatabaseName_ ?? ((paths_.Length == 1) ? _sourceFileName : MultiInputDBName)) + DatabaseExtension;

                    _databasePath = Act46Settings.Default.DatabasePath;
                    _model.SetUserDb(Act46Settings.Default.DatabasePath, _databaseName);
                }
            }
        }

        /// <summary>
        /// The database name comes from path_ through SetPaths; multiImport_ is passed as both
        /// flags to ErzeugeNeueDatenbank.
        /// </summary>
        public void CreateDataBase(string path_,bool multiImport_ = false)
        {
            SetPaths(path_, null);

            _model.ErzeugeNeueDatenbank(createTable_: multiImport_, newTableForMultiImport_: multiImport_);
        }

        /// <summary>
        /// A .sdf source is loaded from its own directory; any other extension is parsed and
        /// imported into a new database in the configured directory.
        /// </summary>
        public void OpenDatabase()
        {
            if (IsSourceFileDatabase())
            {
                LoadDatabase(_sourceFilePath);
                ClearDuplicatesInfo();
            }
            else
            {
                OpenExistingDeviceListFile();
            }
        }

        public void CloseDatabase()
        {
            _model.CloseDatabase();
        }

        /// <summary>
        /// Only the first selected file decides the .sdf branch, and that branch loads from the
        /// configured directory rather than the source directory. With createDb_ false the parsed
        /// files are saved into the existing database. Grouping by file index runs after either
        /// branch.
        /// </summary>
        public void OpenDatabaseForMultiImport(bool createDb_)
        {
            if (IsSourceFileDatabase())
            {
                LoadDatabase(_databasePath);
                ClearDuplicatesInfo();
            }
            else
            {
                OpenExistingDeviceListFilesForMultiImport(createDb_);
            }
            SetMultiImportModels();
        }

        /// <summary>
        /// Without an argument, groups by this instance's file dictionary and clears earlier
        /// groups; with parentDict, uses that map and appends to existing groups. Rooted paths
        /// shrink to bare names and relative entries stay as given, e.g. {1: "C:\in\a.xml", 2: "b"}
        /// becomes {1: "a", 2: "b"}.
        /// </summary>
        public void SetMultiImportModels(Dictionary<int, string> parentDict = null)
        {
            Dictionary<int, string> usedDict = _dictFilesForMultiImport;
            bool clearMultiImportFiles = true;

            if (parentDict != null)
            { 
                usedDict = parentDict;
                clearMultiImportFiles = false;
            }

            Dictionary<int, string> modDict = new Dictionary<int, string>();
			foreach(int key in usedDict.Keys)
			{
				if ( Path.IsPathRooted( usedDict[key] ) )
				{
					modDict.Add( key, Path.GetFileNameWithoutExtension( usedDict[key] ) );
				}
				else
				{
					modDict.Add( key, usedDict[key] );
				}
			}

			usedDict = modDict;
            // AHW models take precedence: plant models are grouped only when no AHW models are
            // loaded.
            if (AhwModels != null && AhwModels.Count > 0)
            {
                if (AhwMultiImportModels != null && AhwMultiImportModels.Count > 0)
                {
                    if (clearMultiImportFiles)
                    {
                        AhwMultiImportModels.Clear();
                    }
                }

				foreach ( int key in usedDict.Keys )
				{
					// Each AHW record whose FILE_NAME_IDX equals the key adds a (GER_NR11, file
					// name) pair.
					LstDevNumbers.AddRange( AhwModels.Where( ahwModel => ahwModel != null && ahwModel.FILE_NAME_IDX.Equals( key ) ).Select( ahwModel => new KeyValuePair<string, string>( ahwModel.GER_NR11, usedDict[key] ) ) );
					// The group is keyed by display file name; an index with no matching models
					// still gets an empty group.
					if( AhwMultiImportModels != null )
					AhwMultiImportModels.Add( new KeyValuePair<string, IList<AhwModel>>( usedDict[key], AhwModels.Where( model_ => model_.FILE_NAME_IDX == key ).ToList() ) );
				}
             }
             else if (PlantModels != null && PlantModels.Count > 0)
             {
                 if (PlantMultiImportModels != null && PlantMultiImportModels.Count > 0)
                 {
                     if (clearMultiImportFiles)
                     {
                         PlantMultiImportModels.Clear();
                     }
                 }

 				foreach ( int key in usedDict.Keys )
				{
					// For plant records the device number is GeraeteIdentifikation turned into
					// text.
					LstDevNumbers.AddRange( PlantModels.Where( plantModel => plantModel != null && plantModel.FILE_NAME_IDX.Equals( key ) ).Select( plantModel => new KeyValuePair<string, string>( plantModel.GeraeteIdentifikation.ToString(), usedDict[key] ) ) );
					if( PlantMultiImportModels != null )
					PlantMultiImportModels.Add( new KeyValuePair<string, IList<PlantModel>>( usedDict[key], PlantModels.Where( model_ => model_.FILE_NAME_IDX == key ).ToList() ) );
				}
             }
         }

        /// <summary>
        /// Both filters come from the import/export model built in the constructor.
        /// </summary>
        public string GetImportFilter()
        {
            return _act46ImportExportModel.Import.GetFilter();
        }
        public string GetExportFilter()
        {
            return _act46ImportExportModel.Export.GetFilter();
        }
        /// <summary>
        /// DevicePackageModelList.exportDatas is static, so the export-mode setting is applied to
        /// all lists before writing. File.Create replaces an existing file. DeviceCount counts only
        /// standard devices among received packages, and the export name is the target name without
        /// extension, e.g. "report.csv" gives "report". dictItem goes unchanged to Export.Run.
        /// </summary>
        public void SaveFile(string path_, int filterIndex_, object dictItem = null)
        {
            DevicePackageModelList.exportDatas = Act46Settings.Default.SelectedExportMode ==
                                                 ExportOptions.AllDevices;

            using (Stream stream = File.Create(path_))
            {
                _act46ImportExportModel.DeviceCount = ReceivedDevicePackageModels.GetCount(BusinessObjects.DevicePackage.EDeviceType.StandardDevice);
                _act46ImportExportModel.ExportDateTime = System.DateTime.Now;
                _act46ImportExportModel.ExportName = Path.GetFileNameWithoutExtension(path_);
                _act46ImportExportModel.Export.Run(stream, filterIndex_, dictItem);
                stream.Close();
            }
        }

        /// <summary>
        /// Refers to the source .sdf only when the source is a .sdf and the multi-import dictionary
        /// holds exactly one entry; SetPaths alone leaves that dictionary empty, so this case needs
        /// SetPathsForMultiInput with one path.
        /// </summary>
        public AhwPackageModel CreateAhwPackageModel(string deviceNumber_)
        {
            if (IsSourceFileDatabase() && _dictFilesForMultiImport.Count == 1)
            {
                return new AhwPackageModel(_sourceFilePath, _sourceFileName, deviceNumber_);
            }

            return new AhwPackageModel(_databasePath, _databaseName, deviceNumber_);
        }
        
        #region Private Methods
        /// <summary>
        /// An omitted or empty argument means the configured DatabasePath; CreateDirectory does
        /// nothing if the directory exists. Any failure is rethrown as DirectoryNotFoundException,
        /// with the original as inner exception and its message formatted into the text for id 44.
        /// </summary>
        public static string EnsureDatabaseDirectoryExists(string dataBasePathS_= "")
        {
            try
            {
                string dataBasePath = CheckDbPathName(dataBasePathS_);

                Directory.CreateDirectory(dataBasePath);

                return dataBasePath;
            }
            catch (Exception ex)
            {
                string msg = string.Format(MultiLang.ml.ml_string(44,
                                               "Das konfigurierte Anlagenverzeichnis konnte nicht gefunden werden.\nBeim Versuch es zu erstellen ist folgender Fehler aufgetreten:\r\n{0}\r\n\r\nStellen sie sicher dass das angebene Laufwerk existiert oder ändern Sie das Anlagenverzeichnis in den Einstellungen."),
                                           ex.Message);
                throw new DirectoryNotFoundException(msg, ex);
            }
        }

        /// <summary>
        /// Only the exact empty string is replaced; null passes through, and CreateDirectory then
        /// throws, which the caller wraps.
        /// </summary>
        private static string CheckDbPathName(string dataBasePathS_)
        {
            string dataBasePath = dataBasePathS_;

            if (dataBasePath == string.Empty)
            {
                // try to write database in path configured in user settings
                dataBasePath = Act46Settings.Default.DatabasePath;
            }

            return dataBasePath;
        }

        /// <summary>
        /// Comparison ignores case, so ".SDF" counts; a name without extension gives an empty
        /// string and false.
        /// </summary>
        private bool IsSourceFileDatabase()
        {
            string extension = Path.GetExtension(_sourceFileName);
            return extension != null && (extension.Equals(DatabaseExtension, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Creates a fresh database in the configured directory, parses the source file into it and
        /// reloads; a parse result other than 0 takes the LoescheDb branch instead.
        /// </summary>
        private void OpenExistingDeviceListFile()
        {
            EnsureDatabaseDirectoryExists();

            _model.SetUserDb(Act46Settings.Default.DatabasePath, _databaseName);
            _model.ErzeugeNeueDatenbank(createTable_: true, newTableForMultiImport_: false);

            using (Stream stream = File.Open(Path.Combine(_sourceFilePath, _sourceFileName), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int fileInfo = _act46ImportExportModel.GetImportFilterIndex(Path.GetExtension(_sourceFileName));
                var parseReturn = _act46ImportExportModel.Import.Parse(stream, fileInfo);

                if (parseReturn == 0)
                {
                    // The exact-type check means subclasses of AhwPlantMobDataModel are saved
                    // without the file stamps. Index 0 marks single-file import.
                    if (_act46ImportExportModel.AhwPlantMobDataModel.GetType() == typeof(AhwPlantMobDataModel))
                    {
                        _act46ImportExportModel.AhwPlantMobDataModel.AHW_FILE_NAME_IDX = 0;
                        _act46ImportExportModel.AhwPlantMobDataModel.AHW_FILE_NAME = Path.GetFileNameWithoutExtension(_sourceFileName);
                        _act46ImportExportModel.AhwPlantMobDataModel.PLANT_FILE_NAME_IDX = 0;
                        _act46ImportExportModel.AhwPlantMobDataModel.PLANT_FILE_NAME = Path.GetFileNameWithoutExtension(_sourceFileName);
                    }
                    _act46ImportExportModel.Import.SaveImported(_act46ImportExportModel.AhwPlantMobDataModel, fileInfo);
                    // Reloads from the configured directory, where the database was just created.
                    LoadDatabase(Act46Settings.Default.DatabasePath);
                }
                else
                {
                    _model.LoescheDb();
                }
            }
        }

        /// <summary>
        /// Parses the files in selection order into one database, reloading after each successful
        /// file; files whose parse fails are removed from the index dictionary afterwards.
        /// </summary>
        private void OpenExistingDeviceListFilesForMultiImport(bool createDb_)
        {
            EnsureDatabaseDirectoryExists();

            _model.SetUserDb(Act46Settings.Default.DatabasePath, _databaseName);
            if (createDb_)
            {
                _model.ErzeugeNeueDatenbank(createTable_: true, newTableForMultiImport_: true);
            }

            bool addedToMultiImport = false;

            Dictionary<int, string> removeFromMultiImport = new Dictionary<int, string>();

            foreach (string path in _sourceFilesForMultiImport)
            {
                // FirstOrDefault yields key 0 when the path is not in the dictionary; with
                // duplicated paths every copy gets the first matching key, e.g. {1: a, 2: a} gives
                // 1 twice.
                int fileIdx = _dictFilesForMultiImport.FirstOrDefault(x => x.Value == path).Key;

                string folder = Path.GetDirectoryName(path);
                string fileName = Path.GetFileName(path);

                using (Stream stream = File.Open(Path.Combine(folder, fileName), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    int fileInfo = _act46ImportExportModel.GetImportFilterIndex(Path.GetExtension(fileName));
                    var parseReturn = _act46ImportExportModel.Import.Parse(stream, fileInfo);

                    if (parseReturn == 0)
                    {
                        if(_act46ImportExportModel.AhwPlantMobDataModel.GetType() == typeof(AhwPlantMobDataModel))
                        {
                            // Set only when the exact-type check passes, so if no file yields that
                            // type the database goes to LoescheDb even when other files parsed.
                            addedToMultiImport = true;
                            _act46ImportExportModel.AhwPlantMobDataModel.AHW_FILE_NAME_IDX = fileIdx;
                            _act46ImportExportModel.AhwPlantMobDataModel.AHW_FILE_NAME = Path.GetFileNameWithoutExtension(_dictFilesForMultiImport[fileIdx]);
                            _act46ImportExportModel.AhwPlantMobDataModel.PLANT_FILE_NAME_IDX = fileIdx;
                            _act46ImportExportModel.AhwPlantMobDataModel.PLANT_FILE_NAME = Path.GetFileNameWithoutExtension(_dictFilesForMultiImport[fileIdx]);
                        }

                        _act46ImportExportModel.Import.SaveImported(_act46ImportExportModel.AhwPlantMobDataModel, fileInfo);
                        LoadDatabase(Act46Settings.Default.DatabasePath);
                    }
                    else
                    {
                        // Removed after the loop so SetMultiImportModels no longer builds a group
                        // for this file.
                        removeFromMultiImport[fileIdx] = _dictFilesForMultiImport[fileIdx];
                    }
                }
            }

            if (removeFromMultiImport.Count > 0)
            {
                foreach (KeyValuePair<int, string> file in removeFromMultiImport)
                {
                    _dictFilesForMultiImport.Remove(file.Key);
                }
            }

            if (!addedToMultiImport)
            {
                _model.LoescheDb();
            }
        }

        private void ClearDuplicatesInfo()
        {
            _act46ImportExportModel.Import.ClearDuplicates();
        }

        /// <summary>
        /// Copying the delegate to a local keeps an unsubscribe between the null check and the call
        /// from leaving a null handler.
        /// </summary>
        private void RaiseDatabaseOpened()
        {
            EventHandler handler = DatabaseOpened;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Order matters: GetMobDaten fills ReceivedDevicePackageModels before the AHW and plant
        /// setters, which filter against it. The raw lists keep everything Model returns;
        /// InitExport learns whether any AHW rows exist; the event is raised last.
        /// </summary>
        private void LoadDatabase(string path_)
        {
            bool ahwFound = false;

            _model.SetUserDb(path_, _databaseName);

            GetMobDaten();
            
            RawAhwModels = _model.GetAhwDaten();
            AhwModels = RawAhwModels;

            if (RawAhwModels != null && RawAhwModels.Count > 0)
            {
                ahwFound = true;
            }

            RawPlantModels = _model.GetPlantDaten();
            PlantModels = RawPlantModels;

            _act46ImportExportModel.InitExport(ahwFound);
            RaiseDatabaseOpened();
        }

        /// <summary>
        /// Refills the received list in place after each package's group index is set from its
        /// subtype.
        /// </summary>
        private void GetMobDaten()
        {
            MobModels = _model.GetMobDaten(false);

            DevicePackageModelList foundDevicePackageModels = _model.GetAllDevicePackages();
            UpdateDevicesGroupIndexes(foundDevicePackageModels);
            ReceivedDevicePackageModels.Clear();
            ReceivedDevicePackageModels.AddRange(foundDevicePackageModels);
        }

        private void UpdateDevicesGroupIndexes(DevicePackageModelList devices)
        {
            foreach (DevicePackageModel deviceModel in devices)
            {
                // Each element is cast to DevicePackage; any other type throws
                // InvalidCastException.
                BusinessObjects.DevicePackage dev = (BusinessObjects.DevicePackage)deviceModel;
                dev.DeviceGroupIndex = DeviceCategories.DeviceCategory.GetMediumForGrouping(dev.DeviceSubType);
            }
        }
        #endregion

        #region Properties
        public Model MainModel
        {
            get { return _model; }
        }

        public DevicePackageModelList ReceivedDevicePackageModels
        {
            get { return _receivedDevicePackageModels; }
        }

        public DevicePackageModelList MissingDevicePackageModels
        {
            get { return _missingDevicePackageModels; }
        }

        public IList<MobModel> MobModels { get; private set; }

        public IList<KeyValuePair<string, IList<AhwModel>>> AhwMultiImportModels
        {
            get { return _ahwMultiImportModels; }
            set { var models = new ObservableCollection<KeyValuePair<string, IList<AhwModel>>>(value.ToList()); }
        }

        public IList<KeyValuePair<string, IList<PlantModel>>> PlantMultiImportModels
        {
            get { return _plantMultiImportModels; }
            set { var models = new ObservableCollection<KeyValuePair<string, IList<PlantModel>>>(value.ToList()); }
        }

        /// <summary>
        /// Keeps a record when GER_NR11 is not an integer or no received device has that number:
        /// "123" is dropped if device 123 was received, "12A" is always kept. Blank STRASSE and
        /// LAGE get texts 17 and 18; these objects are shared with RawAhwModels, which shows the
        /// filled texts too.
        /// </summary>
        public IList<AhwModel> AhwModels
        {
            get { return _ahwModels; }
            private set
            {
                int deviceNumber;
                // ToList runs the filter before Clear, so the result never depends on the
                // collection being emptied.
                ObservableCollection<AhwModel> foundAhwModels =
                    new ObservableCollection<AhwModel>(
                        value.Where(
                            ahwModel_ => !int.TryParse(ahwModel_.GER_NR11, out deviceNumber) || ReceivedDevicePackageModels.All(
                                deviceModel_ => ((BusinessObjects.DevicePackage)deviceModel_).DeviceNumber != deviceNumber)).ToList());
                _ahwModels.Clear();

                foreach (AhwModel model in foundAhwModels)
                {
                    if (string.IsNullOrEmpty(model.STRASSE))
                    {
                        model.STRASSE = MultiLang.ml.ml_string(17, "Keine Strasse");
                    }

                    if (string.IsNullOrEmpty(model.LAGE))
                    {
                        model.LAGE = MultiLang.ml.ml_string(18, "Keine Lage");
                    }

                    _ahwModels.Add(model);
                }
            }
        }

        /// <summary>
        /// Copies value before clearing, so assigning the collection's own contents still works and
        /// the instance bound to views stays the same.
        /// </summary>
        public IList<AhwModel> RawAhwModels
        {
            get { return _rawAhwModels; }
            private set
            {
                ObservableCollection<AhwModel> foundAhwModels =
                    new ObservableCollection<AhwModel>(value);
                _rawAhwModels.Clear();

                foreach (AhwModel model in foundAhwModels)
                {
                    _rawAhwModels.Add(model);
                }
            }
        }

        public IList<PlantModel> RawPlantModels
        {
            get { return _rawPlantModels; }
            private set
            {
                ObservableCollection<PlantModel> foundPlantModels =
                    new ObservableCollection<PlantModel>(value);
                _rawPlantModels.Clear();

                foreach (PlantModel model in foundPlantModels)
                {
                    _rawPlantModels.Add(model);
                }
            }
        }

        /// <summary>
        /// Drops plants whose GeraeteIdentifikation converts to a received device number;
        /// Convert.ToInt32 throws on non-numeric text, unlike the AHW TryParse. Each remaining
        /// plant is wrapped as a smoke-detector package; those not found by device number go to
        /// MissingDevicePackageModels and to this list, ordered by FabrikationsNummer only when
        /// SortPLTList is set, else in load order.
        /// </summary>
        public IList<PlantModel> PlantModels
        {
            get { return _plantModels; }
            private set
            {
                ObservableCollection<PlantModel> foundPlantModels =
                    new ObservableCollection<PlantModel>(value.Where(
                            pltModel_ => ReceivedDevicePackageModels.All(
                                deviceModel_ => ((BusinessObjects.DevicePackage)deviceModel_).DeviceNumber != System.Convert.ToInt32(pltModel_.GeraeteIdentifikation))).ToList());
                List<PlantModel> missingDevicePackageModels = new List<PlantModel>();

                _plantModels.Clear();
                MissingDevicePackageModels.Clear();

                foreach (PlantModel plantModel in foundPlantModels)
                {
                    var pltDevicePackageModel = new DevicePackageModel(plantModel, BusinessObjects.DevicePackage.EDeviceType.SmokeDetector);
                    var comparer = new DevicePackageModelComparer(DevicePackageModelComparer.ECompare.DeviceNumber);

                    if (ReceivedDevicePackageModels.Find(pltDevicePackageModel, comparer) == null)
                    {
                        MissingDevicePackageModels.Add(pltDevicePackageModel);
                        missingDevicePackageModels.Add(plantModel);
                    }
                }

                IEnumerable<PlantModel> sortResult = !Act46Settings.Default.SortPLTList ? (IEnumerable<PlantModel>)missingDevicePackageModels : missingDevicePackageModels.OrderBy(p_ => p_.FabrikationsNummer);

                foreach (PlantModel model in sortResult)
                {
                    _plantModels.Add(model);
                }
            }
        }
        
        /// <summary>
        /// Includes the ".sdf" extension.
        /// </summary>
        public string DatabaseName
        {
            get { return _databaseName; }
        }

        public Act46ImportExportModel Act46ImportExportModel
        {
            get { return _act46ImportExportModel; }
        }
        #endregion

        #region Attributes
        private readonly Act46ImportExportModel _act46ImportExportModel;
        private readonly DevicePackageModelList _missingDevicePackageModels;
        private readonly Model _model;
        private readonly DevicePackageModelList _receivedDevicePackageModels;
        private readonly ObservableCollection<AhwModel> _ahwModels;
        private readonly ObservableCollection<AhwModel> _rawAhwModels;
        private readonly ObservableCollection<PlantModel> _rawPlantModels;
        private readonly ObservableCollection<KeyValuePair<string, IList<AhwModel>>> _ahwMultiImportModels;
        private readonly ObservableCollection<PlantModel> _plantModels;
        private readonly ObservableCollection<KeyValuePair<string, IList<PlantModel>>> _plantMultiImportModels;

        /// <summary>
        /// Set only from the configured DatabasePath.
        /// </summary>
        private string _databaseName;
        private string _databasePath;
        private string _sourceFileName;
        private string _sourceFilePath;
        /// <summary>
        /// Order in which multi-import parses the files.
        /// </summary>
        private string[] _sourceFilesForMultiImport;
        /// <summary>
        /// Maps 1-based file index to full path; shared with callers through
        /// GetDictFilesForMultiImport.
        /// </summary>
        readonly Dictionary<int, string> _dictFilesForMultiImport;
        #endregion
    }
}
