/*
 * A single lazily created instance that view models call to open modal dialogs and file pickers,
 * and that holds the zoom level bound by the windows. Zoom and ToolbarZoom are clamped between 1
 * and a maximum taken from the widest screen. ZoomPercent is a second view of the same backing
 * field. All open-file pickers are built by one helper that preloads the last filter index from
 * the settings, and each successful pick writes the chosen index back. The save picker proposes a
 * name made from the database file name and a timestamp.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Act46ApplicationLib;
using Act46ApplicationLib.Settings;
using Act46FormsModel;
using Act46WpfApplication.ViewModels;
using Act46WpfApplication.Windows.Dialogs;
using Act46WpfApplication.Windows.Dialogs.Settings;
using Act46WpfApplication.Windows.Dialogs.SelectDataBase;
using ACT46Lib;
using Microsoft.Win32;
using Application = System.Windows.Application;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace Act46WpfApplication.Managers
 {
    public class GuiManager : ViewModelBase
    {
        /// <summary>
        /// A factor of 1 lets MaxWindowSizeX and MaxWindowSizeY cover the whole work area.
        /// </summary>
        public const double ScreenHeightMaxPercent = 1;
        public const double ScreenWidthMaxPercent = 1;

        /// <summary>
        /// Set on the first read of Instance and kept for the life of the process.
        /// </summary>
        private static GuiManager _instance;

        private double _zoom;
        private double _toolbarZoom;

        /// <summary>
        /// The constructor is private, so callers must go through Instance. The setters clamp, so
        /// both zoom values start at exactly 1. The static SystemEvents subscription lasts as long
        /// as the singleton.
        /// </summary>
        private GuiManager()
        {
            Zoom = 1;
            ToolbarZoom = 1;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEventsOnDisplaySettingsChanged;
        }

        /// <summary>
        /// A resolution or monitor change alters the work area, so bindings must read the size
        /// limits again.
        /// </summary>
        private void SystemEventsOnDisplaySettingsChanged(object sender_, EventArgs eventArgs_)
        {
            OnPropertyChanged("MaxWindowSizeX");
            OnPropertyChanged("MaxWindowSizeY");
        }


        public double ToolbarZoom
        {
            get { return _toolbarZoom; }
            set
            {
                // The value is clamped into 1..MaxZoom: 0.5 becomes 1, and 4 becomes 3 when a
                // screen is wider than 1024, or 2 otherwise.
                SetProperty(ref _toolbarZoom, Math.Min(MaxZoom, Math.Max(value, 1d)), "ToolbarZoom");
            }
        }
        
        public double Zoom
        {
            get { return _zoom; }
            set
            {
                SetProperty(ref _zoom, Math.Min(MaxZoom, Math.Max(value, 1d)), "Zoom");
                // ZoomPercent is computed from _zoom, so its bindings are told to refresh as well.
                OnPropertyChanged("ZoomPercent");
            }
        }

        public int ZoomPercent
        {
            // The cast truncates, so a zoom of 1.257 reads as 125.
            get { return (int) (_zoom * 100); }
            // A value of 150 stores 1.5. Zoom is then raised because both properties share _zoom.
            set { SetProperty(ref _zoom, Math.Min(MaxZoom, Math.Max(value / 100d, 1d)), "ZoomPercent");
            OnPropertyChanged("Zoom");
            }
        }

        public static GuiManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GuiManager();
                }
                return _instance;
            }
        }

        public double MaxZoom
        {
            get
            {
                // The widest working area among all screens decides. It is evaluated on every
                // read, so the limit follows the current monitors: 1280 gives 3, while exactly
                // 1024 gives 2.
                int maxScreenWith = Screen.AllScreens.Max(screen => screen.WorkingArea.Width);
                return maxScreenWith > 1024 ? 3 : 2;
            }
        }

        public void ShowSaveMulitImportFileDialog(DatabaseManager databaseManager_)
        {
            // The main window owns the dialog, and the database manager is its data context.
            // ShowDialog blocks until the window closes.
            var window = new SaveMultiImportFileWindow { Owner = Application.Current.MainWindow, DataContext = databaseManager_ };
            WindowManagement.WindowManager.Default.RegisterWindow(window, null);
            window.ShowDialog();
        }
        
        public void ShowSettingsDialog(SettingsManager settingsManager_)
	    {
            var window = new Window
            {
                Title = MultiLang.ml.ml_string(31, "Einstellungen"),
                SizeToContent = SizeToContent.WidthAndHeight,
                Content = new SettingsDialog(),
                ResizeMode = ResizeMode.CanResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow,
                SnapsToDevicePixels = true,
                DataContext = settingsManager_,
                WindowStyle = WindowStyle.ToolWindow,
            };

            //reset settings on close
            window.Closing += 
                (sender_, args_) => settingsManager_.ResetSettings();

            WindowManagement.WindowManager.Default.RegisterWindow(window, null);
            // ShowDialog blocks, so the Closing handler's reset has already run by the time this
            // method returns.
            window.ShowDialog();
        }

        public SelectDatabaseViewModel ShowSelectDatabaseDialog(ViewModelBase parent_, string databasePath_, 
            string defaultDatabaseName_ = "", bool showDatabaseAlreadyOpenMessage_ = false)
        {
           
            // The dialog's view model takes over the parent's UiRequest, so requests from the
            // dialog go through the same channel. The view model is returned after the modal call
            // so the caller can read the choice from it.
            var browserViewModel = new SelectDatabaseViewModel(databasePath_, defaultDatabaseName_, showDatabaseAlreadyOpenMessage_) { UiRequest = parent_.UiRequest };

            var window = new Window
            {
                Title = MultiLang.ml.ml_string(32, "Anlage"),
                SizeToContent = SizeToContent.WidthAndHeight,
                Content = new SelectDatabase(),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = browserViewModel,
                WindowStyle = WindowStyle.ToolWindow,
            };

            // Registration is given parent_ rather than the main window, since no Owner is set in
            // the initializer.
            WindowManagement.WindowManager.Default.RegisterWindow(window, parent_);
            window.ShowDialog();
            return browserViewModel;

        }

        /// <summary>
        /// Returns the chosen folder, or null when the user cancels. The given path is preselected.
        /// </summary>
        public string ShowSelectFolderDialog(string path_)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = path_;
            fbd.Description = MultiLang.ml.ml_string(33, "Wähle Sie bitte einen Speicherort fuer die Anlagen aus.");
            DialogResult r = fbd.ShowDialog();
            if (r == DialogResult.OK) 
            {                
                return fbd.SelectedPath;
            }
            return null;
        }

        public string ShowSelectFileDialog(string path_, string filter_)
        {
            var dlg = OpenSelectedFileDialog(filter_, path_);

            var result = dlg.ShowDialog();

            // The filter index is persisted only on OK, so cancelling leaves the remembered filter
            // unchanged.
            if (result == true)
            {
                Act46Settings.Default.LastUsedSelectFileFilterIndex = dlg.FilterIndex;
                Act46Settings.Default.Save();
                return dlg.FileName;
            }

            return null;
        }

        public string[] OpenMultiSelectedFileDialog(string path_, string filter_)
        {
            var dlg = OpenSelectedFileDialog(filter_, path_);
            // With Multiselect set, FileNames holds every selected path.
            dlg.Multiselect = true;
            var result = dlg.ShowDialog();

            if (result == true)
            {
                Act46Settings.Default.LastUsedSelectFileFilterIndex = dlg.FilterIndex;
                Act46Settings.Default.Save();
                return dlg.FileNames;
            }

            return null;
        }

        public string ShowSelectFileDialog(string path_, string filter_, 
            out int selectedFilterIndex_, string overwriteDialogTitle_ = null)
        {
            var dlg = OpenSelectedFileDialog(filter_, path_);

            if (overwriteDialogTitle_ != null)
            {
                dlg.Title = overwriteDialogTitle_;
            }

            var result = dlg.ShowDialog();

            // The out value is set even when the user cancels, so callers always get the index
            // that was last shown.
            selectedFilterIndex_ = dlg.FilterIndex;

            if (result == true)
            {
                Act46Settings.Default.LastUsedSelectFileFilterIndex = dlg.FilterIndex;
                Act46Settings.Default.Save();
                return dlg.FileName;
            }

            return null;
        }

        private OpenFileDialog OpenSelectedFileDialog(string filter_, string path_)
        {
            // FilterIndex is 1-based in this dialog. The stored index is reused even with a
            // different filter string.
            var dlg = new OpenFileDialog
            {
                Filter = filter_,
                FilterIndex = Act46Settings.Default.LastUsedSelectFileFilterIndex,
                InitialDirectory = path_
            };
            return dlg;
        }

        public string ShowSaveFileDialog(string path_, string dbPath_, 
            string filter_, out int selectedFilterIndex_, string overwriteDialogTitle_ = null)
        {
            var fileName = CreateNewDateTimeName(dbPath_);

            // This is the Windows Forms dialog, and its filter index is neither restored from nor
            // saved to the settings, unlike the open pickers.
            var dlg = new SaveFileDialog
            {
				Filter = filter_,
                FileName = fileName,
                InitialDirectory = path_
            };

            if (overwriteDialogTitle_ != null)
            {
                dlg.Title = overwriteDialogTitle_;
            }

            // A Windows Forms DialogResult is returned here, not a nullable bool.
            DialogResult r = dlg.ShowDialog();

            selectedFilterIndex_ = dlg.FilterIndex;

            if (r == DialogResult.OK) 
            {                
                return dlg.FileName;
            }
            return null;
        }

	    public void ShowHelpFile(){
	        // The path is relative to the current working directory. A UI culture of de-DE looks
	        // for help\help_de-DE.pdf and falls back to help\help_en.pdf. If neither file exists,
	        // nothing happens.
	        string filename = "help"+"\\help_"+Thread.CurrentThread.CurrentUICulture + ".pdf";

	        if (File.Exists(filename))
	        {
	            // Process.Start opens the PDF with whatever program is associated with the file
	            // type.
	            Process.Start(filename);
	        }
	        else
	        {
	            filename = "help" + "\\help_en" + ".pdf";
	            if (File.Exists(filename))
	            {
	                Process.Start(filename);
	            }
	        }
	    }

	    public void ShowAboutDialog(ViewModelBase parent_)
	    {
	        // CreateWindow is given only a view model and the parent, and builds and shows the
	        // matching window itself.
	        WindowManagement.WindowManager.Default.CreateWindow(new AboutWindowViewModel(), parent_);
	    }


        public void ShowZoomWindow(ViewModelBase parent_)
	    {
            var window = new ZoomWindow();
            // The owner is set from the parent view model before the window is shown modally.
            WindowManagement.WindowManager.Default.SetOwner(window, parent_);
            window.ShowDialog();
	    }


        public void ShowMergeFileWindow(ViewModelBase parent_)
        {
            WindowManagement.WindowManager.Default.CreateWindow(new MergeFileWindowViewModel(), parent_);            
        }

        public int MaxWindowSizeX
        {
            get { return (int)(SystemParameters.WorkArea.Width*ScreenWidthMaxPercent); }
        }

        public int MaxWindowSizeY
        {
            get { return (int)(SystemParameters.WorkArea.Height*ScreenHeightMaxPercent); }
        }

        /// <summary>
        /// The current sizes are multiplied in place, so applying this twice to one window zooms it
        /// twice. Unset limits stay infinite and unset sizes stay NaN under multiplication.
        /// </summary>
        public void ApplyZoomToWindow(Window window_)
        {
            double zoomFactor = Zoom;
            window_.MinWidth *= zoomFactor;
            window_.MinHeight *= zoomFactor;
            window_.MaxWidth *= zoomFactor;
            window_.MaxHeight *= zoomFactor;
            window_.Height *= zoomFactor;
            window_.Width *= zoomFactor;
        }

        public string CreateNewDateTimeName(string dbPath_)
        {
            var now = DateTime.Now;
            // Uses local time, so names follow the machine's clock and time zone.
            return NewDateTimeName(now, dbPath_);
        }

        public string NewDateTimeName(DateTime exportDateTime, string dbPath_)
        {
            string newFilename;
            // Without a database path the name is just the 12-digit year-month-day-hour-minute
            // stamp. With one, "C:\data\Plant.db" becomes "Plant-" followed by that stamp, because
            // the folder and extension are dropped.
            if (dbPath_ == null)
            {
                newFilename = exportDateTime.ToString("yyyyMMddHHmm");
            }
            else
            {
                newFilename = Path.GetFileNameWithoutExtension(dbPath_)
                              + "-" + exportDateTime.ToString("yyyyMMddHHmm");
            }
            return newFilename;
        }
    }
}
