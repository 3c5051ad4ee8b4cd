/*
 * Drives the main window: it opens or imports site databases, guards each open database with a
 * machine-wide named mutex, builds detail panels for the selected tree node, and wires menu
 * commands to the export, merge, backup and readout actions. Every open path goes through
 * CloseDatabase, then AcquireDatabaseLock, then DatabaseManager. DatabaseManager's DatabaseOpened
 * event then sets the database status. UpdateCommands derives each command's enabled state from
 * that status, the readout's idle flag and the device configuration, and it runs again whenever
 * any of the three changes. Exit stops a running readout, waits briefly for idle, shuts the
 * walk-by down and releases the lock.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Act46ApplicationLib.UiRequest;
using Act46FormsModel;
using Act46FormsModel.BusinessObjects;
using Act46WpfApplication.ViewModels.DeviceInformationViewModels;
using Act46WpfApplication.ViewModels.GeneralInformationViewModels;
using Act46WpfApplication.ViewModels.LocationInformationViewModels;
using Act46ApplicationLib;
using ACT46Lib;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using Act46ApplicationLib.Database;
using Act46ApplicationLib.Settings;
using Act46WpfApplication.Managers;
using Act46WpfApplication.Utility;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using Bravovo.Logger;
using Act46WpfApplication.Utility.WPF;
using Act46ApplicationLib.Filehandling;
using System.Security.Cryptography;
using System.Diagnostics;

namespace Act46WpfApplication.ViewModels
{
    /// <summary>
    /// View model bound to the main window. It owns the walk-by engine, database manager, readout
    /// view model and settings manager for the whole session.
    /// </summary>
    public class Act46MainWindowViewModel : ViewModelBase
    {
        #region Statische Felder

        private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(Act46MainWindowViewModel));

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Runs once before the first instance is created. It registers the display texts that
        /// bindings show for connection types and wireless M-Bus modes. The mode texts come through
        /// MultiLang, so they follow the chosen language.
        /// </summary>
        static Act46MainWindowViewModel()
        {
            EnumText.SetDescription(ConnectionTypes.USB, "USB");
            EnumText.SetDescription(ConnectionTypes.Bluetooth, "Bluetooth");
            EnumText.SetDescription(WirelessMBusModes.S1, MultiLang.ml.ml_string(154, "S1-Modus"));
            EnumText.SetDescription(WirelessMBusModes.C1, MultiLang.ml.ml_string(155, "C1-Modus"));
            EnumText.SetDescription(WirelessMBusModes.S1xC1, MultiLang.ml.ml_string(156, "C1/S1-Modus"));
        }

        /// <summary>
        /// Order matters here. DatabaseManager must exist before ReadoutViewModel, which receives
        /// it. RegisterCommands runs last because it wraps ReadoutViewModel's commands and calls
        /// UpdateCommands, which reads SettingsManager and ReadoutViewModel.
        /// </summary>
        public Act46MainWindowViewModel()
        {
            _isOverrideMultiImportFiles = false;
            // DatabaseManager works on the same _model instance, which the field initializer
            // creates before this constructor body runs.
            DatabaseManager = new DatabaseManager(_model)
            {
                UiRequest = UiRequest
            };

            DatabaseManager.DatabaseOpened += DatabaseManagerOnDatabaseOpened;

            _walkBy = new ACT46WalkBy();
            // Captures the dispatcher of the constructing thread, the UI thread, so that the
            // readout manager's callbacks are marshalled back to it through InvokeDelegate and can
            // touch bound objects.
            var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            _walkBy.ReadoutManager.InvokeDelegate = invoke_ => dispatcher.Invoke(invoke_);

            ReadoutViewModel = new ReadoutViewModel(_walkBy.ReadoutManager, DatabaseManager)
            {
                UiRequest = UiRequest
            };
            // Starting or stopping a readout changes which commands are allowed, so both idle
            // changes and configuration validity changes run UpdateCommands again.
            ReadoutViewModel.IdleStatusChanged += (sender_, args_) => UpdateCommands();

            SettingsManager = new SettingsManager(_walkBy.DeviceFinder, this);
            SettingsManager.IsDeviceConfigurationValidChanged += (sender_, args_) => UpdateCommands();

            // Restores the menu visibility the user last chose; HideMenuCommand writes it back.
            IsMenuVisible = Act46Settings.Default.IsMenuVisible;

            RegisterCommands();
        }

        #endregion

        #region Öffentliche Methoden

        /// <summary>
        /// Hands UiRequest to the shared exception catcher once the view is loaded, so that errors
        /// caught in command handlers can show a message box.
        /// </summary>
        public override void OnLoaded()
        {
            base.OnLoaded();

            _exceptionCatcher.UiRequest = UiRequest;
        }

        #endregion

        #region Implementierung von privaten Methoden

        /// <summary>
        /// Creates every command once. Handlers that can fail on file access run inside
        /// _exceptionCatcher, each with a localized message and caption.
        /// </summary>
        private void RegisterCommands()
        {
            OpenSettingsCommand = new RelayCommandEx(sender_ =>
            {
                GuiManager.Instance.ShowSettingsDialog(SettingsManager);
            });

            OpenFileCommand = new RelayCommandEx(() =>
            {
                _exceptionCatcher.Execute(() =>
                {
                    Logger.Debug("Opening file");
                    // Each open path clears the read-only flag first, because
                    // DatabaseManagerOnDatabaseOpened reads it to decide the status once the
                    // database is open.
                    _databaseIsReadOnly = false;
                    OpenExistingFile();
                }, MultiLang.ml.ml_string(174, "Fehler beim Öffnen der Datei."), MultiLang.ml.ml_string(175, "Datei öffnen fehlgeschlagen"));
            });

            // Same as OpenFileCommand, but the dialog allows several files and routes them through
            // OpenExistingFiles.
            OpenFilesCommand = new RelayCommandEx(() =>
            {
                _exceptionCatcher.Execute(() =>
                {
                    Logger.Debug("Opening file");
                    _databaseIsReadOnly = false;
                    OpenExistingFiles();
                }, MultiLang.ml.ml_string(174, "Fehler beim Öffnen der Datei."), MultiLang.ml.ml_string(175, "Datei öffnen fehlgeschlagen"));
            });

            SaveAsCommand = new RelayCommandEx(sender_ =>
            {
                _exceptionCatcher.Execute(() =>
                {
                    // The chosen filter index tells SaveFile which export format to write. The
                    // dialog starts in the last save folder and suggests the database name.
                    var exportFilter = DatabaseManager.GetExportFilter();
                    int chosenFilterIndex;
                    var fileName = GuiManager.Instance.ShowSaveFileDialog(
                        Act46Settings.Default.LastSavePath,
                        DatabaseManager.DatabaseName,
                        exportFilter,
                        out chosenFilterIndex, MultiLang.ml.ml_string(1, "Speichern als..."));
                    if (fileName != null)
                    {
                        Act46Settings.Default.LastSavePath = Path.GetDirectoryName(fileName);
                        DatabaseManager.SaveFile(fileName, chosenFilterIndex);
                    }
                }, MultiLang.ml.ml_string(176, "Fehler beim Export."), MultiLang.ml.ml_string(177, "Export fehlgeschlagen"));
            });

            // Export entry for imported data. After a multi import it can save each imported file
            // separately; see SelectShowMulitImportFileDialog.
            OpenSaveMultiImputCommand = new RelayCommandEx(sender_ =>
            {
                _exceptionCatcher.Execute(() =>
                {
                    Logger.Debug("Opening file");
                    _databaseIsReadOnly = false;
                    SelectShowMulitImportFileDialog();
                }, MultiLang.ml.ml_string(176, "Fehler beim Export."), MultiLang.ml.ml_string(177, "Export fehlgeschlagen"));
            });

            // Merges the open database into an existing export file. The target is moved to the
            // temp folder, and the database is exported to a temporary file with the same
            // extension. FilesMerge then writes the union of both back under the original name.
            SaveMergeCommand = new RelayCommandEx(sender_ =>
            {
                _exceptionCatcher.Execute(() =>
                {
                var exportFilter = DatabaseManager.GetExportFilter();
                int chosenFilterIndex;
                var fileName = GuiManager.Instance.ShowSelectFileDialog(
                    Act46Settings.Default.LastSavePath,
                    exportFilter,
                    out chosenFilterIndex, MultiLang.ml.ml_string(137, "Hinzufügen zu..."));
                if (fileName != null)
                {
                    // GetTempPath ends with a separator, so plain concatenation builds a valid
                    // path. For a target D:\out\plant.rep, the copy goes to the temp folder as
                    // plant.rep.
                    var tempPath = System.IO.Path.GetTempPath();
                    var combinedPath = tempPath + Path.GetFileName(fileName);

                    // Clears a leftover copy with the same name, since File.Move refuses an
                    // existing destination. After the move, the target name is free for the merged
                    // output.
                    File.Delete(combinedPath);
                    File.Move(fileName, combinedPath);

                    // The export gets the target's extension, so both merge inputs are in the same
                    // format.
                    var tempFileName = Path.GetTempFileName();
                    var exporttedFilePath = Path.ChangeExtension(tempFileName, Path.GetExtension(fileName));
                    var merged = false;

                    try
                    {
                        DatabaseManager.SaveFile(exporttedFilePath, chosenFilterIndex);

                        try
                        {
                            FilesMerge.MergeFileFormat fileType;

                            // Matching is exact and case-sensitive, so a target named plant.REP
                            // falls to the default branch. That ArgumentException is caught by the
                            // general handler below and shown as a merge error.
                            switch (Path.GetExtension(fileName))
                            {
                                case ".ahw":
                                    fileType = FilesMerge.MergeFileFormat.Ahw;
                                    break;
                                case ".rep":
                                    fileType = FilesMerge.MergeFileFormat.Rep;
                                    break;
                                case ".xml":
                                    fileType = FilesMerge.MergeFileFormat.Xml;
                                    break;
                                default:
                                    throw new ArgumentException(MultiLang.ml.ml_string(146, "Die Eingabedateien sind nicht vom richtigen Typ (.ahw, .rep, .xml)."));
                            }

                            if (!string.IsNullOrEmpty(exporttedFilePath) && !string.IsNullOrEmpty(combinedPath))
                            {
                                FilesMerge.MergeFiles(exporttedFilePath, combinedPath, fileName, fileType);
                                merged = true;
                            }
                        }
                        catch (IOException)
                        {
                            // An IOException means one of the files is locked or unreachable, so
                            // the message asks the user to make sure no other program is using it.
                            var text = MultiLang.ml.ml_string(141, "Es konnte nicht auf einer der angegebenen Dateien zugegriffen werden.")
                                                + MultiLang.ml.ml_string(143, "Stellen sie sicher das diese nicht von anderen Programmen verwendet werden.");

                            UiRequestHelpers.ShowMessageBox(UiRequest, text, MultiLang.ml.ml_string(142, "Fehler beim Vereinigen"), MessageBoxImage.Error,
                                                      MessageBoxButton.OK);
                        }
                        catch (Exception)
                        {
                            UiRequestHelpers.ShowMessageBox(UiRequest, MultiLang.ml.ml_string(144, "Es ist ein Fehler beim Vereinigen der Dateien aufgetreten."),
                                                      MultiLang.ml.ml_string(142, "Fehler beim Vereinigen"), MessageBoxImage.Error,
                                                      MessageBoxButton.OK);
                        }
                    }
                    finally
                    {
                        // Cleanup runs even when export or merge fails. The temporary export is
                        // removed, and if the merge did not complete, the moved original goes back
                        // to its place. The temp copy is deleted last.
                        File.Delete(exporttedFilePath);
                        File.Delete(tempFileName);

                        //Falls es bei dem vereinigen zu einem Fehler kommt, und die original Datei verschoben worde
                        if (!merged && File.Exists(combinedPath))
                        {
                            File.Delete(fileName);
                            File.Move(combinedPath, fileName);
                        }

                        File.Delete(combinedPath);
                    }
                }
                }, MultiLang.ml.ml_string(144, "Es ist ein Fehler beim Vereinigen der Dateien aufgetreten."), MultiLang.ml.ml_string(142, "Fehler beim Vereinigen"));
            });

            // CloseDatabase also releases the database lock and forgets the last opened file.
            CloseFileCommand = new RelayCommandEx(CloseDatabase);

            ExitApplicationCommand = new RelayCommand(OnExit);

            // Readout with a device list reuses the multi-file open path, so the list may come
            // from up to ten files.
            SetupReadOutWithListCommand = new RelayCommandEx(() =>
            {
                _exceptionCatcher.Execute(() =>
                {
                    Logger.Debug("Opening file for readout");
                    _databaseIsReadOnly = false;
                    OpenExistingFiles();
                }, MultiLang.ml.ml_string(178, "Es ist ein Fehler bei der Auslesungsvorbereitung aufgetreten."),
                MultiLang.ml.ml_string(179, "Auslesungsvorbereitung fehlgeschlagen"));
            });

            SetupReadOutWithoutListCommand = new RelayCommandEx(() =>
            {
                _exceptionCatcher.Execute(() =>
                {
                    Logger.Debug("New database for readout");
                    _databaseIsReadOnly = false;
                    // Lets the user pick or name a database in the configured database folder. A
                    // cancelled dialog changes nothing, so the current database stays open.
                    var dialogResult = GuiManager.Instance.ShowSelectDatabaseDialog(this, SettingsManager.DatabasePath);
                    
                    if (dialogResult.Result)
                    {
                        // createNew_ set to true makes OpenOrCreateDatabase call CreateDatabase
                        // instead of importing the file.
                        OpenOrCreateDatabase(dialogResult.FullPath, true);
                    }
                }, MultiLang.ml.ml_string(178, "Es ist ein Fehler bei der Auslesungsvorbereitung aufgetreten."), 
                MultiLang.ml.ml_string(179, "Auslesungsvorbereitung fehlgeschlagen"));
            });

            // The main window's buttons wrap the readout view model's own commands, so
            // UpdateCommands can enable them separately.
            StartReadoutCommand = new RelayCommandEx(ReadoutViewModel.StartReadoutCommand);
            StopReadoutCommand = new RelayCommandEx(ReadoutViewModel.StopReadoutCommand);

            OpenHelpCommand = new RelayCommand(OpenHelpFile);
            OpenAboutPageCommand = new RelayCommand(OpenAboutPage);

            // Toggles the menu and stores the new state in settings for the next start.
            HideMenuCommand = new RelayCommand(() =>
                                            {
                                                IsMenuVisible = !IsMenuVisible;
                                                Act46Settings.Default.IsMenuVisible = IsMenuVisible;
                                            });

            OpenMergeFileWindow = new RelayCommand(() =>
            {
                GuiManager.Instance.ShowMergeFileWindow(this);
            });

            // Backup needs 7za.exe, looked up relative to the current directory; without it the
            // command stays disabled. UpdateCommands never changes this command's state.
            CreateBackupCommand = new RelayCommandEx(OnCreateBackup) { IsEnabled = File.Exists("7za.exe") };

            UpdateCommands();
        }

        /// <summary>
        /// Raised by DatabaseManager after a database opens. The status follows
        /// _databaseIsReadOnly, which each open command sets just before opening.
        /// </summary>
        private void DatabaseManagerOnDatabaseOpened(object sender_, EventArgs eventArgs_)
        {
            _databaseStatus = _databaseIsReadOnly ? DatabaseStatuses.ReadOnly : DatabaseStatuses.Writeable;
            UpdateCommands();
        }

        /// <summary>
        /// Single-file open. It appends the site database filter when includeSdfFilter_ is true. It
        /// starts in the last open folder, or in the database folder if that folder no longer
        /// exists.
        /// </summary>
        private void OpenExistingFile(bool includeSdfFilter_ = true)
        {
            var filter = DatabaseManager.GetImportFilter();
            if (includeSdfFilter_)
            {
                filter = filter + MultiLang.ml.ml_string(169, "|Anlage *.sdf|*.sdf");
            }

            var initialDirectory = Act46Settings.Default.LastOpenPath;
            if (!Directory.Exists(initialDirectory))
            {
                initialDirectory = SettingsManager.DatabasePath;
            }
            var path = GuiManager.Instance.ShowSelectFileDialog(initialDirectory, filter);
            if (path != null)
            {
                OpenSingleFile(path);
            }
        }

        /// <summary>
        /// Imports one file into a site database named after it. For C:\in\Haus1.ahw the target is
        /// Haus1.sdf in the database folder. If that file exists and the source is not itself an
        /// .sdf, the user must confirm overwriting first.
        /// </summary>
        private void OpenSingleFile(string path_)
        {
            var pathExtension = Path.GetExtension(path_);
            var fileName = Path.GetFileNameWithoutExtension(path_);
            var sdfFileName = fileName + ".sdf";
            var sdfPath = Path.Combine(Act46Settings.Default.DatabasePath, sdfFileName);

            Act46Settings.Default.LastOpenPath = Path.GetDirectoryName(path_);

            if (pathExtension != ".sdf" && File.Exists(sdfPath))
            {
                  var result = UiRequestHelpers.ShowMessageBox(UiRequest, String.Format(MultiLang.ml.ml_string(49, "Die Anlage mit dem Namen \"{0}\" existiert bereits.\nSoll sie überschrieben werden?\n\nEs wird vor dem Überschreiben eine Sicherungskopie erstellt."), fileName),
                                                               MultiLang.ml.ml_string(50, "Anlage ist schon vorhanden"), MessageBoxImage.Question, 0,
                                                               MultiLang.ml.ml_string(51, "Überschreiben"), MultiLang.ml.ml_string(52, "Abbrechen"));
                // The dialog returns the index of the pressed button, so 1 is the second label,
                // Abbrechen, and nothing is opened.
                if (result == 1)
                {
                    return;
                }
            }

            OpenOrCreateDatabase(path_);
            // After opening, a multi-import dictionary with more than one file keeps multi-import
            // mode on. Otherwise, or if reading it throws, the mode is switched off and the list
            // is cleared, so later exports use the plain save dialog.
            try
            {
                var files = DatabaseManager.DictFilesForMultiImport;
                if (files.Count() > 1)
                {
                    DatabaseManager.CalledforMultiImport = true;
                }
                else
                {
                    DatabaseManager.CalledforMultiImport = false;
                    DatabaseManager.ClearFilesForMultiImport();
                }
            }
            catch
            {
                DatabaseManager.CalledforMultiImport = false;
                DatabaseManager.ClearFilesForMultiImport();
            }
            // Remembered so that a backup can include the source file.
            _lastOpenFile = path_;
        }

        /// <summary>
        /// Multi-file open. The dialog repeats while more than ten files are chosen and the user
        /// asks to correct the choice. A cancelled dialog or Abbrechen leaves without changing
        /// anything.
        /// </summary>
        private void OpenExistingFiles(bool includeSdfFilter_ = true)
        {
            var filter = DatabaseManager.GetImportFilter();
            if (includeSdfFilter_)
            {
                filter = filter + MultiLang.ml.ml_string(169, "|Anlage *.sdf|*.sdf");
            }

            var initialDirectory = Act46Settings.Default.LastOpenPath;
            if (!Directory.Exists(initialDirectory))
            {
                initialDirectory = SettingsManager.DatabasePath;
            }

            // toManyFiles becomes true once the selection holds at most ten files, which ends the
            // loop. Selections of more than ten leave it false.
            var toManyFiles = false;
            string[] paths;

            do
            {
                paths = GuiManager.Instance.OpenMultiSelectedFileDialog(initialDirectory, filter);
                if (paths != null)
                {
                    if (paths.Length > 10)
                    {
                        var result = UiRequestHelpers.ShowMessageBox(UiRequest, String.Format(MultiLang.ml.ml_string(203, "Es wurden mehr als 10 Dateien ausgewählt.\n Möchten Sie die Auswahl korrigieren?")),
                                                                   MultiLang.ml.ml_string(204, "Anzahl der Dateien ist zu groß"), MessageBoxImage.Question, 0,
                                                                    MultiLang.ml.ml_string(205, "Ja"), MultiLang.ml.ml_string(52, "Abbrechen"));
                        if (result == 1)
                        {
                            return;
                        }
                    }
                    else
                    {
                        
                            toManyFiles = true;
                    }
                }
                else
                {
                    return; //Bei Abbruch im Auswahlfenster verlassen
                }
            } while (toManyFiles != true);

            // löschen der Models
            if (DatabaseManager != null)
            {
                // Models from an earlier multi import are dropped before the new import starts.
                DatabaseManager.AhwMultiImportModels.Clear();
                DatabaseManager.PlantMultiImportModels.Clear();
            }
            // A single file takes the single-file path, with its own name and overwrite check. Two
            // to ten files go to the combined import.
            if (paths.Length == 1)
            {
                OpenSingleFile(paths[0]);
            }
            else
            {
                OpenMultiSelectFiles(paths);
            }
        }

        /// <summary>
        /// Imports several files into one database. It lists every site database that already
        /// exists under a chosen file's name and, unless the first file is an .sdf, asks before
        /// overwriting. With a.ahw and b.ahw where only a.sdf exists, i is 1 and the singular
        /// question is asked.
        /// </summary>
        private void OpenMultiSelectFiles(string[] paths_)
        {
            var fileName = (paths_.Length == 1) ? Path.GetFileNameWithoutExtension(paths_[0]) : "MultiMerge";
            var sdfFileName = fileName + ".sdf";
            var sdfPath = Path.Combine(Act46Settings.Default.DatabasePath, sdfFileName);

            var path = (paths_.Length == 1) ? paths_[0] : Path.GetDirectoryName(paths_[0]);

            var isMultiImport = (paths_.Length != 1);

            Act46Settings.Default.LastOpenPath = Path.GetDirectoryName(paths_[0]);

            var fileExists = false;
            var fileString = MultiLang.ml.ml_string(222, "Folgende Datenbanken existieren bereits") + ": ";

            var i = 0; //um zu prüfen wieviele bereits existieren
            foreach (var sdfFile in paths_.Select(x => Path.Combine(Act46Settings.Default.DatabasePath, Path.GetFileNameWithoutExtension(x) + ".sdf")).Where(File.Exists))
            {
                fileString += "\n" + Path.GetFileNameWithoutExtension(sdfFile);
                fileExists = true;
                i++;
            }

            var result = 0;
            var ext = Path.GetExtension(paths_[0]);
            // Only the first file's extension is checked, and it stands for the whole selection.
            if (ext != ".sdf" & fileExists)
            {
                string text;
                if (i == 1)
                {
                    text = MultiLang.ml.ml_string(223, "Soll sie überschrieben werden?");
                }
                else
                {
                    text = MultiLang.ml.ml_string(224, "Sollen sie überschrieben werden?");
                }
                fileString = fileString + "\n" + text + "\n\n" + MultiLang.ml.ml_string(225, "Es wird vor dem Überschreiben eine Sicherungskopie erstellt.");
                result = UiRequestHelpers.ShowMessageBox(UiRequest, fileString,
                                                                   MultiLang.ml.ml_string(50, "Anlagen sind schon vorhanden"), MessageBoxImage.Question, 0,
                                                                   MultiLang.ml.ml_string(51, "Überschreiben"), MultiLang.ml.ml_string(52, "Abbrechen"));
            }
            // result stays 0 when no question was asked, so the import goes ahead.
            if (result == 1)
            {
                return;
            }

            // Multi-import mode is set before opening, so later exports take the multi-import save
            // dialog.
            DatabaseManager.CalledforMultiImport = true;
            _isOverrideMultiImportFiles = true;
            // isMultiImport is passed for both createNew_ and multiInput, so more than one file
            // always builds MultiMerge.sdf from all sources.
            OpenOrCreateDatabaseByMuliImport(paths_, isMultiImport, isMultiImport);
            _lastOpenFile = paths_[0];
        }

        /// <summary>
        /// Multi-file counterpart of OpenOrCreateDatabase. It closes the current database and
        /// chooses MultiMerge.sdf in the database folder for several files, or the name derived
        /// from the first file otherwise. It then takes the database lock and opens or builds the
        /// database.
        /// </summary>
        private void OpenOrCreateDatabaseByMuliImport(string[] path_, bool createNew_ = false, bool multiInput = false)
        {
            if (path_ != null)
            {
                CloseDatabase();
                Act46DatabaseModel.EnsureDatabaseDirectoryExists("");
                var databasePath = multiInput
                                       ? Path.Combine(Act46Settings.Default.DatabasePath, "MultiMerge.sdf")
                                       : Act46DatabaseModel.GetDatabaseFullPathFromSourceFilename(path_[0]);
                string newDatabasename = null;

                // If another holder owns the lock for this path, the user picks another database
                // name. This repeats until a lock is won or the dialog is cancelled; after a
                // cancel, the earlier database stays closed.
                while (!AcquireDatabaseLock(databasePath))
                {
                    var dialogResult = GuiManager.Instance.ShowSelectDatabaseDialog(
                        this, SettingsManager.DatabasePath, Act46DatabaseModel.GetDatabaseNameFromSourceFilename(databasePath), true);
                    if (!dialogResult.Result)
                    {
                        return;
                    }
                    databasePath = dialogResult.FullPath;
                    newDatabasename = dialogResult.NewDatabaseName;
                }

                try
                {
                    if (!createNew_)
                    {
                        // Opening a single source uses only the first path, plus any name the user
                        // chose in the loop above.
                        DatabaseManager.OpenOrCreateDatabaseFromFile(path_[0], newDatabasename);
                    }
                    else
                    {
                        // Building from several files runs on a pool thread behind a busy dialog
                        // that cannot be cancelled. The continuation closes the dialog whether the
                        // build finishes or faults, and logs and shows a fault like the catch below.
                        var busyDialog = UiRequestHelpers.OpenBusyDialog(UiRequest, MultiLang.ml.ml_string(226, "Import") + "...", true);
                        busyDialog.CanCancel = false;
                        Task.Factory.StartNew(() => DatabaseManager.CreateDatabaseFromFiles(path_, databasePath, busyDialog))
                            .ContinueWith(task =>
                            {
                                busyDialog.Close();
                                if (task.IsFaulted)
                                {
                                    var ex = task.Exception.GetBaseException();
                                    Logger.Exception("Error during opening/creating database " + path_[0], ex, LogLevels.Error, "OpenOrCreateDatabaseByMuliImport");
                                    UiRequestHelpers.ShowMessageBox(UiRequest, MultiLang.ml.ml_string(11, "Fehler beim Erstellen oder Öffnen der Anlage!\n"
                                                                                                           + "Stellen sie sicher dass kein anderes Programm auf die Anlage zugreift.")
                                                                                + "\n\n" + ex.Message,
                                                              MultiLang.ml.ml_string(12, "Fehler beim Erstellen oder Öffnen!"), MessageBoxImage.Exclamation);
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
                catch (Exception e)
                {
                    // Failures while opening or creating are logged with the source path and shown
                    // to the user together with the exception text.
                    Logger.Exception("Error during opening/creating database " + path_[0], e, LogLevels.Error, "OpenOrCreateDatabaseByMuliImport");
                    UiRequestHelpers.ShowMessageBox(UiRequest, MultiLang.ml.ml_string(11, "Fehler beim Erstellen oder Öffnen der Anlage!\n"
                                                                                           + "Stellen sie sicher dass kein anderes Programm auf die Anlage zugreift.")
                                                                + "\n\n" + e.Message,
                                              MultiLang.ml.ml_string(12, "Fehler beim Erstellen oder Öffnen!"), MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Opens one source file, or creates an empty database for it. It first closes the current
        /// database and takes the lock on the target path. The lock loop and error handling match
        /// the multi-import version.
        /// </summary>
        private void OpenOrCreateDatabase(string path_, bool createNew_ = false)
        {
            if (path_ != null)
            {
                CloseDatabase();
                Act46DatabaseModel.EnsureDatabaseDirectoryExists("");
                // The target file name is derived from the source file name. A name the user
                // chooses in the dialog below replaces it.
                var databasePath = Act46DatabaseModel.GetDatabaseFullPathFromSourceFilename(path_);
                string newDatabasename = null;

                while (!AcquireDatabaseLock(databasePath))
                {
                    var dialogResult = GuiManager.Instance.ShowSelectDatabaseDialog(
                        this, SettingsManager.DatabasePath, Act46DatabaseModel.GetDatabaseNameFromSourceFilename(path_), true);
                    if (!dialogResult.Result)
                    {
                        return;
                    }
                    databasePath = dialogResult.FullPath;
                    newDatabasename = dialogResult.NewDatabaseName;
                }

                try
                {
                    if (!createNew_)
                    {
                        DatabaseManager.OpenOrCreateDatabaseFromFile(path_, newDatabasename);
                    }
                    else
                    {
                        DatabaseManager.CreateDatabase(databasePath);
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception("Error during opening/creating database " + path_, e, LogLevels.Error, "OpenOrCreateDatabase");
                    UiRequestHelpers.ShowMessageBox(UiRequest, MultiLang.ml.ml_string(11, "Fehler beim Erstellen oder Öffnen der Anlage!\n" 
                        + "Stellen sie sicher dass kein anderes Programm auf die Anlage zugreift.") 
                        + "\n\n" + e.Message,
                                              MultiLang.ml.ml_string(12, "Fehler beim Erstellen oder Öffnen!"), MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Takes a machine-wide lock on one database file with a named mutex, so two running
        /// instances cannot open the same database. The path is made absolute, stripped of trailing
        /// separators, lowercased and given forward slashes, so C:\Data\Plant.SDF and
        /// c:/data/plant.sdf give the same name. SHA-1 and Base64 turn it into a fixed-length name
        /// without backslashes.
        /// </summary>
        private bool AcquireDatabaseLock(string databasePath_)
        {
            using (var sha1 = SHA1.Create())
            {
                var absolutePath = Path.GetFullPath(databasePath_).TrimEnd('\\', '/').ToLowerInvariant().Replace(@"\", @"/");
                var hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(absolutePath));
                var mutexName = "ACT46_DATABASE_LOCK_" + Convert.ToBase64String(hash);
                bool createdNew;
                // initiallyOwned set to true gives the calling thread ownership when the mutex is
                // newly created. createdNew false means the name already exists, so the handle is
                // disposed and false is returned.
                var mutex = new Mutex(true, mutexName, out createdNew);
                if (!createdNew)
                {
                    mutex.Dispose();
                    return false;
                }
                // The open database keeps this handle until ReleaseDatabaseLock runs.
                _databaseLock = mutex;
                return true;
            }
        }

        /// <summary>
        /// Releases and disposes the held mutex. ReleaseMutex must run on the thread that took it,
        /// so this has to be called from the UI thread that opened the database. With no handle it
        /// does nothing.
        /// </summary>
        private void ReleaseDatabaseLock()
        {
            if (_databaseLock != null)
            {
                _databaseLock.ReleaseMutex();
                _databaseLock.Dispose();
                _databaseLock = null;
            }
        }

        /// <summary>
        /// Clears the manager and closes its database, clears the detail panels, sets the status to
        /// Closed, refreshes the commands and frees the lock. With nothing open it still runs through,
        /// since ReleaseDatabaseLock skips a null handle.
        /// </summary>
        public void CloseDatabase()
        {
            DatabaseManager.Clear();
            GeneralInformationViewModel = null;
            DeviceInformationViewModel = null;
            DeviceLocationViewModel = null;
            _databaseStatus = DatabaseStatuses.Closed;
            UpdateCommands();
            ReleaseDatabaseLock();
            _lastOpenFile = null;
        }

        private void OpenHelpFile()
        {
            GuiManager.Instance.ShowHelpFile();
        }

        private void OpenAboutPage()
        {
            GuiManager.Instance.ShowAboutDialog(this);
        }

        /// <summary>
        /// Writes a 7z backup to the desktop, named with the current date and time. It holds the
        /// open database file, if that exists on disk, and the last opened source file.
        /// </summary>
        private void OnCreateBackup()
        {
            try
            {
                var desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                var outputFile = Path.Combine(desktopDir, string.Format("ACT46-Backup_{0:yy-MM-dd_HH-mm-ss}.7z", DateTime.Now));

                string dbFile = null;
                // An empty database name, or one whose file is missing, passes null, so no
                // database file is archived.
                if(!string.IsNullOrEmpty(DatabaseManager.DatabaseName))
                {
                    dbFile = Path.Combine(Act46Settings.Default.DatabasePath, DatabaseManager.DatabaseName);
                    if (!File.Exists(dbFile))
                        dbFile = null;
                }

                string archiveListUsed;
                try
                {
                    // The wait cursor is reset in finally, so an exception from the archiver does
                    // not leave it set.
                    Mouse.OverrideCursor = Cursors.Wait;
                    archiveListUsed = Backup.CreateBackupArchive(outputFile, dbFile, _lastOpenFile);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
                // A non-null result is shown as the message text. The first button, Verz. öffnen,
                // returns 0 and opens Explorer with the archive selected.
                if (archiveListUsed != null)
                {
                    if (UiRequestHelpers.ShowMessageBox(UiRequest, archiveListUsed.Trim(), "Backup", MessageBoxImage.Information, 1, "Verz. öffnen", "OK") == 0)
                    {
                        Process.Start("explorer.exe", "/select,\"" + outputFile + "\"");
                    }
                }
            }
            catch (Exception e)
            {
                UiRequestHelpers.ShowMessageBox(UiRequest, "Fehler beim Erstellen des Backups:\n" + e.Message, "Backup erstellen fehlgeschlagen", MessageBoxImage.Error, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// async void, so the UI thread stays free while waiting for the readout to stop. _inExit
        /// blocks a second exit request while one is running. It is reset only when the user
        /// declines to stop a running readout.
        /// </summary>
        private async void OnExit()
        {
            if (_inExit)
            {
                return;
            }
            _inExit = true;

            if (!ReadoutViewModel.IsIdle)
            {
                var result = UiRequestHelpers.ShowMessageBox(UiRequest, MultiLang.ml.ml_string(7, "Es läuft derzeit eine Auslesung!\nWollen sie diese beenden?"),
                                                             MultiLang.ml.ml_string(8, "Laufende Auslesung!"), MessageBoxImage.Exclamation, MessageBoxButton.YesNo);
                if (result == MessageBoxResult.No)
                {
                    _inExit = false;
                    return;
                }
                StopReadoutCommand.Execute(null);
            }

            // Waiting runs on a pool thread. The continuation resumes on the UI thread's context,
            // so shutdown, releasing the mutex and closing the window all happen there.
            await Task.Factory.StartNew(WaitForReadoutToBeIdle);

            // Cleanup errors are only logged, so the window still closes.
            try
            {
                _walkBy.Shutdown();
                ReleaseDatabaseLock();
            }
            catch (Exception ex)
            {
                Logger.Exception("Error in clean up", ex, LogLevels.Error, "OnExit");
            }

            UiRequestHelpers.CloseWindow(UiRequest);
        }

        /// <summary>
        /// Polls every 100 ms until the readout is idle or MaxWaitForIdleSeconds have passed, so
        /// exit is held up for about three seconds at most. A readout still running after that is
        /// logged and exit continues.
        /// </summary>
        private void WaitForReadoutToBeIdle()
        {
            var waitTime = DateTime.UtcNow;
            while (!ReadoutViewModel.IsIdle && (DateTime.UtcNow - waitTime).Seconds < MaxWaitForIdleSeconds)
            {
                Thread.Sleep(100);
            }

            if (!ReadoutViewModel.IsIdle)
            {
                Logger.Warning("Readout didn't stop within {0} seconds, exiting now regardless", MaxWaitForIdleSeconds);
            }
        }

        /// <summary>
        /// The single place where command availability is decided. Opening files and settings need
        /// an idle readout. Starting and stopping a readout need a writeable database and a valid
        /// device configuration. Closing, saving and merging need an open database and an idle
        /// readout. For example, a writeable database during a readout enables Start and Stop but
        /// disables Close and Save.
        /// </summary>
        private void UpdateCommands()
        {
            var dbStatus = _databaseStatus;
            var isDeviceConfigurationValid = SettingsManager.IsDeviceConfigurationValid;
            var isIdle = ReadoutViewModel.IsIdle;
            Logger.Debug("UpdateCommands(): Idle: {0}, DatabaseStatus: {1}, DeviceConfigValid: {2}", isIdle, dbStatus, isDeviceConfigurationValid);

            var newCommandState = isIdle;
            OpenFileCommand.IsEnabled = newCommandState;
            OpenFilesCommand.IsEnabled = newCommandState;
            SetupReadOutWithListCommand.IsEnabled = newCommandState;
            SetupReadOutWithoutListCommand.IsEnabled = newCommandState;
            OpenSettingsCommand.IsEnabled = newCommandState;

            newCommandState = dbStatus == DatabaseStatuses.Writeable && isDeviceConfigurationValid;
            StartReadoutCommand.IsEnabled = newCommandState;
            StopReadoutCommand.IsEnabled = newCommandState;

            newCommandState = (dbStatus == DatabaseStatuses.ReadOnly || dbStatus == DatabaseStatuses.Writeable) && isIdle;
            CloseFileCommand.IsEnabled = newCommandState;
            SaveAsCommand.IsEnabled = newCommandState;
            SaveMergeCommand.IsEnabled = newCommandState;
            OpenSaveMultiImputCommand.IsEnabled = newCommandState;

            // The marker shows only for a database opened read-only.
            ShowReadOnlyDatabaseMarker = dbStatus == DatabaseStatuses.ReadOnly;
        }

        /// <summary>
        /// Export after an import. With more than one file from a multi import, the export types go
        /// to the multi-import save dialog. Otherwise a normal save dialog exports the open
        /// database, as SaveAsCommand does.
        /// </summary>
        private void SelectShowMulitImportFileDialog()
        {
            if (DatabaseManager.CalledforMultiImport)
            {
                var files = DatabaseManager.DictFilesForMultiImport;
                if (files.Count() > 1)
                {
                    // The export filter alternates descriptions and patterns. Keeping parts of at
                    // least eight characters drops short patterns: AHW-Datei (*.ahw)|*.ahw splits
                    // into two parts, and only the description is kept.
                    DatabaseManager.AvailableExportTypes = DatabaseManager.GetExportFilter().Split('|').Where(x => x.Length >= 8).ToList();
                    DatabaseManager.SetSelectedExportType();
                    DatabaseManager.CreateSaveFileNames();
                    GuiManager.Instance.ShowSaveMulitImportFileDialog(DatabaseManager);
                }
                else
                {
                    _exceptionCatcher.Execute(() =>
                    {
                        var exportFilter = DatabaseManager.GetExportFilter();
                        int chosenFilterIndex;
                        var fileName = GuiManager.Instance.ShowSaveFileDialog(Act46Settings.Default.LastSavePath, DatabaseManager.DatabaseName, exportFilter,
                                                                              out chosenFilterIndex, MultiLang.ml.ml_string(1, "Speichern als..."));
                        if (fileName != null)
                        {
                            Act46Settings.Default.LastSavePath = Path.GetDirectoryName(fileName);
                            DatabaseManager.SaveFile(fileName, chosenFilterIndex);
                        }
                    }, MultiLang.ml.ml_string(176, "Fehler beim Export."), MultiLang.ml.ml_string(177, "Export fehlgeschlagen"));
                }
            }
            else
            {
                _exceptionCatcher.Execute(() =>
                {
                    var exportFilter = DatabaseManager.GetExportFilter();
                    int chosenFilterIndex;
                    var fileName = GuiManager.Instance.ShowSaveFileDialog(Act46Settings.Default.LastSavePath, DatabaseManager.DatabaseName, exportFilter,
                                                                          out chosenFilterIndex, MultiLang.ml.ml_string(1, "Speichern als..."));
                    if (fileName != null)
                    {
                        Act46Settings.Default.LastSavePath = Path.GetDirectoryName(fileName);
                        DatabaseManager.SaveFile(fileName, chosenFilterIndex);
                    }
                }, MultiLang.ml.ml_string(176, "Fehler beim Export."), MultiLang.ml.ml_string(177, "Export fehlgeschlagen"));
            }
        }

        #endregion

        #region private enum DatabaseStatuses

        /// <summary>
        /// Database state read by UpdateCommands. Closed is the starting value, and CloseDatabase
        /// sets it again.
        /// </summary>
        private enum DatabaseStatuses
        {
            Invalid,
            ReadOnly,
            Writeable,
            Closed
        }

        #endregion

        #region private readonly

        private readonly ACT46WalkBy _walkBy;
        /// <summary>
        /// Model instance shared with DatabaseManager for the whole session.
        /// </summary>
        private readonly Model _model = new Model();

        private DatabaseStatuses _databaseStatus = DatabaseStatuses.Closed;
        #endregion

        #region Öffentliche Eigenschaften

        public ReadoutViewModel ReadoutViewModel { get; private set; }

        public DatabaseManager DatabaseManager { get; private set; }

        public RelayCommandEx OpenSettingsCommand { get; private set; }

        public RelayCommandEx OpenSaveMultiImputCommand { get; private set; }
        public RelayCommandEx OpenFileCommand { get; private set; }
        public RelayCommandEx OpenFilesCommand { get; private set; }
        public RelayCommandEx SaveAsCommand { get; private set; }
        public RelayCommandEx CloseFileCommand { get; private set; }
        public ICommand ExitApplicationCommand { get; private set; }

        public RelayCommandEx SetupReadOutWithListCommand { get; private set; }
        public RelayCommandEx SetupReadOutWithoutListCommand { get; set; }

        public RelayCommandEx StartReadoutCommand { get; private set; }
        public RelayCommandEx StopReadoutCommand { get; private set; }

        public ICommand OpenHelpCommand { get; private set; }
        public ICommand OpenAboutPageCommand { get; private set; }
        public ICommand HideMenuCommand { get; set; }
        public ICommand OpenMergeFileWindow { get; set; }
        public RelayCommandEx SaveMergeCommand { get; set; }
        public RelayCommandEx CreateBackupCommand { get; private set; }
        #endregion

        #region View berzogene Eigenschaften (Menü etc.)

        public bool IsMenuVisible
        {
            get { return _isMenuVisible; }
            set { SetProperty(ref _isMenuVisible, value); }
        }

        /// <summary>
        /// Builds the detail panels for the selected tree node. A device package gets a general
        /// panel chosen by device type: the RWM panel for that type, the Hkve panel otherwise. It
        /// also gets a location panel when location data with at least one entry exists. An AHW
        /// entry gets its own general panel, and a plant entry is looked up among missing devices
        /// by identification.
        /// </summary>
        public object SelectedTreeViewItem
        {
            get { return _selectedTreeViewItem; }
            set
            {
                SetProperty(ref _selectedTreeViewItem, value);
                GeneralInformationViewModelBase generalInformationModel = null;
                DeviceLocationViewModelBase deviceLocationModel = null;
                if (value != null)
                {
                    var device = value as DevicePackageModel;
                    if (device != null)
                    {
                        switch (device.GetDeviceType)
                        {
                            case MbusLib.MbusConst.ESUB_TYPE_ID.RWM_DEV:
                                generalInformationModel = new DeviceRWMPackageGeneralInformationViewModel(device);
                                break;
                            default:
                                generalInformationModel = new DeviceHkvePackageGeneralInformationViewModel(device);
                                break;
                        }

                        if (device.DeviceItems.Count > 0 && device.DeviceItems[0].Object_Storage != Model.IdAdditionalDevicesReceived)//Don't show Device location if this is an additional device received
                        {
                            // The device number is turned into the text key used to fetch location
                            // data.
                            var deviceNumberText = GeneralInformationViewModelBase.DeviceNumberToStr(device.DeviceNumber);
                            var packageModel = DatabaseManager.CreateAhwPackageModel(deviceNumberText);
                            if (packageModel != null && packageModel.GetDatenCount() != 0)
                            {
                                deviceLocationModel = new AhwDeviceLoacationViewModel(packageModel, deviceNumberText);
                            }
                        }
                    }

                    var ahw = value as AhwModel;
                    if (ahw != null)
                    {
                        generalInformationModel = new AhwGeneralInformationViewModel(ahw);
                        // For AHW entries any non-null package model gives a location panel, even
                        // an empty one. Device packages need at least one entry.
                        var packageModel = DatabaseManager.CreateAhwPackageModel(ahw.GER_NR11);
                        if (packageModel != null)
                        {
                            deviceLocationModel = new AhwDeviceLoacationViewModel(packageModel, ahw.GER_NR11);
                        }
                    }

                    var plantModel = value as PlantModel;
                    if (plantModel != null)
                    {
                        // A plant node gets only a general panel, and only when a missing-device
                        // package with the same identification exists.
                        var devicePackageModel = DatabaseManager.MissingDevicePackageModels.Find(plantModel.GeraeteIdentifikation,
                                                                                 DevicePackageModel.EDeviceType.SmokeDetector,
                                                                                 DevicePackageModelComparer.ECompare.Identification);
                        if (devicePackageModel != null)
                        {
                            generalInformationModel = new PlantGeneralInformationViewModel(devicePackageModel);
                        }
                    }

                    // Both panels are replaced on every selection, so a node that matches no case
                    // clears the earlier panels to null.
                    GeneralInformationViewModel = generalInformationModel;
                    DeviceLocationViewModel = deviceLocationModel;
                }
                else
                {
                    GeneralInformationViewModel = null;
                    DeviceLocationViewModel = null;
                }
            }
        }

        public GeneralInformationViewModelBase GeneralInformationViewModel
        {
            get { return _generalInformationViewModel; }
            set { SetProperty(ref _generalInformationViewModel, value); }
        }

        public DeviceLocationViewModelBase DeviceLocationViewModel
        {
            get { return _deviceLocationViewModel; }
            set { SetProperty(ref _deviceLocationViewModel, value); }
        }

        public DeviceInformationViewModelBase DeviceInformationViewModel
        {
            get { return _deviceInformationViewModel;}
            set { SetProperty(ref _deviceInformationViewModel, value); }
        }

        public SettingsManager SettingsManager { get; private set; }

        public bool ShowReadOnlyDatabaseMarker
        {
            get { return _showReadOnlyDatabaseMarker; }
            set { SetProperty(ref _showReadOnlyDatabaseMarker, value);}
        }

        /// <summary>
        /// Held while a database is open; null otherwise.
        /// </summary>
        private Mutex _databaseLock;
        private bool _inExit;
        private bool _isMenuVisible;
        private DeviceInformationViewModelBase _deviceInformationViewModel;
        /// <summary>
        /// Upper bound, in seconds, for WaitForReadoutToBeIdle.
        /// </summary>
        private const int MaxWaitForIdleSeconds = 3;
        private DeviceLocationViewModelBase _deviceLocationViewModel;
        private GeneralInformationViewModelBase _generalInformationViewModel;
        private object _selectedTreeViewItem;
        private bool _databaseIsReadOnly;
        private bool _showReadOnlyDatabaseMarker;
        private ExceptionCatcher _exceptionCatcher = new ExceptionCatcher();
        private bool _isOverrideMultiImportFiles;
        /// <summary>
        /// Source of the current database, added to backups; CloseDatabase clears it.
        /// </summary>
        private string _lastOpenFile;
        #endregion
    }
}
