/*
 * Backs a dialog for naming a new plant database in a given folder. Every change of
 * NewDatabaseName revalidates it and updates a red or transparent brush and a message text.
 * Confirm creates nothing: it sets Result to true and closes the window once the name is valid
 * and, if a .sdf file of that name already exists, the user chose to overwrite it. Cancel sets
 * Result to false. FullPath is filled only when Confirm runs with a valid name.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Utility.WPF;

namespace Act46WpfApplication.ViewModels
{
    public class SelectDatabaseViewModel : ViewModelBase
    {
        private string _newDatabaseName;
        private Brush _databaseNameValidationBrush;
        private string _validationText;
        private bool _showDatabaseAlreadyOpenMessage;

        public SelectDatabaseViewModel(string databasePath_, string defaultDatabaseName_, bool showDatabaseAlreadyOpenMessage_)
        {
            RegisterCommands();
            DatabasePath = databasePath_;

            // Validates before any name is set, so the empty-name message shows until
            // NewDatabaseName is assigned below, which validates again.
            ValidateDataBaseName();
            ShowDatabaseAlreadyOpenMessage = showDatabaseAlreadyOpenMessage_;
            NewDatabaseName = defaultDatabaseName_;
        }

        /// <summary>
        /// Database name must not be empty, but must not contain any of the following chars: "/\:*?\"<>|"
        /// </summary>
        private bool ValidateDataBaseName()
        {
            // Database name must not be empty
            // Database name must not contain any of the following chars: "/\:*?"<>|"
            bool isvalid = true;
            string validationText = string.Empty;
            if (string.IsNullOrEmpty(NewDatabaseName))
            {
                validationText = MultiLang.ml.ml_string(47, "Der Anlagename darf nicht leer sein!");
                isvalid = false;
            }
            // Characters below space are left out of the list in the message, so control
            // characters are not printed; the check itself uses the full set.
            var printableInvalidFileNameChards = Path.GetInvalidFileNameChars().Where(ch_ => ch_ >= ' ');
            // A null name has already failed the first check; the null test only keeps IndexOfAny
            // from being called on null.
            if (NewDatabaseName != null
                && NewDatabaseName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                validationText = string.Format(MultiLang.ml.ml_string(48, "Der Anlagename darf keines der folgenden Zeichen ({0}) enthalten."), string.Join(",", printableInvalidFileNameChards));
                isvalid = false;
            }

            if (!isvalid)
            {
                DatabaseNameValidationBrush = Brushes.Red;
            }
            else
            {
                DatabaseNameValidationBrush = Brushes.Transparent;
            }

            ValidationText = validationText;
            return isvalid;
        }

        private void RegisterCommands()
        {
            ConfirmDatabaseNameCommand = new RelayCommand(sender_ =>
            {
                if (ValidateDataBaseName())
                {
                    // The file name is folder plus name plus .sdf; e.g. the name Plant1 gives
                    // Path.Combine(DatabasePath, "Plant1") + ".sdf". This call also sets FullPath.
                    if (CheckIfDatabaseIsExisting(Path.Combine(DatabasePath,NewDatabaseName)))
                    {
                        var messageBoxResult
                            = UiRequest.ShowMessageBox(
                                string.Format(MultiLang.ml.ml_string(49, "Die Anlage mit dem Namen \"{0}\" existiert bereits.\nSoll sie überschrieben werden?\n\nEs wird vor dem Überschreiben eine Sicherungskopie erstellt.")
                                , NewDatabaseName)
                                , MultiLang.ml.ml_string(50, "Anlage ist schon vorhanden"), MessageBoxImage.Question, 0,
                                                  new[] { MultiLang.ml.ml_string(51, "Überschreiben"), MultiLang.ml.ml_string(52, "Abbrechen") });
                        // Index 0 is the first button, Overwrite; any other result leaves the
                        // window open for a new name.
                        if (messageBoxResult == 0)
                        {
                            Result = true;
                            UiRequest.CloseWindow();
                        }
                    }
                    else
                    {
                        Result = true;
                        UiRequest.CloseWindow();
                    }
                }
            });

            CancelCommand = new RelayCommand(sender_ =>
            {
                Result = false;
                UiRequest.CloseWindow();
            });

        }

        private bool CheckIfDatabaseIsExisting(string databaseName_)
        {
            // Sets FullPath even when the file does not exist, so after a valid Confirm it always
            // holds the chosen path.
            FullPath = databaseName_ + ".sdf";
            return File.Exists(FullPath);
        }


        #region Properties

        public string DatabasePath { get; private set; }
        public string FullPath { get; private set; }
        public string NewDatabaseName
        {
            get { return _newDatabaseName; }
            set
            {
                // Revalidates on every assignment, even when the value does not change.
                SetProperty(ref _newDatabaseName, value);
                ValidateDataBaseName();
            }
        }

        /// <summary>
        /// False until Confirm succeeds; Cancel sets it to false explicitly.
        /// </summary>
        public bool Result { get; private set; }

        public ICommand ConfirmDatabaseNameCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public Brush DatabaseNameValidationBrush
        {
            get { return _databaseNameValidationBrush; }
            private set { SetProperty(ref _databaseNameValidationBrush, value); }
        }

        public string ValidationText
        {
            get { return _validationText; }
            private set { SetProperty(ref _validationText, value); }
        }

        public bool ShowDatabaseAlreadyOpenMessage
        {
            get { return _showDatabaseAlreadyOpenMessage; }
            private set { SetProperty(ref _showDatabaseAlreadyOpenMessage, value); }
        }
        #endregion


    }
}
