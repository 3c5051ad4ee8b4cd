/*
 * Backs a progress dialog that a worker updates through Title, StatusText and PctComplete, and
 * that the user can stop through CancelCommand. One CancellationTokenSource links the cancel
 * button to the worker's token. Close closes the window through the UI request and then disposes
 * that source and sets it to null, so workers must read CancellationToken before Close is called.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.Managers.WindowManagement;
using Act46WpfApplication.Utility;
using Act46WpfApplication.Utility.WPF;

namespace Act46WpfApplication.ViewModels
{
   public class BusyDialogViewModel : ViewModelBase, IBusyDialogController, INotifyPropertyChanged
   {
      /// <summary>
      /// Dispatcher that Close and the CanCancel setter pass their work to through
      /// InvokeIfNecessary.
      /// </summary>
      private readonly Dispatcher _uiDispatcher;

      private string _title;
      private string _statusText;
      private string _cancelButtonText;
      /// <summary>
      /// Created together with the view model, so each dialog hands out tokens from a single
      /// source.
      /// </summary>
      private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

      public BusyDialogViewModel(Dispatcher uiDispatcher_)
      {
         _uiDispatcher = uiDispatcher_;

         // The command starts enabled, so cancel stays available until CanCancel is set false or
         // the user presses it once.
         CancelCommand = new RelayCommandEx(OnCancel, true);
      }

      public void Open(object parentViewModel_)
      {
         WindowManager.Default.CreateWindow(this, parentViewModel_);
      }

      public void Close()
      {
         _uiDispatcher.InvokeIfNecessary(() =>
         {
            UiRequestHelpers.CloseWindow(this.UiRequest);
            if (_cancellationTokenSource != null)
            {
               _cancellationTokenSource.Dispose();
               _cancellationTokenSource = null;
            }

         });
      }

      private void OnCancel()
      {

         // The enabled check makes repeated presses harmless: the first press disables the
         // command, so the token is cancelled at most once here.
         if (CancelCommand.IsEnabled)
         {
            CancelCommand.IsEnabled = false;
            _cancellationTokenSource.Cancel();
         }
      }

      public string Title
      {
         get { return _title; }
         set { SetProperty(ref _title, value); }
      }

      public string StatusText
      {
         get { return _statusText; }
         set { SetProperty(ref _statusText, value); }
      }

      public string CancelButtonText
      {
         get { return _cancelButtonText; }
         set { SetProperty(ref _cancelButtonText, value); }
      }

      public double PctComplete { 
         get { return pctComplete; } 
         set
         {
            // Notifies only on a real change. For example, setting 40 twice raises PctComplete
            // once.
            if (pctComplete != value)
            {
               pctComplete = value;
               OnPropertyChanged("PctComplete");
            }
         } 
      }
      private double pctComplete = 0;

      public bool CanCancel
      {
         get { return CancelCommand.IsEnabled; }
         // The getter reads the command directly, while the setter goes through the dispatcher.
         set { _uiDispatcher.InvokeIfNecessary(() => { CancelCommand.IsEnabled = value; }); }
      }

      /// <summary>
      /// Gets the CancellationToken for this BusyDialog. This CancellationToken will not be valid once this dialog is closed
      /// </summary>
      public CancellationToken CancellationToken { get { return _cancellationTokenSource.Token; } }

      /// <summary>
      /// Command that, when run, disables itself and signals the CancellationToken
      /// </summary>
      public RelayCommandEx CancelCommand { get; set; }
   }
}
