/*
 * Merges two files of one type (.ahw, .rep or .xml) into a destination file picked in a save
 * dialog. Setting either input path re-runs ValidateFilePaths, which sets CanMerge and shows a red
 * or transparent ValidationBrush. The merge command takes the format from the first path's
 * extension, asks for the destination, stores all three paths in Act46Settings as starting points
 * for later dialogs, and calls FilesMerge.MergeFiles. IO failures and any other exception are
 * turned into message boxes. The commands are created once, in the constructor.
 */
using System;
using System.Windows.Input;
using Act46ApplicationLib.Filehandling;
using Act46ApplicationLib.Settings;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Managers;
using Act46WpfApplication.Utility.WPF;
using Microsoft.Win32;
using System.IO;
using System.Windows.Media;

namespace Act46WpfApplication.ViewModels
{
    public class MergeFileWindowViewModel : ViewModelBase
    {
        private string _firstFilePath;
        private string _secondFilePath;
        private string _destinationPath;
        private Brush _validationBrush;
        private bool _canMerge;

        public MergeFileWindowViewModel()
        {
            RegisterCommands();
        }

        /// <summary>
        /// Method for registering the commands.
        /// </summary>
        private void RegisterCommands()
        {
            // Only the first file's extension chooses the format and the save filter; whether the
            // second file matches is reflected separately through CanMerge.
            this.MergFilesCommand = new RelayCommand(() =>
            {
                try
                {
                    string filterString;
                    FilesMerge.MergeFileFormat fileType;
                    string extension = Path.GetExtension(FirstFilePath);
                    // Lower-casing makes ".AHW" match. A null or unlisted extension throws
                    // ArgumentException, which the general catch below reports as a merge error.
                    switch (extension != null ? extension.ToLower() : null)
                    {
                        case ".ahw":
                            filterString = Utility.MultiLang.ml.ml_string(163,"AHW-Dateien") + " *.ahw|*.ahw";
                            fileType = FilesMerge.MergeFileFormat.Ahw;
                            break;
                        case ".rep":
                            filterString = Utility.MultiLang.ml.ml_string(164,"REP-Dateien Standard") + " *.rep|*.rep";
                            fileType = FilesMerge.MergeFileFormat.Rep;
                            break;
                        case ".xml":
                            filterString = Utility.MultiLang.ml.ml_string(165,"XML-Dateien") + " *.xml|*.xml";
                            fileType = FilesMerge.MergeFileFormat.Xml;
                            break;
                        default:
                            throw new ArgumentException(Utility.MultiLang.ml.ml_string(146,"Die Eingabedateien sind nicht vom richtigen Typ (.ahw, .rep, .xml)."));
                    }

                    int filterIndex;
                    // The save dialog starts at the last destination and offers only the detected
                    // file type.
                    DestinationPath = GuiManager.Instance.ShowSaveFileDialog(Act46Settings.Default.LastMergeDestinationFilePath, null, filterString, out filterIndex, Utility.MultiLang.ml.ml_string(1,"Speichern als..."));
                    // Merging and saving the settings happen only when the destination and both
                    // input paths are non-empty.
                    if (!string.IsNullOrEmpty(DestinationPath)
                        && (!string.IsNullOrEmpty(FirstFilePath)
                        && (!string.IsNullOrEmpty(SecondFilePath))))
                    {
                        // The paths are stored before the merge runs, so they are kept even if
                        // MergeFiles fails.
                        Act46Settings.Default.LastMergeFirstFilePath = FirstFilePath;
                        Act46Settings.Default.LastMergeSecondFilePath = SecondFilePath;
                        Act46Settings.Default.LastMergeDestinationFilePath = DestinationPath;

                        FilesMerge.MergeFiles(FirstFilePath, SecondFilePath, DestinationPath, fileType);
                    }
                }
                catch (IOException)
                {
                    string message = Utility.MultiLang.ml.ml_string(141,"Es konnte nicht auf einer der angegebenen Dateien zugegriffen werden.") + Utility.MultiLang.ml.ml_string(143,"Stellen sie sicher das diese nicht von anderen Programmen verwendet werden.");

                    UiRequestHelpers.ShowMessageBox(this.UiRequest, message, Utility.MultiLang.ml.ml_string(142,"Fehler beim Vereinigen"),
                                                    System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxButton.OK);
                }
                catch (Exception)
                {
                    UiRequestHelpers.ShowMessageBox(this.UiRequest, Utility.MultiLang.ml.ml_string(144,"Es ist ein Fehler beim Vereinigen der Dateien aufgetreten."), Utility.MultiLang.ml.ml_string(142,"Fehler beim Vereinigen"),
                                                System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxButton.OK);
                }
            });


            // Standard file-dialog filter of alternating description and pattern pairs separated
            // by '|', shared by both open commands.
            string filter = Utility.MultiLang.ml.ml_string(163,"AHW-Dateien") + " *.ahw|*.ahw|" + Utility.MultiLang.ml.ml_string(164,"REP-Dateien Standard") + " *.rep|*.rep|" + Utility.MultiLang.ml.ml_string(165,"XML-Dateien") + " *.xml|*.xml";
            this.OpenFirstFileCommand = new RelayCommand(() =>
                {
                    // Assigning the chosen path goes through the property setter, which
                    // re-validates both paths.
                    this.FirstFilePath = GuiManager.Instance.ShowSelectFileDialog(Act46Settings.Default.LastMergeFirstFilePath, filter);
                });

            this.OpenSecondFileCommand = new RelayCommand(() =>
                {
                    this.SecondFilePath = GuiManager.Instance.ShowSelectFileDialog(Act46Settings.Default.LastMergeSecondFilePath, filter);
                });

            this.CancleCommand = new RelayCommand(() =>
                {
                    UiRequestHelpers.CloseWindow(UiRequest);
                });

        }

        /// <summary>
        /// Validate whether both files are of the same type.
        /// </summary>
        private void ValidateFilePaths()
        {
            string firstExtension = Path.GetExtension(FirstFilePath);
            firstExtension = firstExtension != null ? firstExtension.ToLower() : null;
            string secondExtension = Path.GetExtension(SecondFilePath);
            secondExtension = secondExtension != null ? secondExtension.ToLower() : null;

            // Valid only when both extensions are equal after lower-casing and are one of the
            // three formats. Example: "a.AHW" and "b.ahw" pass; "a.ahw" and "b.rep" give Red with
            // CanMerge false; two unset paths have equal null extensions but still fail the list
            // check.
            if (firstExtension == secondExtension &&
                (firstExtension == ".ahw"
                || firstExtension == ".rep"
                || firstExtension == ".xml")
                )
            {
                ValidationBrush = Brushes.Transparent;
                CanMerge = true;

            }
            else
            {
                ValidationBrush = Brushes.Red;
                CanMerge = false;
            }
        }

        /// <summary>
        /// Path of the first file.
        /// </summary>
        public string FirstFilePath
        {
            get { return _firstFilePath; }
            set 
            {
                // Validation runs on every assignment, including ones that leave the value
                // unchanged.
                SetProperty(ref _firstFilePath, value,"FirstFilePath");
                ValidateFilePaths();
            }
        }
        
        /// <summary>
        /// Path of the second file
        /// </summary>
        public string SecondFilePath
        {
            get { return _secondFilePath; }
            set 
            { 
                SetProperty(ref _secondFilePath, value,"SecondFilePath");
                ValidateFilePaths();
            }
        }

        /// <summary>
        /// Path of the destination file
        /// </summary>
        public string DestinationPath
        {
            get { return _destinationPath; }
            set { SetProperty(ref _destinationPath, value,"DestinationPath"); }
        }

        public ICommand MergFilesCommand { get; set; }

        public ICommand OpenFirstFileCommand { get; set; }

        public ICommand OpenSecondFileCommand { get; set; }

        public ICommand CancleCommand { get; set; }
        
        /// <summary>
        /// Brush that indicates that the filepaths are valid.
        /// </summary>
        public Brush ValidationBrush
        {
            get { return _validationBrush; }
            // Private setter; only ValidateFilePaths changes this brush.
            private set { SetProperty(ref _validationBrush, value, "ValidationBrush"); }
        }

        /// <summary>
        /// Property whether the files can be merged.
        /// </summary>
        public bool CanMerge
        {
            get { return _canMerge; }
            private set { SetProperty(ref _canMerge, value, "CanMerge"); }
        }
    }
}
