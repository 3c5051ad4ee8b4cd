/*
 * Loads one or more AHW, plant or .sdf import files into a database model and exposes the result
 * to WPF as grouped, sorted collection views of received, additional and missing devices.
 * OpenOrCreateDatabaseFromFile and OpenOrCreateDatabaseFromFiles first call Clear, then set the
 * source paths on _databaseModel and open it. Afterwards they reset MaxDevices, rebuild the
 * collector view model and pick DatabaseSourceFileOption. OnReceivedDevicePackageModel then
 * matches each incoming package against AhwModels and PlantModels, removes the matched records,
 * saves the package through _model and appends it to ReceivedDevicePackageModels, whose views
 * raise the count notifications. For export, CreateSaveFileNames must fill the save-name
 * dictionaries before ConfirmSettingsCommand runs OnConfirmSettings on a background task. The
 * split and merge helpers point Db.DbPathName at other files and end by pointing it back at the
 * path they started from.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Act46ApplicationLib.Database;
using ACT46Lib;
using ACT46Lib.Logging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Act46ApplicationLib.ImportExport;
using Act46ApplicationLib.ReadoutController;
using Act46ApplicationLib.Settings;
using Act46ApplicationLib.UiRequest;
using Act46FormsModel;
using Act46FormsModel.BusinessObjects;
using Act46WpfApplication.Utility;
using Act46WpfApplication.Utility.WPF;
using Act46WpfApplication.ViewModels;
using Act46WpfApplication.ViewModels.DeviceInformationViewModels;
using BusinessObjects;
using DataObjects;
using DataObjects.AdoNet;

namespace Act46WpfApplication.Managers
{
    /// <summary>
    /// Serves as a bindable view model (SetProperty, OnPropertyChanged) and takes incoming device
    /// packages through OnReceivedDevicePackageModel. Every collection view it exposes wraps
    /// collections owned by _databaseModel, so those collections must exist before the views are
    /// built in the constructor.
    /// </summary>
    public class DatabaseManager : ViewModelBase, IReceivedDevicePackagesHandler
    {
        private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(DatabaseManager));
        /// <summary>
        /// Shows only valid standard-device packages whose first device item has Object_Storage
        /// equal to Model.IdAdditionalDevicesReceived, grouped by DeviceGroupIndex.
        /// </summary>
        private readonly ICollectionView _additionalDevicesCollectionView;
        private Act46DatabaseModel _databaseModel;
        /// <summary>
        /// Both this view and _missingDevicesCollectionView wrap AhwModels with the same sort and
        /// the same three grouping levels. This one feeds MissingDevicesMultiImport and the other
        /// feeds MissingDevices.
        /// </summary>
        private readonly ICollectionView _missingDevicesCollectionViewMuliImp;
        private readonly ICollectionView _missingDevicesCollectionView;
        private readonly ICollectionView _missingDevicesCollectionViewPlt;
        private readonly Model _model;
        /// <summary>
        /// Built from CollectionViewSource.GetDefaultView, so its filter, grouping and sort also
        /// apply to any other binding that uses the default view of ReceivedDevicePackageModels.
        /// </summary>
        private readonly ICollectionView _receivedDevicesCollectionView;

        private DevicePackageDeviceInformationViewModel _collectorDeviceViewModel;
        private string _databaseName;
        private Act46WpfApplication.Controls.TrafficLightViewModel.TrafficLightState _devicePackageReceivedState;
        /// <summary>
        /// Reset to 0 on every database open and otherwise only raised, through UpdateMaxDevices.
        /// </summary>
        private int _maxDevices;
        private string _timeSinceReadoutStarted;
        /// <summary>
        /// Cycles through 0..20 in AddToReceivedDeviceCounter.
        /// </summary>
        private int _receivedDevicesCounter;
        private bool _calledforMultiImport;
        /// <summary>
        /// Maps a table id to a source file name without directory or extension. It is rebuilt from
        /// scratch on every read of DictFilesForMultiImport.
        /// </summary>
        private Dictionary<int, string> _dictFilesForMultiImport;
        /// <summary>
        /// Maps the same keys to the timestamped save name built in CreateSaveFileNames.
        /// OnConfirmSettings iterates it to decide which files to write.
        /// </summary>
        private Dictionary<int, string> _dictSaveFilesForMultiImport;
        /// <summary>
        /// For each key, holds the save name at index 0 and the original source name at index 1.
        /// OnConfirmSettings reads index 1 to match raw AHW and plant records by FILE_NAME.
        /// </summary>
        private Dictionary<int, List<string>> _dictSaveFileNamesForMultiImport;
        private string _newSelectedMultiImputPath;
        private bool _hasMultiImputPathChanged;
        private PlantMultiImportModelManager _plantMultiImportModelManager;
        private string missingFileNameIdx;

        /// <summary>
        /// Re-raised from _databaseModel.DatabaseOpened with the database model as sender.
        /// </summary>
        public event EventHandler DatabaseOpened;
        /// <summary>
        /// The argument is true when the package was saved as an additional device, that is, it
        /// matched no imported AHW or plant record.
        /// </summary>
        public event Action<bool> ReceivedNewDevicePackageModel;

        public DatabaseManager(Model model_)
        {
            _model = model_;
            // Starts with an empty database name. The real source and target paths are supplied
            // later through SetPathsForMultiInput before anything is opened.
            _databaseModel = new Act46DatabaseModel(string.Empty, _model);
            _databaseModel.DatabaseOpened += (sender_, args_) =>
            {
                EventHandler handler = DatabaseOpened;
                if (handler != null) handler(sender_, args_);
            };
            // Import and export errors raised by the model are shown to the user through
            // Act46ImportExportModelOnErrorOccured.
            _databaseModel.Act46ImportExportModel.ErrorOccured += Act46ImportExportModelOnErrorOccured;

            _dictFilesForMultiImport = new Dictionary<int, string>();
            _dictSaveFilesForMultiImport = new Dictionary<int, string>();
            _dictSaveFileNamesForMultiImport = new Dictionary<int, List<string>>();

            // Natural sorting is switched on by a setting. A null CustomSort leaves the items in
            // collection order.
            _missingDevicesCollectionViewMuliImp = new ListCollectionView(AhwModels)
            {
                CustomSort = Act46Settings.Default.SortAHWList ? new AhwNaturalSortComparer() : null
            };
            // Three grouping levels are used: source file, then STRASSE, then LAGE.
            // MissingDevicesMultiImport relies on the file level being the top level when it
            // unwraps a single group.
            _missingDevicesCollectionViewMuliImp.GroupDescriptions.Add(new PropertyGroupDescription("FILE_NAME"));
            _missingDevicesCollectionViewMuliImp.GroupDescriptions.Add(new PropertyGroupDescription("STRASSE"));
            _missingDevicesCollectionViewMuliImp.GroupDescriptions.Add(new PropertyGroupDescription("LAGE"));

            _missingDevicesCollectionViewPlt = new ListCollectionView(PlantModels)
            {
                CustomSort = Act46Settings.Default.SortPLTList ? new PltNaturalSortComparer() : null
            };
            // Plant records are grouped by source file only.
            _missingDevicesCollectionViewPlt.GroupDescriptions.Add(new PropertyGroupDescription("FILE_NAME"));

            _missingDevicesCollectionView = new ListCollectionView(AhwModels)
            {
                CustomSort = Act46Settings.Default.SortAHWList ? new AhwNaturalSortComparer() : null
            };
            _missingDevicesCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("FILE_NAME"));
            _missingDevicesCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("STRASSE"));
            _missingDevicesCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("LAGE"));

            _additionalDevicesCollectionView = new ListCollectionView(_databaseModel.ReceivedDevicePackageModels);
            _additionalDevicesCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("DeviceGroupIndex"));
            // A package appears here only if it passes every check, including a non-empty
            // DeviceItems list. Without the Count check, DeviceItems[0] would throw for empty
            // packages.
            _additionalDevicesCollectionView.Filter = devicePackage_ =>
            {
                var devicePackage = devicePackage_ as DevicePackageModel;
                if (devicePackage != null)
                    return devicePackage.Valid && devicePackage.DeviceType == BusinessObjects.DevicePackage.EDeviceType.StandardDevice &&
                           devicePackage.DeviceItems.Count > 0 &&
                           devicePackage.DeviceItems[0].Object_Storage == Model.IdAdditionalDevicesReceived;
                return false;
            };

            // Filter and grouping changes surface as CollectionChanged on the view. Re-raising the
            // count properties makes their getters recompute and grow MaxDevices.
            _additionalDevicesCollectionView.CollectionChanged += (sender_, args_) =>
            {
                OnPropertyChanged("AdditionalDevicesCount");
                OnPropertyChanged("IsDiagramVisible");
            };

            // Each '|'-separated segment of the export filter becomes one entry, in order.
            // SelectedExportType starts at the first entry, and GetSaveFileFilterIndex later
            // returns positions in this list.
            AvailableExportTypes = GetExportFilter().Split('|').ToList();
            SelectedExportType = AvailableExportTypes[0];
            RegisterCommands();

            _receivedDevicesCollectionView = CollectionViewSource.GetDefaultView(_databaseModel.ReceivedDevicePackageModels);
            _receivedDevicesCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("DeviceGroupIndex"));
            // The complement of the additional-devices filter on the same collection. A valid
            // standard package with an empty Object_Storage lands here; a package with any other
            // storage value that is not the additional-devices id shows in neither view.
            _receivedDevicesCollectionView.Filter = devicePackage_ =>
            {
                var devicePackage = devicePackage_ as DevicePackageModel;
                if (devicePackage != null)
                    return devicePackage.Valid && devicePackage.DeviceType == BusinessObjects.DevicePackage.EDeviceType.StandardDevice &&
                           devicePackage.DeviceItems.Count > 0 && devicePackage.DeviceItems[0].Object_Storage == string.Empty;
                return false;
            };
            // One SortDescription instance is shared by both views, so devices are ordered by
            // ascending DeviceNumber inside each DeviceGroupIndex group.
            SortDescription sortDescription = new SortDescription("DeviceNumber", System.ComponentModel.ListSortDirection.Ascending);
            _receivedDevicesCollectionView.SortDescriptions.Add(sortDescription);
            _additionalDevicesCollectionView.SortDescriptions.Add(sortDescription);
            _receivedDevicesCollectionView.CollectionChanged += (sender_, args_) =>
            {
                OnPropertyChanged("ReceivedDevicesCount");
                OnPropertyChanged("IsDiagramVisible");
            };

            // AhwModels and PlantModels shrink as received packages are matched, so each change
            // refreshes the missing-device count.
            AhwModels.CollectionChanged += (sender_, args_) =>
            {
                OnPropertyChanged("MissingDevicesCount");
                OnPropertyChanged("IsDiagramVisible");
            };

            PlantModels.CollectionChanged += (sender_, args_) =>
            {
                OnPropertyChanged("MissingDevicesCount");
                OnPropertyChanged("IsDiagramVisible");
            };
            _plantMultiImportModelManager = new PlantMultiImportModelManager();
        }

        /// <summary>
        /// The cleared content lasts only until the next read of DictFilesForMultiImport, whose
        /// getter refills the dictionary.
        /// </summary>
        public void ClearFilesForMultiImport()
        {
            _dictFilesForMultiImport.Clear();
        }

        /// <summary>
        /// Rebuilds the id-to-name map from the database model, keeping only the bare file name. If
        /// the model reports exactly one file but the stored multi-merge file names hold more than
        /// one entry, those stored entries are added or overwrite by TableId. For example, {1:"a"}
        /// plus stored entries 1..3 yields three names.
        /// </summary>
        private void GetFilesNamesMulitImport()
        {
            _dictFilesForMultiImport.Clear();
            foreach (var v in _databaseModel.GetDictFilesForMultiImport())
            {
                _dictFilesForMultiImport[v.Key] = Path.GetFileNameWithoutExtension(v.Value);
            }

            if (_dictFilesForMultiImport.Count == 1)
            {
                var multiNames = DataAccess.MultiMergeFileNameDao;
                var switchVal = multiNames.GetDatas();
                if (switchVal.Count > 1)
                {
                    foreach (var val in switchVal)
                    {
                        _dictFilesForMultiImport[val.TableId] = Path.GetFileNameWithoutExtension(val.FileName);
                    }
                }
            }
        }

        private void Act46ImportExportModelOnErrorOccured(object sender_, Act46ApplicationLib.ImportExport.Act46ImportExportErrorEventArgs act46ImportExportErrorEventArgs_)
        {
            // Runs on the UI thread because it changes the cursor and shows a message box. Tabs in
            // the message are replaced by spaces before display.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                Mouse.OverrideCursor = null;

                string displayMessages = act46ImportExportErrorEventArgs_.Message.Replace("\t"
                    , " ");

                UiRequestHelpers.ShowMessageBox(UiRequest,
                    displayMessages,
                    act46ImportExportErrorEventArgs_.Title, MessageBoxImage.Error, MessageBoxButton.OK);
            }));

        }
        /// <summary>
        /// Does nothing for a null or empty path. Otherwise it follows the shared open sequence:
        /// Clear, set paths, open, fill multi-import models, report duplicates, then recompute
        /// counts, the collector view and the source-file option.
        /// </summary>
        public void OpenOrCreateDatabaseFromFile(string path_, string overwriteDatabaseName_ = null)
        {
            //File doesnt exist or wasn't chosen
            if (!string.IsNullOrEmpty(path_))
            {
                Clear();
                var sourceFilenamesList = new[] { path_ };
                _databaseModel.SetPathsForMultiInput(sourceFilenamesList, overwriteDatabaseName_);

                // Starts the export folder at the last saved path from the settings.
                SelectedMultiImputPath = Act46Settings.Default.LastSavePath;

                DatabaseName = _databaseModel.DatabaseName;
                Mouse.OverrideCursor = Cursors.Wait;

                try
                {

                    _databaseModel.OpenDatabase();
                    Dictionary<int, string> dictFiles = null;
                    // If reading DictFilesForMultiImport throws, dictFiles stays null and
                    // SetMultiImportModels receives null.
                    try
                    {
                        dictFiles = DictFilesForMultiImport;
                    }
                    catch
                    {

                    }
                     _databaseModel.SetMultiImportModels(dictFiles);
                    Mouse.OverrideCursor = null;

                    // Handle ambiguous lines
                    if (_databaseModel.Act46ImportExportModel.Import.DuplicatesFound > 0)
                    {
                        string affectedLines = string.Empty;
                        string duplicatesMessage = string.Empty;

                        foreach (List<int> lines in _databaseModel.Act46ImportExportModel.Import.DuplicatesData.Values)
                        {
                            string joinedLines = string.Join<int>(", ", lines);
                            affectedLines = affectedLines + " (" + joinedLines + ")";
                        }

                        string affectedLinesMessage = string.Format(MultiLang.ml.ml_string(183, "Betroffene Zeilen:{0}."), affectedLines);

                        // The singular and plural messages are chosen by count. Only the plural
                        // one takes the count as an argument.
                        if (_databaseModel.Act46ImportExportModel.Import.DuplicatesFound == 1)
                        {
                            duplicatesMessage = string.Format(MultiLang.ml.ml_string(180, "Beim Import wurde ein Eintrag mehrfach gefunden.")) +
                                "\n" + affectedLinesMessage;
                        }
                        else if (_databaseModel.Act46ImportExportModel.Import.DuplicatesFound > 1)
                        {
                            duplicatesMessage = string.Format(MultiLang.ml.ml_string(181, "Achtung! Beim Import wurden {0} Einträge mehrfach gefunden."),
                                _databaseModel.Act46ImportExportModel.Import.DuplicatesFound) + "\n" + affectedLinesMessage;
                        }

                        UiRequestHelpers.ShowMessageBox(UiRequest,
                            duplicatesMessage,
                            string.Format(MultiLang.ml.ml_string(182, "Hinweis")),
                            MessageBoxImage.Asterisk,
                            MessageBoxResult.None,
                            MessageBoxButton.OK);
                    }
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
                // Resets the scale and lets UpdateMaxDevices grow it from the three current
                // counts. Missing devices are counted as AHW plus plant records.
                MaxDevices = 0;

                UpdateMaxDevices(AdditionalDevicesCount);
                UpdateMaxDevices(ReceivedDevicesCount);
                UpdateMaxDevices(AhwModels.Count + PlantModels.Count);

                OnPropertyChanged("MissingDevicesMultiImport");

                // The collector view model is replaced only when the loaded packages contain a
                // collector device; otherwise the previous one stays.
                var collectorDeviceModel = GetCollectorDevicePackageModel();
                if (collectorDeviceModel != null)
                {
                    CollectorDeviceViewModel = new DevicePackageDeviceInformationViewModel(collectorDeviceModel);
                }

                SetDatabaseSourceFileOptions();
            }
        }
        /// <summary>
        /// Only path_[0] is checked, so path_ must be a non-null array with at least one element.
        /// That first path's extension also chooses between the .sdf merge branch and the plain
        /// import branch.
        /// </summary>
        public void OpenOrCreateDatabaseFromFiles(string[] path_, IBusyDialogController busyDialog, string overwriteDatabaseName_ = null, bool createDb_ = true)
        {
            if (!string.IsNullOrEmpty(path_[0]))
            {
                Clear();
                _databaseModel.SetPathsForMultiInput(path_, overwriteDatabaseName_);

                // The export folder becomes the directory of the source file. The previous folder
                // is kept if its text contains that directory, so "C:\data\out" survives a new
                // source directory of "C:\data".
                string lastPath = SelectedMultiImputPath;
                // Sets the FileDialog box to be the folder with the source file
                SelectedMultiImputPath = Path.GetDirectoryName(_databaseModel.GetSourcFilePath());
                SetBusyDialog(busyDialog, 20, 100);
                if (lastPath != null && lastPath.Contains(SelectedMultiImputPath))
                {
                    SelectedMultiImputPath = lastPath;
                }
                DatabaseName = _databaseModel.DatabaseName;

                try
                {
                    // The extension test is case-sensitive: ".SDF" takes the import branch.
                    if (Path.GetExtension(path_[0]).Equals(".sdf"))
                    {
                        // Merging several .sdf files moves the busy dialog from 25 to 50 percent,
                        // advancing per file inside CombineMultiMergeDbData.
                        int planximStart = 25;
                        int planximEnd = 50;
                        SetBusyDialog(busyDialog, planximStart, 0);
                        CombineMultiMergeDbData(busyDialog, planximStart, planximEnd);
                        SetBusyDialog(busyDialog, planximEnd, 1000);
                    }
                    else
                    {
                        // Records each import file under a 1-based running index, which
                        // GetFilesNamesMulitImport later reads back when the model reports only
                        // one file.
                        int idxCount = 0;
                        foreach (KeyValuePair<int, string> v in _databaseModel.GetDictFilesForMultiImport())
                        {
                            idxCount++;
                            var multiMergeFileNameDao = DataAccess.MultiMergeFileNameDao;
                            multiMergeFileNameDao.InsertData(
                                new MultiMergeFileNameData(idxCount, v.Value));
                        }
                    }

                    // Opening and cursor changes go through Dispatcher.Invoke, which is
                    // synchronous. The busy-dialog updates in between run on the calling thread.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        _databaseModel.OpenDatabaseForMultiImport(createDb_);
                    }));
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Mouse.OverrideCursor = null;
                    }));
                }
                finally
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Mouse.OverrideCursor = null;
                    }));
                }
                // Past this point the same recalculation as in the single-file path runs:
                // MaxDevices, the collector view and the source-file option.
                SetBusyDialog(busyDialog, 95, 100);

                MaxDevices = 0;

                UpdateMaxDevices(AdditionalDevicesCount);
                UpdateMaxDevices(ReceivedDevicesCount);
                UpdateMaxDevices(AhwModels.Count + PlantModels.Count);

                OnPropertyChanged("MissingDevicesMultiImport");

                var collectorDeviceModel = GetCollectorDevicePackageModel();
                if (collectorDeviceModel != null)
                {
                    CollectorDeviceViewModel = new DevicePackageDeviceInformationViewModel(collectorDeviceModel);
                }
                // A merged .sdf forces the Sdf option and the first export type containing "sdf".
                // Import files instead get a duplicate check, but only when any AHW or plant
                // records were loaded.
                if (Path.GetExtension(path_[0]).Equals(".sdf"))
                {
                    DatabaseSourceFileOption = DatabaseSourceFileOptions.Sdf;
                    SelectedExportType = 
                        AvailableExportTypes.FirstOrDefault(x_ => x_.Contains("sdf"));
                }
                else
                {
                    if (AhwModels.Count > 0 || PlantModels.Count > 0)
                    {
                        CheckDoubleModels(path_);
                    }
                    SetDatabaseSourceFileOptions();
                }
                SetBusyDialog(busyDialog, 100, 100);
            }
        }

        /// <summary>
        /// Sets the percentage and then blocks the calling thread for sleepTime milliseconds. With
        /// the default 0, Thread.Sleep only yields the time slice.
        /// </summary>
        void SetBusyDialog(IBusyDialogController busyDialog, int value, int sleepTime = 0)
        {
            busyDialog.PctComplete = value;
            System.Threading.Thread.Sleep(sleepTime);
        }

        /// <summary>
        /// Checks AHW records when any exist and otherwise checks plant records, so a mixed import
        /// is checked only for AHW duplicates. The message is shown through the dispatcher because
        /// this runs inside OpenOrCreateDatabaseFromFiles.
        /// </summary>
        private void CheckDoubleModels(string[] path_)
        {
            List<string> duplicatesNames = AhwModels.Count > 0 ? FindAwhsDuplicates(path_) : FindPlantsDuplicates(path_);

            if (duplicatesNames != null && duplicatesNames.Count > 0)
            {
                string messageDuplicates = string.Empty;
                string duplicatedDevicesMessage = GetDuplicatedDevicesMessage(duplicatesNames);
                if (duplicatesNames.Count == 1)
                {
                    // String.Format ignores the count argument when the text has no placeholder.
                    messageDuplicates = String.Format(MultiLang.ml.ml_string(180, "Beim Import wurde ein Eintrag mehrfach gefunden."), duplicatesNames.Count) + duplicatedDevicesMessage;
                }
                else
                {
                    messageDuplicates = String.Format(MultiLang.ml.ml_string(181, "Achtung! Beim Import wurden {0} Einträge mehrfach gefunden."), duplicatesNames.Count) + duplicatedDevicesMessage;
                }
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    MessageBoxResult r1 = UiRequestHelpers.ShowMessageBox(UiRequest, 
                        messageDuplicates, 
                        string.Format(MultiLang.ml.ml_string(182, "Hinweis"), duplicatesNames.Count), 
                        MessageBoxImage.Asterisk, 
                        MessageBoxResult.None, 
                        MessageBoxButton.OK);
                }));
            }
        }

        /// <summary>
        /// Combines duplicates reported while re-parsing each file with GER_NR11 values that occur
        /// more than once across all loaded AHW records.
        /// </summary>
        private List<string> FindAwhsDuplicates(string[] path_)
        {
            List<string> duplicatesWithin = FindDuplicatesWithinFiles(path_);
            List<string> duplicatesAcross = FindDoubleAhwsAcrossFiles();
            return MergeDuplicates(duplicatesWithin, duplicatesAcross);
        }

        private List<string> FindPlantsDuplicates(string[] path_)
        {
            // Parser keys for plant files carry extra characters, so they are cut down to the
            // 8-character serial before being merged with the GeraeteIdentifikation strings.
            List<string> duplicatesWithin = CleanPlantsSerialNumber(FindDuplicatesWithinFiles(path_));
            List<string> duplicatesAcross = FindDoublePlantsAcrossFiles();
            return MergeDuplicates(duplicatesWithin, duplicatesAcross);
        }

        /// <summary>
        /// Cleans plant entries of their prefix and trailing characters so that only the serial number remains.
        /// </summary>
        /// <param name="names">The list we're going to iterate and clean</param>
        /// <returns>A clean list of plant names</returns>
        private List<string> CleanPlantsSerialNumber(List<string> names)
        {
            List<string> cleanPlantsSerialNumbers = new List<string>();
            foreach (string name in names)
            {
                // Cuts from 9th character to subsequent until serial number is obtained.
                string cleanSerialNumber = name.StartsWith("*") ?
                        name.Remove(0, 1).Remove(8, name.Length - 9) :
                        name.Remove(0, 3).Remove(8, name.Length - 11);
                if (!cleanPlantsSerialNumbers.Contains(cleanSerialNumber))
                    cleanPlantsSerialNumbers.Add(cleanSerialNumber); 
            }
            return cleanPlantsSerialNumbers;
        }
        /// <summary>
        /// Finds duplicates within selected files. Use the already existing code for importation.
        /// </summary>
        /// <param name="path_">Array of file paths to find duplicated Awh models</param>
        /// <returns>List of duplicates found within files</returns>
        private List<string> FindDuplicatesWithinFiles(string[] path_)
        {
            List<string> duplicatesWithin = new List<string>();
            foreach (string path in path_)
            {
                string dir = Path.GetDirectoryName(path);
                string file = Path.GetFileName(path);
                // Opens each file read-only and lets other readers share it. Path.Combine of the
                // split directory and name rebuilds the original path.
                using (Stream fs = File.Open(Path.Combine(dir, file), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Parse replaces the importer's DuplicatesData on each call, so after the loop
                    // it holds the last file's duplicates.
                    _databaseModel.Act46ImportExportModel.Import.Parse(
                    fs, _databaseModel.Act46ImportExportModel.GetImportFilterIndex(Path.GetExtension(file))
                    );

                    foreach (string deviceNrs in _databaseModel.Act46ImportExportModel.Import.DuplicatesData.Keys) {
                        if (!duplicatesWithin.Contains(deviceNrs))
                        {
                            duplicatesWithin.Add(deviceNrs);
                        }
                    }
                }
            }
            return duplicatesWithin;
        }

        private List<string> FindDoubleAhwsAcrossFiles()
        {
            List<string> duplicates = new List<string>();

            // Compares every record with every other one, which is quadratic in the number of AHW
            // records. Any GER_NR11 held by two or more records is reported once, in first-seen
            // order.
            var duplicateAhws = AhwModels.Where(i_ => AhwModels.Where(o => o.GER_NR11 == i_.GER_NR11).Count() > 1).ToList();
            foreach (var item in duplicateAhws)
            {
                if (!duplicates.Contains(item.GER_NR11))
                {
                    duplicates.Add(item.GER_NR11);
                }
            }

            return duplicates;
        }

        private List<string> FindDoublePlantsAcrossFiles()
        {
            List<string> duplicates = new List<string>();

            // Same all-pairs test on GeraeteIdentifikation; values are converted to strings so
            // they can be merged with the parser keys.
            var duplicatePlants = PlantModels.Where(i_ => PlantModels.Where(o => o.GeraeteIdentifikation == i_.GeraeteIdentifikation).Count() > 1).ToList();
            foreach (var item in duplicatePlants)
            {
                if (!duplicates.Contains(item.GeraeteIdentifikation.ToString()))
                {
                    duplicates.Add(item.GeraeteIdentifikation.ToString());
                }
            }
            return duplicates;
        }

        /// <summary>
        /// Merge the duplicate serial number lists from plants and ahws
        /// </summary>
        private List<string> MergeDuplicates(List<string> list1, List<string> list2)
        {
            // Builds an order-preserving union: all distinct entries of list1 first, then the
            // entries of list2 not already present.
            List<string> mergedList = new List<string>();

            foreach (string dup in list1)
            {
                if (!mergedList.Contains(dup))
                {
                    mergedList.Add(dup);
                }
            }
            foreach (string dup in list2)
            {
                if (!mergedList.Contains(dup))
                {
                    mergedList.Add(dup);
                }
            }
            return mergedList;
        }

        /// <summary>
        /// Returns an empty string for no names. Otherwise it builds two blank lines, a singular or
        /// plural label, the names, and a closing recommendation.
        /// </summary>
        private string GetDuplicatedDevicesMessage(List<string> duplicatesNames)
        {
            if (duplicatesNames.Count == 0)
            {
                return string.Empty;
            }
            string namesInSeparateLines = string.Empty;
            for (int i = 0; i < duplicatesNames.Count; i++)
            {
                // Puts five names per line. For seven names, indexes 0..3 get ", ", index 4 gets
                // "\n", index 5 gets ", " and the last gets nothing, giving "a, b, c, d, e" and
                // "f, g".
                string separator = (i + 1)%5 == 0 ? 
                    "\n" : ", ";
                if (i == duplicatesNames.Count - 1)
                {
                    separator = string.Empty;
                }
                namesInSeparateLines += duplicatesNames[i] + separator;
            }
            string affectedDevicesString = duplicatesNames.Count > 1 ?
                MultiLang.ml.ml_string(220, "Affected devices") + ": " : MultiLang.ml.ml_string(219, "Affected device") + ": ";
            return "\n\n" +
                   affectedDevicesString + 
                   namesInSeparateLines + 
                   "\n\n" +
                   MultiLang.ml.ml_string(221, "We recommend to clean up your import files.");
        }

        /// <summary>
        /// Picks AHW or Plant only when exactly one of the two kinds was loaded; both or neither
        /// give None. OnReceivedDevicePackageModel skips record matching when the result is None.
        /// </summary>
        private void SetDatabaseSourceFileOptions()
        {
            if (AhwModels.Count > 0 && PlantModels.Count > 0)
            {
                DatabaseSourceFileOption = DatabaseSourceFileOptions.None;
            }
            else if (AhwModels.Count == 0 && PlantModels.Count == 0)
            {
                DatabaseSourceFileOption = DatabaseSourceFileOptions.None;
            }
            else
            {
                if (AhwModels.Count > 0)
                {
                    DatabaseSourceFileOption = DatabaseSourceFileOptions.AHW;
                }
                else
                {
                    DatabaseSourceFileOption = DatabaseSourceFileOptions.Plant;
                }
            }
        }
        /// <summary>
        /// Picks the first export entry containing the source kind's text, falling back to the
        /// first entry. For None or Invalid the current selection is left unchanged, and the text
        /// match is case-sensitive.
        /// </summary>
        public void SetSelectedExportType()
        {
            switch (DatabaseSourceFileOption)
            {
                case DatabaseSourceFileOptions.Sdf:
                    SelectedExportType =
                        AvailableExportTypes.FirstOrDefault(x_ => x_.Contains("sdf")) ??
                        AvailableExportTypes[0];
                    break;
                case DatabaseSourceFileOptions.AHW:
                    SelectedExportType =
                       AvailableExportTypes.FirstOrDefault(x_ => x_.Contains("ahw")) ??
                       AvailableExportTypes[0];
                    break;
                case DatabaseSourceFileOptions.Plant:
                    SelectedExportType =
                       AvailableExportTypes.FirstOrDefault(x_ => x_.Contains("plt")) ??
                       AvailableExportTypes[0];
                    break;
            }
        }
        public void CreateDatabase(string path_)
        {
            // An existing file at the target path is handed to Db.KeepAndDeleteDb before a new
            // database is created at that path.
            if (File.Exists(path_))
            {
                Db.DbPathName(path_);
                Db.KeepAndDeleteDb(true);
            }

            _databaseModel.CreateDataBase(path_, false);
            CalledforMultiImport = false;
            // The new database is then opened through the single-file open sequence with the same
            // path.
            OpenOrCreateDatabaseFromFile(path_);
        }

        public void CreateDatabaseFromFiles(string[] paths_, string dbPath_, IBusyDialogController busyDialog_)
        {
            // A null path array is ignored. An empty array fails when
            // OpenOrCreateDatabaseFromFiles reads path_[0], before the Length check below is
            // reached.
            if (paths_ != null)
            {
                if (File.Exists(dbPath_))
                {
                    Db.DbPathName(dbPath_);
                    Db.KeepAndDeleteDb(true);
                }

                // The multi-input flag is true here, unlike CreateDatabase. Each source path is
                // then passed to Db.SaveDb before the open sequence runs.
                _databaseModel.CreateDataBase(dbPath_, true);

                foreach (var aPath in paths_) 
                {
                    Db.SaveDb(aPath, false);
                }


                busyDialog_.PctComplete = 3;
                // The target database path doubles as the overwrite name, and createDb_ is false
                // because the database was created just above.
                OpenOrCreateDatabaseFromFiles(paths_, busyDialog_, dbPath_, false);
                if (paths_.Length != 0)
                {
                    // Plain import sources are passed to Db.CloseAndDeleteDb once loaded; .sdf
                    // sources are left untouched.
                    if (Path.GetExtension(paths_[0]) != ".sdf")
                    {
                        foreach (string aPath in paths_)
                        {
                            Db.CloseAndDeleteDb(aPath);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Save selected file to selected folder.
        /// </summary>
        /// <param name="path_">full path and filename.</param>
        /// <param name="filterIndex_">Index of the FileDialog filter option</param>
        public void SaveFile(string path_, int filterIndex_, bool checkAHWSave_ = true, object dictItem = null)
        {
            // Callers that have already asked the privacy question pass false so the user is not
            // prompted twice.
            bool allowSave = true;
            if (checkAHWSave_)
            {
                allowSave = CheckAHWSaveFile(filterIndex_);
            }
            if (allowSave)
            {
                _databaseModel.SaveFile(path_, filterIndex_, dictItem);
            }
        }
        /// <summary>
        /// Check if AHW is to be saved and display a privacy warning.
        /// </summary>
        public bool CheckAHWSaveFile(int filterIndex_)
        {
            // Finds the 1-based position of the first AhwExport in the export list. If the AHW
            // exporter is third, the index is 3; with no AHW exporter it stays -1.
            int truthFilter = -1;
            for (int i = 0; i < _databaseModel.Act46ImportExportModel.Export.Count; i++)
            {
                if (_databaseModel.Act46ImportExportModel.Export[i] is ACT46ModelImport.AhwExport)
                {
                    truthFilter = i + 1;
                    break;
                }
            }
            // The question is asked only for the AHW filter and only when the setting is on. Only
            // an explicit No blocks the save.
            if (filterIndex_ == truthFilter && Act46ApplicationLib.Settings.Act46Settings.Default.ShowPrivacyWarningOnExport)
            {
                string message = MultiLang.ml.ml_string(13, "Datenschutzhinweis!\n") +
                    MultiLang.ml.ml_string(14, "Bei der AHW-Exportierung sind die personalisierten Verbrauchswerte ungeschützt!\n\n") +
                    MultiLang.ml.ml_string(15, "Soll der Export durchgeführt werden?");
                MessageBoxResult choice = UiRequestHelpers.ShowMessageBox(UiRequest, message,
                    MultiLang.ml.ml_string(16, "Datenschutzhinweis!"),
                    MessageBoxImage.Question, MessageBoxResult.None, MessageBoxButton.YesNo);
                if (choice == MessageBoxResult.No)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Get import filter. Delegates Act46DatabaseModel.GetImportFilter().
        /// </summary>
        public string GetImportFilter()
        {
            return _databaseModel.GetImportFilter();
        }
        /// <summary>
        /// Set selected multi import models. 
        /// </summary>
        public void SetMultiImportModels(Dictionary<int, string> parentDict = null)
        {
            _databaseModel.SetMultiImportModels(parentDict);
        }
        /// <summary>
        /// Get export filter. Delegates Act46DatabaseModel.GetExportFilter().
        /// </summary>
        public string GetExportFilter()
        {
            return _databaseModel.GetExportFilter();
        }

        public void Clear()
        {
            // Clears the bound collections on the UI thread, since the collection views listen to
            // them. The database is then closed on the calling thread after Invoke returns.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                _databaseModel.AhwModels.Clear();
                _databaseModel.PlantModels.Clear();
                _databaseModel.MobModels.Clear();
                _databaseModel.ReceivedDevicePackageModels.Clear();
                _databaseModel.MissingDevicePackageModels.Clear();
                DatabaseName = null;
            }));
            _databaseModel.CloseDatabase();
        }

        public int GetNextPackageId()
        {
            // The next id is one past the current count, so 4 received packages give 5.
            return _databaseModel.ReceivedDevicePackageModels.Count + 1;
        }
        

        public void OnReceivedDevicePackageModel(DevicePackageModel devicePackageModel_)
        {
            bool isCollector;
            // Package types other than collector and standard throw InvalidEnumArgumentException,
            // and this check runs before the validity test.
            switch (devicePackageModel_.DeviceType)
            {
                case BusinessObjects.DevicePackage.EDeviceType.CollectorDevice:
                case BusinessObjects.DevicePackage.EDeviceType.StandardDevice:
                    isCollector = devicePackageModel_.DeviceType == BusinessObjects.DevicePackage.EDeviceType.CollectorDevice;
                    break;

                default:
                    throw new InvalidEnumArgumentException();
            }
            // Invalid packages are dropped without touching the counter or any collection.
            if (!devicePackageModel_.Valid)
                return;

            // Update collector device view
            if (isCollector)
            {
                CollectorDeviceViewModel = new DevicePackageDeviceInformationViewModel(devicePackageModel_);
            }
            // Counts every valid package, including ones rejected as already present just below.
            AddToReceivedDeviceCounter();

            // Return if device already exists
            var devicePackageModels = _databaseModel.ReceivedDevicePackageModels;
            // Collectors are compared by DeviceId only. Standard devices must match all six
            // flagged fields before they count as already received.
            var comparer =
                new DevicePackageModelComparer(isCollector ?
                    DevicePackageModelComparer.ECompare.DeviceId
                    : DevicePackageModelComparer.ECompare.DeviceId | DevicePackageModelComparer.ECompare.MBusAddress |
                      DevicePackageModelComparer.ECompare.ManufacturerId | DevicePackageModelComparer.ECompare.DeviceNumber |
                      DevicePackageModelComparer.ECompare.SerialNumber | DevicePackageModelComparer.ECompare.SoftwareVersion);
            bool alreadyExists = (devicePackageModels.Find(devicePackageModel_, comparer) != null);
            if (alreadyExists)
            {
                return;
            }

            // A standard device counts as additional unless it matches an imported AHW or plant
            // record. Collectors are always saved with true.
            bool isAdditionalDevice = true;

            if (isCollector)
            {
                _model.SaveDevicePackage(devicePackageModel_, true);
            }
            // handle AHWs and plants
            else
            {
                if (DatabaseSourceFileOption == DatabaseSourceFileOptions.None)
                {
                    isAdditionalDevice = false;
                }
                else
                {
                    // Parses every GER_NR11 with Int32.Parse, so a non-numeric value throws
                    // FormatException here. Records that equal the found one on the three fields
                    // of IsAhwModelEqual are all removed, and the last removed AHW_ID is written
                    // to every device item.
                    AhwModel foundAhwModel = AhwModels.FirstOrDefault(model_ => System.Int32.Parse(model_.GER_NR11) == devicePackageModel_.DeviceNumber);
                    if (foundAhwModel != null)
                    {
                        int ahwId = 0;
                        foreach (var ahwModel in AhwModels.Where(x_ => IsAhwModelEqual(x_, foundAhwModel)).ToList())
                        {
                            ahwId = ahwModel.AHW_ID;
                            AhwModels.Remove(ahwModel);
                        }

                        foreach (var mobMapping in devicePackageModel_.DeviceItems)
                        {
                            mobMapping.AHW_ID = ahwId;
                        }
                        isAdditionalDevice = false;
                    }
                    // try to find in plants
                    PlantModel foundPlantModel = PlantModels.FirstOrDefault(model_ => Compare(model_, devicePackageModel_));
                    if (foundPlantModel != null)
                    {
                        int plantId = 0;
                        foreach (var plantModel in PlantModels.Where(x_ => IsPlantModelEqual(x_, foundPlantModel)).ToList())
                        {
                            plantId = plantModel.PLANT_ID;
                            PlantModels.Remove(plantModel);
                        }

                        foreach (var mobMapping in devicePackageModel_.DeviceItems)
                        {
                            mobMapping.AHW_ID = plantId;
                        }
                        isAdditionalDevice = false;
                    }

                }
                // The package is saved once, after matching, with the final additional flag.
                _model.SaveDevicePackage(devicePackageModel_, isAdditionalDevice);
            }

            // Added after saving. The view filters then decide whether it shows under received,
            // additional or neither.
            devicePackageModels.Add(devicePackageModel_);

            RaiseNewPackageReceived(isAdditionalDevice);

        }

        /// <summary>
        /// Defines the set of duplicate plant records removed together when one of them is matched.
        /// </summary>
        private static bool IsPlantModelEqual(PlantModel x_, PlantModel plantModel_)
        {
            return x_.GeraeteIdentifikation == plantModel_.GeraeteIdentifikation
                   && x_.FabrikationsNummer == plantModel_.FabrikationsNummer
                   && x_.GeraeteTyp == plantModel_.GeraeteTyp;
        }

        /// <summary>
        /// Defines the set of duplicate AHW records removed together when one of them is matched.
        /// </summary>
        private static bool IsAhwModelEqual(AhwModel x_, AhwModel ahwModel_)
        {
            return x_.GER_NR11 == ahwModel_.GER_NR11 &&
                   x_.GERAETNR == ahwModel_.GERAETNR &&
                   x_.GERAETART == ahwModel_.GERAETART;
        }

        /// <summary>
        /// Create Ahw Package model. Delegates Act46DatabaseModel.CreateAhwPackageModel()
        /// </summary>
        public AhwPackageModel CreateAhwPackageModel(string deviceNumber_)
        {
            return _databaseModel.CreateAhwPackageModel(deviceNumber_);
        }

        public void AddToReceivedDeviceCounter()
        {
            // Counts 0, 1, ... 20 and then wraps: 19 becomes 20, and 20 becomes 0.
            ReceivedDevicesCounter = ReceivedDevicesCounter > 19 ? 0 : ReceivedDevicesCounter + 1;
        }

        public DevicePackageModel GetCollectorDevicePackageModel()
        {
            // Looks up a collector package by DeviceId with id 0 and returns null when none has
            // been received; callers check for null.
            var device = _databaseModel.ReceivedDevicePackageModels.Find(0,
                DevicePackage.EDeviceType.CollectorDevice,
                DevicePackageModelComparer.ECompare.DeviceId);

            return device;
        }


        public void SplitMultiMergeDb(IBusyDialogController busyDialog_)
        {
            if (_databaseModel != null)
            {
                // Points Db.DbPathName at its own current PathName and closes any open connection
                // before splitting.
                Db.DbPathName(Db.PathName);
                if (!Db.IsClosed())
                    Db.CloseConnection();

                // AHW, Plant and Sdf sources are split per file; None and Invalid do nothing; any
                // other value throws.
                switch (DatabaseSourceFileOption)
                {
                    case DatabaseSourceFileOptions.Invalid:
                    case DatabaseSourceFileOptions.None:
                        break;
                    case DatabaseSourceFileOptions.AHW:
                    case DatabaseSourceFileOptions.Plant:
                    case DatabaseSourceFileOptions.Sdf:
                        SplitMultiMergeDataTest(DatabaseSourceFileOption);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public void CreateSaveFileNames()
        {
            _dictSaveFilesForMultiImport.Clear();
            _dictSaveFileNamesForMultiImport.Clear();
            // Reads the getter, which rebuilds the name map first. Each save name is the source
            // name plus "-" and a 12-digit minute timestamp, or the timestamp alone when the name
            // is null. DateTime.Now is read per entry, so entries straddling a minute boundary get
            // different stamps.
            foreach (var v in DictFilesForMultiImport)
            {
                DateTime dt = DateTime.Now;
                string formatString = v.Value == null ? dt.ToString("yyyyMMddHHmm") : v.Value + "-" + dt.ToString("yyyyMMddHHmm");

                _dictSaveFilesForMultiImport[v.Key] = formatString;
                _dictSaveFileNamesForMultiImport[v.Key] = new List<string>(2);
                _dictSaveFileNamesForMultiImport[v.Key].Add(formatString);
                _dictSaveFileNamesForMultiImport[v.Key].Add(v.Value);
            }
        }

        public void ResetSettings()
        {
        }

        private void SplitDataBase(IBusyDialogController busyDialog_, DatabaseSourceFileOptions databaseSourceFileOptions_)
        {
            // Works beside the original database file: a template Empty.sdf is created once, and
            // AddDevices.sdf is recreated from it on every run.
            string originalDbName = Db.PathName;
            LogTimer.Start();
            string emptyDb = Path.GetDirectoryName(originalDbName) + "\\" + "Empty.sdf";

            string addedDevicesDb = Path.GetDirectoryName(originalDbName) + "\\" + "AddDevices.sdf";

            if (!File.Exists(emptyDb))
            {
                Db.DbPathName(emptyDb);
                Db.CreateMultiInputDataDbAndTables(true);
            }

            LogTimer.SetNewWatch("Create Empty DB");
            busyDialog_.PctComplete = 3;

            if (File.Exists(addedDevicesDb))
                File.Delete(addedDevicesDb);

            File.Copy(emptyDb, addedDevicesDb, true);

            string tableName1 = "ahw";
            string tableName2 = "plant";

            // Missing-device data for both tables is written into AddDevices.sdf first, so every
            // per-file copy made below starts with it.
            StoreMissingDevices(tableName1, addedDevicesDb, originalDbName);
            LogTimer.SetNewWatch("Store SQL Missing Devices ahw");
            StoreMissingDevices(tableName2, addedDevicesDb, originalDbName);
            LogTimer.SetNewWatch("Store SQL Missing Devices plt");
            busyDialog_.PctComplete = 20d;

            //Splitting the db
            Db.DbPathName(originalDbName);
            Db.OpenConnection();
            Dictionary<string, DataTable> dataTableMobDict = new Dictionary<string, DataTable>();
            Dictionary<string, DataTable> dataTableAhwDict = new Dictionary<string, DataTable>();
            Dictionary<string, DataTable> dataTablePlantDict = new Dictionary<string, DataTable>();
            // Collects, per source file name, the data rows to be written into that file's own
            // database, plus the list of all file names seen in either table.
            List<string> filesFromDb = SelectMobData(busyDialog_, tableName1, dataTableMobDict, dataTableAhwDict);
            filesFromDb.AddRange(SelectMobData(busyDialog_, tableName2, dataTableMobDict, dataTablePlantDict));

            // Splits 40 percent over two increments per file. With 4 files each step is 5; with 0
            // files the double division gives Infinity, but the loop below is then skipped.
            double step = 40.0d / dataTableMobDict.Count * 1 / 2;
            //First duplicate AddDevices.sdf and save the mob data for that Devicefile
            if (dataTableMobDict.Count > 0)
            {
                foreach (var item in dataTableMobDict)
                {
                    // Each file gets its own copy of AddDevices.sdf, named after the source file
                    // with a .sdf extension and overwriting any earlier copy.
                    string currentDbFile = Path.ChangeExtension(Path.GetDirectoryName(originalDbName) + "\\" + item.Key, ".sdf");
                    File.Copy(addedDevicesDb, currentDbFile, true);
                    if (File.Exists(currentDbFile))
                    {
                        Db.DbPathName(currentDbFile);
                        Db.OpenConnection();
                        var mobDao = DataAccess.MobDao;
                        var mobDatens = mobDao.MakeMobs(item.Value);
                        // A failure storing one file's data is logged and the loop moves on to the
                        // next file.
                        try
                        {
                            mobDao.StoreMobs(mobDatens);
                            busyDialog_.PctComplete += step;
                            LogTimer.SetNewWatch("Store MOB Data" + item.Key);
                            StoreAhwPlantDao(dataTableAhwDict, dataTablePlantDict, item.Key);
                        }
                        catch (Exception e_)
                        {
                            Logger.Exception("Error in split ahw/plant data", e_, LogLevels.Error);
                        }
                        busyDialog_.PctComplete += step;
                        LogTimer.SetNewWatch("Store AHW Data" + item.Key);
                        Db.CloseConnection();
                    }
                }
            }


            //Get mob data for devices without newly received packets on decentral devices
            if (filesFromDb.Count > 0)
            {
                // Files with AHW or plant rows but no received data still get their own database
                // copy holding those rows.
                foreach (string strItem in filesFromDb)
                {
                    if (!dataTableMobDict.ContainsKey(strItem))
                    {
                        string currentDbFile = Path.ChangeExtension(Path.GetDirectoryName(originalDbName) + "\\" + strItem, ".sdf");
                        File.Copy(addedDevicesDb, currentDbFile, true);
                        if (File.Exists(currentDbFile))
                        {
                            Db.DbPathName(currentDbFile);
                            Db.OpenConnection();
                            StoreAhwPlantDao(dataTableAhwDict, dataTablePlantDict, strItem);
                        }
                    }
                }
            }

            // The template and intermediate files are deleted, and the path is pointed back at the
            // original database.
            if (File.Exists(emptyDb))
                File.Delete(emptyDb);

            if (File.Exists(addedDevicesDb))
                File.Delete(addedDevicesDb);

            Db.DbPathName(originalDbName);
            LogTimer.Stop();
        }

        /// <summary>
        /// Inserts the given file's AHW and plant rows into whichever database is current; a file
        /// missing from either dictionary skips that table.
        /// </summary>
        private static void StoreAhwPlantDao(Dictionary<string, DataTable> dataTableDictAhw, Dictionary<string, DataTable> dataTableDictPlant, string strFileName)
        {
            if (dataTableDictAhw.ContainsKey(strFileName))
            {
                DataTable dataTableAhw = dataTableDictAhw[strFileName];
                if (dataTableAhw != null)
                {
                    var ahwDao = DataAccess.AhwDao;
                    var awhData = ahwDao.MakeAhws(dataTableAhw, false);
                    ahwDao.InsertAhws(awhData);
                }
            }

            if (dataTableDictPlant.ContainsKey(strFileName))
            {
                DataTable dataTablePlant = dataTableDictPlant[strFileName];
                if (dataTablePlant != null)
                {
                    var plantDao = DataAccess.PlantDao;
                    var plantData = plantDao.MakePlants(dataTablePlant, false);
                    plantDao.InsertPlants(plantData);
                }
            }
        }

        /// <summary>
        /// Returns false when the missing-device query throws. When rows are found they are written
        /// to the add-devices database; with no rows the path stays on the multi-input database.
        /// </summary>
        private static bool StoreMissingDevices(string selectTableName, string dbNameAddDevices, string dbMultiInputPathname)
        {
            Db.DbPathName(dbMultiInputPathname);
            Db.OpenConnection();

            DataTable dataTableMissingDevices = new DataTable();
            var mobDao = DataAccess.MobDao;
            try
            {
                dataTableMissingDevices = mobDao.GetMissingDevices(selectTableName);
            }
            catch (Exception)
            {
                return false;
            }

            if (dataTableMissingDevices != null && dataTableMissingDevices.Rows.Count > 0)
            {
                Db.DbPathName(dbNameAddDevices);
                Db.OpenConnection();
                var mobDao2 = DataAccess.MobDao;
                var mobDatens = mobDao2.MakeMobs(dataTableMissingDevices);
                mobDao2.StoreMobs(mobDatens);
                Db.CloseConnection();
            }
            return true;
        }

        private static List<string> SelectMobData(IBusyDialogController busyDialog_, string selectTableName_, Dictionary<string, DataTable> dtDictMob_,
            Dictionary<string, DataTable> dtDictAhwPlant_)
        {
            List<string> fileNames = new List<string>();
            StringBuilder sb = new StringBuilder();
            // AHW rows are keyed by ger_nr11 and plant rows by GeraeteIdentifikation; the table
            // name comparison ignores case.
            string fname = "ger_nr11";

            if (string.Compare(selectTableName_, "PLANT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                fname = "GeraeteIdentifikation";
            }

            sb.Clear();
            sb.Append("select distinct file_name from " + selectTableName_);
            DataTable dt1 = Db.GetDataTable(sb.ToString());
            if (dt1 != null && dt1.Rows.Count > 0)
            {
                // Splits 40 percent into two increments per distinct file name, so one call adds
                // 40 percent in total.
                double step = 40.0d / dt1.Rows.Count * 1 / 2;
                foreach (DataRow row in dt1.Rows)
                {
                    fileNames.Add(row.ItemArray[0].ToString());
                    // Doubling single quotes keeps a file name such as "O'Neil.ahw" inside the SQL
                    // string literal.
                    string escapedFileName = row.ItemArray[0].ToString().Replace("'", "''");
                    //select mob data for each DeviceFile
                    sb.Clear();
                    // Selects every data row of any package whose UserData72Ident value, compared
                    // as an integer, equals a device number listed for this file.
                    sb.Append("select * from mob_daten where object_package_id in (select object_package_id from mob_daten where value_name = 'UserData72Ident' and CAST(value as int) in (select CAST(" + fname + " as int) from " + selectTableName_ + " where FILE_NAME = '" + escapedFileName + "'))");
                    // Reassigning dt1 does not disturb the foreach, which keeps enumerating the
                    // rows of the first query's table.
                    dt1 = Db.GetDataTable(sb.ToString());
                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        // Only files with matching rows are added to the dictionaries, while the
                        // returned list holds every file name.
                        dtDictMob_[row.ItemArray[0].ToString()] = dt1;
                    }
                    busyDialog_.PctComplete += step;
                    LogTimer.SetNewWatch("Get SQL MOB Data" + row.ItemArray[0]);

                    //select Ahw_Plant Data for each file
                    sb.Clear();
                    sb.Append("select * from " + selectTableName_ + " where file_name = '" + escapedFileName + "'");
                    dt1 = Db.GetDataTable(sb.ToString());

                    if (dt1 != null && dt1.Rows.Count > 0)
                    {
                        dtDictAhwPlant_[row.ItemArray[0].ToString()] = dt1;
                    }
                    LogTimer.SetNewWatch("Get SQL AHW_Plt Data" + row.ItemArray[0]);
                    busyDialog_.PctComplete += step;
                }
                LogTimer.SetNewWatch("Get all MOB and AHW_Plt Data");
            }
            return fileNames;
        }
        /// <summary>
        /// Runs only when more than one source file is known. Each file gets a fresh copy of the
        /// merged database under the configured database path, named after the source file.
        /// </summary>
        private void SplitMultiMergeDataTest(DatabaseSourceFileOptions databaseSourceFileOptions_)
        {
            // close connection to db
            Db.CloseConnection();

            string originalDbName = Db.PathName;
            var dictAddDb = DictFilesForMultiImport;

            if (dictAddDb.Count > 1)
            {
                    foreach (var val in dictAddDb)
                    {
                        string currentFileNameDb_ = val.Value + ".sdf";
 
                        //First copy the original db to a db named after the source file in the database folder
                        string database_path = Act46Settings.Default.DatabasePath;
                        string currentDbFile = Path.Combine(database_path, currentFileNameDb_);

                        // create new db file as fresh copy from Planxim db file
                        File.Copy(originalDbName, currentDbFile, true);

                        // Open file name from TableId lookup - from the upload AHW/Plant file! Not Planxim DB file.
                        Db.DbPathName(currentDbFile);
                        Db.OpenConnection();

                        var pLantDao = DataAccess.PlantDao;
                        var aHwDao = DataAccess.AhwDao;
                        var mobDao = DataAccess.MobDao;

                        // Plant pruning and the related clearing calls run only when the copy
                        // holds plant rows for this file's key, and the AHW steps only when the
                        // copy holds AHW rows.
                        var dataMobs = pLantDao.GetPlants(val.Key);
                        if(dataMobs.Count > 0)
                        {
                            pLantDao.RemovePlantsNotWhere(val.Key);
                            mobDao.ClearMobDataByPlant();
                            mobDao.ClearMultiMergeFileNames();
                        }
                        var dataMobs2 = aHwDao.GetAhwDaten(false);
                        if (dataMobs2.Count > 0)
                        {
                            aHwDao.RemoveAHWsNotWhere(val.Key);
                            mobDao.ClearMobDataByAHW();
                            mobDao.ClearMultiMergeFileNames();
                        }

                        Db.CloseConnection();
                    }
            }

            //then open the original db
            Db.DbPathName(originalDbName);
            Db.OpenConnection();
        }

        /// <summary>
        /// Reads each .sdf source in turn, stamps its records with a 1-based file index, notes
        /// which device numbers came from which file, and appends the data to the original
        /// database.
        /// </summary>
        private void CombineMultiMergeDbData(IBusyDialogController busyDialog, int busyStart, int busyEnd)
        {
            int idx = 0;
            int fileIdxCount = 0;
            string originalDbName = Db.PathName;
            Db.DbPathName(originalDbName);
            Db.CloseConnection();

            if (_databaseModel.GetDictFilesForMultiImport().Count > 0)
            {
                _databaseModel.LstDevNumbers.Clear();
            }
            // Uses integer division: with 25..50 and 3 files each file advances 8, ending at 49.
            // With no files the division throws DivideByZeroException.
            int busyVal = (busyEnd - busyStart) / _databaseModel.GetDictFilesForMultiImport().Count;
            foreach (KeyValuePair<int, string> multiFile in _databaseModel.GetDictFilesForMultiImport())
            {
                fileIdxCount++;
                Db.DbPathName(Path.Combine( multiFile.Value));

                Db.OpenConnection();
                var mobDao = DataAccess.MobDao;
                IList<MobDaten> mobDatensA = null;
                var mobDao2 = DataAccess.MobDao;
                IList<MobDaten> mobDatensP = null;
                var mbusVDao = DataAccess.MbusValueDao;
                IList<MbusValue> mbusVals = mbusVDao.GetMbusValues("MBUS_VALUE_MAPPING_ID Asc");
                var ahwDao = DataAccess.AhwDao;
                var ahwDatas = ahwDao.GetAhwDaten(false);

                if (ahwDatas.Count > 0)
                {
                    foreach (var ahw in ahwDatas)
                    {
                        ahw.FILE_NAME_IDX = fileIdxCount;
                        // AHW pairs are added only if the same (device number, file) pair is not
                        // already listed; plant pairs below are added without that check.
                        KeyValuePair<string, string> lstItem = new KeyValuePair<string, string>(ahw.GER_NR11,multiFile.Value);

                        var existingPair = _databaseModel.LstDevNumbers.FirstOrDefault(x_ => x_.Equals(lstItem));

                        if (existingPair.Equals(default(KeyValuePair<string, string>)))
                        {
                            _databaseModel.LstDevNumbers.Add(lstItem);
                        }
                        
                    }
                    mobDatensA = mobDao.GetMobDaten();
                }
                var plantDao = DataAccess.PlantDao;
                var plantData = plantDao.GetPlants(false);
                if (plantData.Count > 0)
                {
                    foreach (var plt in plantData)
                    {
                        plt.FILE_NAME_IDX = fileIdxCount;
                        _databaseModel.LstDevNumbers.Add(new KeyValuePair<string, string>(plt.GeraeteIdentifikation.ToString(), multiFile.Value));
                    }
                    mobDatensP = mobDao2.GetMobDaten();
                }

                Db.CloseConnection();

                Db.DbPathName(originalDbName);
                Db.OpenConnection();
                var plantDaoO = DataAccess.PlantDao;
                var mobDaoO = DataAccess.MobDao;
                var mbusValDaoO = DataAccess.MbusValueDao;
                var mbusValsO = mbusValDaoO.GetMbusValues("MBUS_VALUE_MAPPING_ID Asc");

                bool isEqualO = false;
                // The value mappings count as equal only when both lists are non-empty, have the
                // same length and match position by position. Otherwise the source's mappings are
                // stored into the original, which also covers an empty original.
                if (mbusValsO.Count > 0 && mbusValsO.Count == mbusVals.Count)
                {
                    isEqualO = true;
                    int valIdx = 0;
                    foreach (var valC in mbusValsO)
                    {
                        isEqualO = CompareObjectProp.Compare(valC, mbusVals[valIdx++]);
                        if (!isEqualO)
                            break;
                    }
                }
                // Store data in the originally  selected merging Lib
                if (plantData.Count > 0 && mobDatensP != null)
                {
                    plantDaoO.InsertPlants(plantData);
                    if (!isEqualO)
                        mbusValDaoO.StoreMbusValues(mbusVals);
                    mobDaoO.StoreOnlyNewDevices(mobDatensP);
                }

                var ahwDaoO = DataAccess.AhwDao;
                if (ahwDatas.Count > 0 && mobDatensA != null)
                {
                    ahwDaoO.InsertAhws(ahwDatas);
                    if (!isEqualO)
                        mbusValDaoO.StoreMbusValues(mbusVals);
                    mobDaoO.StoreOnlyNewDevices(mobDatensA);
                }
                // store the names in a Dictionary
                var multiMergeFileNameDao = DataAccess.MultiMergeFileNameDao;
                // Records the file under the same 1-based index used for FILE_NAME_IDX, which
                // GetFilesNamesMulitImport reads back as TableId.
                multiMergeFileNameDao.InsertData(new MultiMergeFileNameData(++idx, multiFile.Value));
                Db.CloseConnection();
                SetBusyDialog(busyDialog, busyStart + busyVal * fileIdxCount);
            }
        }

        private void FindAndInsertAdditionalDevices(DatabaseSourceFileOptions filterIdx_)
        {
            IList<MobDaten> missingAddDevs;
            // The rows returned are data of the merged database that appear in no per-file
            // database; they are then added to every per-file database.
            FindAdditionalDevices(out missingAddDevs, filterIdx_);

            string orgDb = Db.PathName;
            if (missingAddDevs.Count > 0)
            {
                foreach (var v in _databaseModel.GetDictFilesForMultiImport())
                {
                    // The per-file database sits in the merged database's directory and falls back
                    // to the source's own directory. For example, "D:\db\merged.sdf" and
                    // "C:\in\site1.ahw" give "D:\db\site1.sdf".
                    string dir = Path.GetDirectoryName(orgDb) ?? Path.GetDirectoryName(v.Value);
                    if (dir != null)
                        Db.DbPathName(Path.Combine(dir, Path.GetFileNameWithoutExtension(v.Value) + ".sdf"));

                    Db.OpenConnection();
                    var mobDao = DataAccess.MobDao;
                    mobDao.StoreOnlyNewDevices(missingAddDevs);
                    Db.CloseConnection();
                }
            }
            Db.DbPathName(orgDb);
        }

        private void FindAdditionalDevices(out IList<MobDaten> mobDatenAll_, DatabaseSourceFileOptions filterIdx_)
        {
            string orgDb = Db.PathName;
            Db.DbPathName(orgDb);
            Db.OpenConnection();
            var mobDao = DataAccess.MobDao;
            var mobAddDevs = mobDao.GetMobDaten();
            IList<MobDaten> missingMobs = null;
            Db.CloseConnection();

            int fileIdxCount = 0;
            foreach (var v in _databaseModel.GetDictFilesForMultiImport())
            {
                string dir = Path.GetDirectoryName(orgDb) ?? Path.GetDirectoryName(v.Value);
                if (dir != null)
                    Db.DbPathName(Path.Combine(dir, Path.GetFileNameWithoutExtension(v.Value) + ".sdf"));
                Db.OpenConnection();

                switch (filterIdx_)
                {
                    case DatabaseSourceFileOptions.AHW:
                        GetAddAhwMobDatas(out missingMobs, mobDao, ++fileIdxCount);
                        break;
                    case DatabaseSourceFileOptions.Plant:
                        GetAddPltMobDatas(out missingMobs, mobDao, ++fileIdxCount);
                        break;
                    case DatabaseSourceFileOptions.Invalid:
                    case DatabaseSourceFileOptions.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("filterIdx_", filterIdx_, null);
                }
                if (missingMobs != null)
                {
                    // Removes from the merged database's rows each row that IsEqual matches in
                    // this file's data. Whatever remains after all files are processed is treated
                    // as additional.
                    foreach (MobDaten mob in missingMobs.Select(i_ => mobAddDevs.FirstOrDefault(x_ => x_.IsEqual(i_))).Where(matchingRecord_ => matchingRecord_ != null))
                    {
                        mobAddDevs.Remove(mob);
                    }
                }
            }
            mobDatenAll_ = mobAddDevs;
            Db.CloseConnection();
            Db.DbPathName(orgDb);
        }

        private static IList<AhwDaten> GetAddAhwMobDatas(out IList<MobDaten> mobDaten_, IMobDao mobDao_, int idx_)
        {
            var ahwDao = DataAccess.AhwDao;
            mobDaten_ = null;
            // Gets the AHW rows with the given file index and, if there are any, the data rows for
            // their device numbers. The out list stays null when there are no rows.
            var ahwDataSet = ahwDao.GetAhwDaten(idx_);
            if (ahwDataSet.Count > 0)
            {
                IList<string> devNrs = ahwDataSet.Select(ahwData_ => ahwData_.GER_NR11).ToList();
                mobDaten_ = mobDao_.GetMobDaten(devNrs);
            }
            return ahwDataSet;
        }

        private static IList<PlantDaten> GetAddPltMobDatas(out IList<MobDaten> mobDaten_, IMobDao mobDao_, int idx_)
        {
            var plantDao = DataAccess.PlantDao;
            mobDaten_ = null;
            // Same as the AHW variant, using GeraeteIdentifikation as the device number.
            IList<PlantDaten> plantData = plantDao.GetPlants(idx_);
            if (plantData.Count > 0)
            {
                var plntDevNrs = plantData.Select(plantDatens_ => plantDatens_.GeraeteIdentifikation.ToString()).ToList();
                mobDaten_ = mobDao_.GetMobDaten(plntDevNrs);
            }
            return plantData;
        }

        private void RaiseNewPackageReceived(bool isAdditionalDevice_)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            Action<bool> handler = ReceivedNewDevicePackageModel;
            if (handler != null) handler(isAdditionalDevice_);
        }

        private bool Compare(PlantModel model_, DevicePackageModel devicePackageModel_)
        {

            // A plant record matches a package when the identification equals the device number
            // and the four fields pass PlantModel.FieldCompare.
            return model_.GeraeteIdentifikation == devicePackageModel_.DeviceNumber
                && PlantModel.FieldCompare(model_.Hersteller, devicePackageModel_.ManufacturerId)
                && PlantModel.FieldCompare(model_.GeraeteTyp, devicePackageModel_.DeviceSubType)
                && PlantModel.FieldCompare(model_.Version, devicePackageModel_.SoftwareVersion)
                && PlantModel.FieldCompare(model_.FabrikationsNummer, devicePackageModel_.SerialNumber);
        }

        private void UpdateMaxDevices(int newCount_)
        {
            // Grows the scale in steps of 100, or straight to the count when that is larger. With
            // max 100, a count of 150 gives 200 and a count of 350 gives 350; a count at or below
            // the max leaves it unchanged.
            int newMaxDevices = MaxDevices;
            if (newCount_ > newMaxDevices)
                newMaxDevices += 100;
            MaxDevices = Math.Max(newCount_, newMaxDevices);
        }

        private void RegisterCommands()
        {
            ConfirmSettingsCommand = new RelayCommand(OnConfirmSettingsTask);
            CancelMultiImportSettingsForSaveCommand = new RelayCommand(OnCancelMultiImportSettingsForSave);
            SelectAttatchmentPathCommand = new RelayCommand(sender_ =>
            {
                // A null result from the folder dialog keeps the current folder.
                string folder = GuiManager.Instance.ShowSelectFolderDialog(SelectedMultiImputPath);
                if (folder != null)
                    SelectedMultiImputPath = folder;
            });
        }
        private SaveFileMultiImputFilterIndex GetFilterIndex(out string ext)
        {
            // The checks run in a fixed order, so an entry containing several of these texts
            // resolves to the earliest; matching is case-sensitive. A .rep entry counts as OZW
            // when it also contains "OZW".
            if (SelectedExportType.Contains("ahw"))
            {
                ext = "ahw";
                return SaveFileMultiImputFilterIndex.AHW;
            }
            else if (SelectedExportType.Contains("plt"))
            {
                ext = "plt";
                return SaveFileMultiImputFilterIndex.PLT;
            }
            else if (SelectedExportType.Contains("rep"))
            {
                ext = "rep";
                if (SelectedExportType.Contains("OZW"))
                {
                    return SaveFileMultiImputFilterIndex.REP_OZW;
                }
                return SaveFileMultiImputFilterIndex.REP_STDD;
            }
            else if (SelectedExportType.Contains("xml"))
            {
                ext = "xml";
                return SaveFileMultiImputFilterIndex.XML;
            }
            ext = string.Empty;
            return SaveFileMultiImputFilterIndex.NOTHING;
        }

        private void OnConfirmSettingsTask()
        {
            string ext;
            var filterX = GetFilterIndex(out ext);
            // Returns when the selected export type matches no known format.
            if (filterX == SaveFileMultiImputFilterIndex.NOTHING ||
                string.Empty == ext)
                return;

            // Asks the privacy question once here. OnConfirmSettings then saves with the check
            // turned off.
            bool isAHWSave = CheckAHWSaveFile((int)filterX);

            if (!isAHWSave)
            {
                OnCancelMultiImportSettingsForSave();
                return;
            }

            var busyDialog = UiRequestHelpers.OpenBusyDialog(UiRequest, "Saving...", true);
            busyDialog.CanCancel = false;

            // Saving runs on a thread-pool task. The continuation closes the busy dialog and the
            // window however the task ends.
            Task.Factory.StartNew(() =>
             {
                 OnConfirmSettings(filterX, busyDialog, ext);
             }).ContinueWith(task =>
             {
                 busyDialog.Close();
                 UiRequestHelpers.CloseWindow(UiRequest);
             });
        }

        private void OnConfirmSettings(SaveFileMultiImputFilterIndex filterIndex, IBusyDialogController busyDialog, string ext)
        {
            // A -1 means no export entry contains the format's text, and the method throws.
            int filterXIdx = GetSaveFileFilterIndex(filterIndex);
            if (filterXIdx == -1)
            {
                throw new IndexOutOfRangeException(MultiLang.ml.ml_string(14, "Index der Export-Formate"));
            }
            // Turns the zero-based list position into the 1-based filter index that SaveFile
            // expects: an entry at position 2 becomes 3.
            filterXIdx++; //now we enter the SaveFileCommand:ACT46Database, so we can add the 1 right away

            List<string> addDeviceMobList = new List<string>();

            // In all-devices mode, every non-AHW export carries the device numbers of all
            // additional devices across every group. The same list is passed for every file.
            if (Act46Settings.Default.SelectedExportMode == ExportOptions.AllDevices && filterIndex != SaveFileMultiImputFilterIndex.AHW)
            {
                var cckCollView = AdditionalDevicePackageModels;
                if (cckCollView != null)
                {
                    if (cckCollView.Count > 0)
                    {
                        foreach (var item in AdditionalDevicePackageModels)
                        {
                            CollectionViewGroup colItem = item as CollectionViewGroup;

                            if (colItem != null)
                            {
                                addDeviceMobList.AddRange(colItem.Items.Cast<DevicePackageModel>().Select(itemsDev => itemsDev.DeviceNumber.ToString()));
                            }
                        }
                    }

                }

            }
            #region Export multi merge DB
            int busyStart = 20;
            int busyEnd = 90;
            SetBusyDialog(busyDialog, busyStart, 1000);

            int count = 0;

            foreach (KeyValuePair<int, string> savePair in _dictSaveFilesForMultiImport)
            {
                string originalFileName = _dictSaveFileNamesForMultiImport[savePair.Key][1];
                count++;
                // Integer division again: 70 percent over 3 files gives 23 per file.
                int busyVal = (busyEnd - busyStart) / _databaseModel.GetDictFilesForMultiImport().Count;
                string sourceFile = DictFilesForMultiImport[savePair.Key];
                List<string> devNumList = new List<string>();

                // Collects the device numbers whose multi-import list key equals this file's
                // source name, from AHW and plant lists.
                if (AhwMultiImportModels != null
                    && AhwMultiImportModels.Any(findX_ => findX_.Key == sourceFile))
                {
                    var found = AhwMultiImportModels.Single(searchX_ => searchX_.Key == sourceFile);

                    devNumList.AddRange(found.Value.Select(item_ => item_.GER_NR11));
                }
                if (PlantMultiImportModels != null
                    && PlantMultiImportModels.Any(findPlt_ => findPlt_.Key == sourceFile))
                {
                    var found = PlantMultiImportModels.Single(searchX_ => searchX_.Key == sourceFile);

                    devNumList.AddRange(found.Value.Select(item_ => item_.GeraeteIdentifikation.ToString()));
                }

                // Falls back to the device/file pairs recorded while merging .sdf files when
                // neither multi-import list has entries.
                if (AhwMultiImportModels.Count == 0 && PlantMultiImportModels.Count == 0 &&
                    _databaseModel.LstDevNumbers.Count > 0)
                {
                    var foundFromMb = _databaseModel.LstDevNumbers.FindAll(searchX_ => searchX_.Value == sourceFile);
                    devNumList.AddRange(foundFromMb.Select(x_ => x_.Key).ToList());
                }

                int addDevCnt = ReceivedDevicesCount;
                // Uses the same test as the received-devices view. A received device is added when
                // a raw AHW or plant record from this file's original name has its number.
                List<DevicePackageModel> devList = _databaseModel.ReceivedDevicePackageModels
                    .Where(model => model.Valid && model.DeviceType == BusinessObjects.DevicePackage.EDeviceType.StandardDevice && model.DeviceItems.Count > 0 && model.DeviceItems[0].Object_Storage == string.Empty)
                    .ToList();
                if (devList.Count > 0)
                {
                    foreach (DevicePackageModel device in devList)
                    {
                        if (_databaseModel.RawAhwModels.Any(i_ => Int32.Parse(i_.GER_NR11) == device.DeviceNumber && originalFileName == i_.FILE_NAME.ToString()))
                        {
                            devNumList.Add(device.DeviceNumber.ToString());
                        }
                        else if (_databaseModel.RawPlantModels.Any(i_ => i_.GeraeteIdentifikation == device.DeviceNumber && originalFileName == i_.FILE_NAME.ToString()))
                        {
                            devNumList.Add(device.DeviceNumber.ToString());
                        }
                    }
                }

                // The tuple carries the source name, this file's device numbers and the shared
                // additional-device numbers into the database model's SaveFile.
                Tuple<string, List<string>, List<string>> devNumDictTuple = new Tuple<string, List<string>, List<string>>(
                     DictFilesForMultiImport[savePair.Key], devNumList, addDeviceMobList);

                object dictItem = devNumDictTuple;  //dict item is a mix of lists

                // The output path is the chosen folder, the save name and the selected extension,
                // for example "D:\out\siteA-" plus the timestamp and ".plt".
                string newDbFilePath = SelectedMultiImputPath + "\\" + savePair.Value + "." + ext;

                SaveFile(newDbFilePath, filterXIdx, false, dictItem);

                SetBusyDialog(busyDialog, busyStart + busyVal * count, 500);
            }
            #endregion

            SetBusyDialog(busyDialog, 100, 1000);
        }

        private void OnCancelMultiImportSettingsForSave()
        {
            ResetSettings();
            UiRequestHelpers.CloseWindow(UiRequest);
        }
        private int GetSaveFileFilterIndex(SaveFileMultiImputFilterIndex filterIndex)
        {
            string filterType = string.Empty;
            // The OZW case searches for "OZW *.rep" so it can be told apart from the standard .rep
            // entry, which matches the first entry containing "rep".
            switch (filterIndex)
            {
                case SaveFileMultiImputFilterIndex.AHW:
                    filterType = "ahw";
                    break;
                case SaveFileMultiImputFilterIndex.PLT:
                    filterType = "plt";
                    break;
                case SaveFileMultiImputFilterIndex.REP_OZW:
                    filterType = "OZW *.rep";
                    break;
                case SaveFileMultiImputFilterIndex.REP_STDD:
                    filterType = "rep";
                    break;
                case SaveFileMultiImputFilterIndex.XML:
                    filterType = "xml";
                    break;
                case SaveFileMultiImputFilterIndex.NOTHING:
                    // Do nothing
                    break;
            }
            if (filterType == string.Empty)
            {
                return -1;
            }

            // Returns -1 when no entry contains the text, because IndexOf of the null from
            // FirstOrDefault finds nothing.
            int aFilterIdx = AvailableExportTypes.IndexOf(AvailableExportTypes.FirstOrDefault(s_ => s_.Contains(filterType)));
            return aFilterIdx;
        }

        public static string NoSystemOpened => MultiLang.ml.ml_string(145, "Keine Anlage geöffnet");

        public DevicePackageModelList MissingDevicePackageModels => _databaseModel.MissingDevicePackageModels;

        /// <summary>
        /// Null if the view's Groups collection is not a
        /// ReadOnlyObservableCollection&lt;object&gt;.
        /// </summary>
        public ReadOnlyObservableCollection<object> ReceivedDevicesCollectionView => _receivedDevicesCollectionView.Groups as ReadOnlyObservableCollection<object>;

        public int ReceivedDevicesCount
        {
            get
            {
                // Sums item counts over the DeviceGroupIndex groups, so only filtered packages
                // count. Reading the property may raise MaxDevices.
                int count = _receivedDevicesCollectionView.Groups.Cast<object>().Sum(o_ => ((CollectionViewGroup)o_).ItemCount);
                UpdateMaxDevices(count);
                return count;
            }
        }

        public ReadOnlyObservableCollection<object> AdditionalDevicePackageModels => _additionalDevicesCollectionView.Groups as ReadOnlyObservableCollection<object>;

        public int AdditionalDevicesCount
        {
            get
            {
                // Same calculation on the additional-devices view; reading it may also raise
                // MaxDevices.
                int count = _additionalDevicesCollectionView.Groups.Cast<object>().Sum(o_ => ((CollectionViewGroup)o_).ItemCount);
                UpdateMaxDevices(count);
                return count;
            }
        }

        public IList<MobModel> MobModels
        {
            get
            {
                if (_databaseModel != null)
                {
                    return _databaseModel.MobModels;
                }
                return null;
            }
        }

        public ObservableCollection<AhwModel> AhwModels
        {
            get
            {
                if (_databaseModel != null)
                {
                    // The as-cast yields null when the model's collection is not an
                    // ObservableCollection. The constructor subscribes to CollectionChanged on
                    // this value.
                    return _databaseModel.AhwModels as ObservableCollection<AhwModel>;
                }
                return null;
            }
        }

        public ObservableCollection<KeyValuePair<string, IList<AhwModel>>> AhwMultiImportModels
        {
            get
            {
                if (_databaseModel != null)
                {
                    return _databaseModel.AhwMultiImportModels as ObservableCollection<KeyValuePair<string, IList<AhwModel>>>;
                }
                return null;
            }
        }

        public ObservableCollection<PlantMultiImportModelManager> PlantMultiModels
        {
            get
            {
                // Returns null rather than an empty collection when no plant multi-import entries
                // exist. Each read wraps the entries in new objects.
                if (listPlantMultiModels.Count > 0)
                {
                    return new ObservableCollection<PlantMultiImportModelManager>(listPlantMultiModels);
                }
                return null;
            }
        }

        public IList<PlantMultiImportModelManager> listPlantMultiModels
        {
            get
            {
                // Wraps each plant multi-import entry in its own new manager object on every read.
                IList<PlantMultiImportModelManager> plantManList = new List<PlantMultiImportModelManager>();
                foreach (var item in PlantMultiImportModels)
                {
                    PlantMultiImportModelManager pmiMdlMgr = new PlantMultiImportModelManager();
                    pmiMdlMgr.Member = item;
                    plantManList.Add(pmiMdlMgr);
                }

                return plantManList;
            }
        }

        public ObservableCollection<PlantModel> PlantModels
        {
            get
            {
                if (_databaseModel != null)
                {
                    return _databaseModel.PlantModels as ObservableCollection<PlantModel>;
                }
                return null;
            }
        }

        public ObservableCollection<KeyValuePair<string, IList<PlantModel>>> PlantMultiImportModels
        {
            get
            {
                if (_databaseModel != null)
                {
                    return _databaseModel.PlantMultiImportModels as ObservableCollection<KeyValuePair<string, IList<PlantModel>>>;
                }
                return null;
            }
        }

        public class PlantMultiImportModelManagerObservelColl
        {
            public PlantMultiImportModelManagerObservelColl()
            {
                this.Members = new ObservableCollection<KeyValuePair<string, IList<PlantModel>>>();
            }
            public ObservableCollection<KeyValuePair<string, IList<PlantModel>>> Members { get; set; }
        }
        public class PlantMultiImportModelManager
        {
            public PlantMultiImportModelManager()
            {
                // A default KeyValuePair, whose key and list are both null.
                this.Member = new KeyValuePair<string, IList<PlantModel>>();
            }
            public KeyValuePair<string, IList<PlantModel>> Member { get; set; }
        }

        public object MissingDevicesMultiImport
        {
            get
            {
                // With several source files this returns the file groups. With one file it returns
                // that group's items, which are its street sub-groups. If the AHW multi-import
                // list has entries but the view has no groups, First throws
                // InvalidOperationException.
                if (AhwMultiImportModels != null && AhwMultiImportModels.Count > 0)
                {
                    if (_missingDevicesCollectionViewMuliImp.Groups.Count > 1)
                    {
                        return _missingDevicesCollectionViewMuliImp.Groups;
                    }
                    var groupItem = _missingDevicesCollectionViewMuliImp.Groups.First() as CollectionViewGroup;
                    return groupItem.Items;
                }
                if (PlantMultiImportModels != null && PlantMultiImportModels.Count > 0)
                {
                    if (_missingDevicesCollectionViewPlt.Groups.Count > 1)
                    {
                        return _missingDevicesCollectionViewPlt.Groups;
                    }
                    var groupItem = _missingDevicesCollectionViewPlt.Groups.First() as CollectionViewGroup;
                    return groupItem.Items;
                }

                // Returns the flat plant list when neither multi-import list has entries.
                return PlantModels;
            }
        }

        public object MissingDevices
        {
            get
            {
                // AHW records are shown grouped, while plant records are returned as the flat
                // list.
                if (AhwModels != null && AhwModels.Count > 0)
                {
                    return _missingDevicesCollectionView.Groups;
                }

                return PlantModels;
            }
        }

        public int MissingDevicesCount
        {
            get
            {
                int count;
                // Counts AHW records when any exist and otherwise plant records; reading it may
                // raise MaxDevices.
                if (AhwModels.Count > 0)
                {
                    count = AhwModels.Count;
                }
                else
                {
                    count = PlantModels.Count;
                }
                UpdateMaxDevices(count);
                return count;
            }
        }

        public int MaxDevices
        {
            get { return _maxDevices; }
            private set
            {
                SetProperty(ref _maxDevices, value);
            }
        }

        public Visibility IsDiagramVisible => Visibility.Visible;

        public string DatabaseName
        {
            get { return _databaseName; }
            private set { SetProperty(ref _databaseName, value); }
        }

        public DevicePackageDeviceInformationViewModel CollectorDeviceViewModel
        {
            get { return _collectorDeviceViewModel; }
            set { SetProperty(ref _collectorDeviceViewModel, value); }
        }

        public Act46WpfApplication.Controls.TrafficLightViewModel.TrafficLightState DevicePackageReceivedState
        {
            get { return _devicePackageReceivedState; }
            set
            {
                SetProperty(ref _devicePackageReceivedState, value);
            }
        }

        public string TimeSinceReadoutStarted
        {
            get { return _timeSinceReadoutStarted; }
            set { SetProperty(ref _timeSinceReadoutStarted, value); }
        }

        public int ReceivedDevicesCounter
        {
            get { return _receivedDevicesCounter; }
            set
            {
                SetProperty(ref _receivedDevicesCounter, value);
            }
        }

        /// <summary>
        /// Set only by SetDatabaseSourceFileOptions and by the .sdf branch of
        /// OpenOrCreateDatabaseFromFiles.
        /// </summary>
        public DatabaseSourceFileOptions DatabaseSourceFileOption { get; private set; }

        public string MissingFileNameIdx
        {
            get { return missingFileNameIdx; }
            set { missingFileNameIdx = value; }
        }

        public bool CalledforMultiImport
        {
            get
            {
                return _calledforMultiImport;
            }
            set
            {
                _calledforMultiImport = value;
            }
        }

        public Dictionary<int, string> DictFilesForMultiImport
        {
            get
            {
                // Every read clears and refills the map from the database model, so a value
                // assigned through the setter is replaced on the next read.
                GetFilesNamesMulitImport();
                return _dictFilesForMultiImport;
            }
            set
            {
                SetProperty(ref _dictFilesForMultiImport, value);
            }
        }
        public Dictionary<int, string> DictSaveFilesForMultiImport
        {
            get
            {
                return _dictSaveFilesForMultiImport;
            }
            set
            {
                SetProperty(ref _dictSaveFilesForMultiImport, value);
            }
        }
        public List<selctedFileNames> ListSaveFilesForMultiImport
        {
            get
            {
                // Creates a new wrapper per save name on each read, in dictionary enumeration
                // order.
                List<string> listStrings = _dictSaveFilesForMultiImport.Values.ToList();
                return listStrings.Select(item => new selctedFileNames(item)).ToList();
            }
        }

        public string SelectedMultiImputPath
        {
            get { return _newSelectedMultiImputPath; }
            set
            {
                SetProperty(ref _newSelectedMultiImputPath, value);
            }
        }

        public class selctedFileNames
        {
            public selctedFileNames(string name)
            {
                this.Name = name;
            }
            public string Name { get; set; }
        }


        /// <summary>
        /// Returns a new array on each read.
        /// </summary>
        public string[] AllowedForExportExtensions { get { return new string[] { ".ahw", ".plt", ".rep", ".xml" }; } }
        public bool HasMultiImputPathChanged
        {
            get { return _hasMultiImputPathChanged; }
            set { SetProperty(ref _hasMultiImputPathChanged, value); }
        }

        public ICommand ConfirmSettingsCommand { get; set; }
        public ICommand CancelMultiImportSettingsForSaveCommand { get; set; }
        public ICommand SelectAttatchmentPathCommand { get; set; }

        /// <summary>
        /// Filled once in the constructor from the export filter. SelectedExportType and this list
        /// raise no change notification when assigned.
        /// </summary>
        public IList<string> AvailableExportTypes { get; set; }

        public string SelectedExportType { get; set; }

        private static class LogTimer
        {
            public static void Start()
            {
            }

            public static void SetNewWatch(string strMessage_)
            {
            }

            public static void Stop()
            {
            }
        }
    }
}
