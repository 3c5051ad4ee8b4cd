/*
 * Runs the application lifetime. On startup it loads settings, sets up logging, applies the saved
 * language to the UI thread and to the process-wide defaults, installs a window manager and opens
 * the main view model's window. On exit it saves the settings. Unhandled dispatcher exceptions are
 * logged and shown in a dialog, and the process ends if the dialog does not mark them handled. At
 * debug log level every first-chance exception is logged as well.
 */
using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Windows;
using Act46WpfApplication.Managers.WindowManagement;
using Act46WpfApplication.ViewModels;
using Act46WpfApplication.Windows;
using Bravovo.Logger;
using static Act46ApplicationLib.Settings.Act46Settings;

namespace Act46WpfApplication
{
	public partial class App : Application
	{
		private ILog _logger;

		/// <summary>
		/// Guards against re-entry: an exception thrown while logging would raise
		/// FirstChanceException again and recurse.
		/// </summary>
		private volatile bool _insideFirstChanceExceptionHandler;

		private void ApplicationStartup(object sender_, StartupEventArgs e_)
		{
			// Settings must be loaded before Default.SelectedLanguage and the other Default values
			// are read below.
			Load();

			_logger = LogManager.Current.GetLogger(typeof(App));

			// Subscribed only at debug level, because every thrown exception raises this event,
			// including exceptions that are caught later.
			if (_logger.IsDebugEnabled)
			{
				AppDomain.CurrentDomain.FirstChanceException += OnFirstChanceException;
			}

			var fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location).FileVersion;
			// PadRight(33, '=') fills each banner line with '=' up to 33 characters, so both lines
			// end at the same column.
			_logger.Info(
				"====== Application startup ".PadRight(33, '=') + "\n" +
				$"====== ACT46 {fileVersion} ".PadRight(33, '=')
			);

			// The CultureInfo constructor throws if the stored name is not a known culture, and
			// this happens before any window exists.
			var culture = new CultureInfo(Default.SelectedLanguage);

			// MultiLang of Act46WpfApplication
			MultiLang.ml.ml_UseCulture(culture);

			System.Threading.Thread.CurrentThread.CurrentUICulture = culture;

			// Workaround: .NET framework only enforces culture of CurrentThread on creation.
			//             If that gets changed or the immediate predecessor create with different culture, we need to set Default...
			SetDefaultCulture(culture);

			// must be forced to be initialized
			CheckForHelpCommandlineParameter();

			// The manager must be set as the default before CreateWindow below, which goes through
			// WindowManager.Default.
			var wm = new DefaultWindowManager();
			wm.SetAsDefault();

			var main = new Act46MainWindowViewModel();
			WindowManager.Default.CreateWindow(main, null);
		}

		private void OnFirstChanceException(object sender_, FirstChanceExceptionEventArgs firstChanceExceptionEventArgs_)
		{
			if (_insideFirstChanceExceptionHandler)
			{
				return;
			}

			_insideFirstChanceExceptionHandler = true;

			try
			{
				try
				{
					_logger?.Exception(
						string.Empty,
						firstChanceExceptionEventArgs_.Exception,
						LogLevels.Fatal,
						nameof(OnFirstChanceException)
					);
				}
				catch
				{
					// We need to be defensive here, but we can't use any form of our own exception handling.
					// Unfortunate thing is, that the Logger seems to have issues, that can lead to exceptions here...
					// E.g. in double-startup situations.
					// Messing up our error handling...
				}
			}
			finally
			{
				// Reset in finally, so later exceptions are logged again even if the logger threw.
				_insideFirstChanceExceptionHandler = false;
			}
		}

		private void ApplicationExit(object sender_, ExitEventArgs e_)
		{
			try
			{
				// A failed save is only logged, so the exit still completes.
				Default.Save();
			}
			catch (Exception exception)
			{
				_logger.Exception("Settings couldn't be saved", exception, LogLevels.Error, nameof(ApplicationExit));
			}
			_logger.Info("Application exited");
		}

		private void OnDispatcherUnhandledException(object sender_, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e_)
		{
			_logger.Exception("Unhandled exception occured", e_.Exception, LogLevels.Error, nameof(OnDispatcherUnhandledException));

			try
			{
				// The dialog's result decides whether WPF treats the exception as handled and
				// keeps the application running.
				e_.Handled = ExceptionWindow.Show(e_.Exception);
			}
			catch (Exception exception)
			{
				_logger.Exception("Exception window could not be shown", exception, LogLevels.Error, nameof(OnDispatcherUnhandledException));
			}

			// If the dialog itself threw, Handled is still false and the process ends here too.
			if (!e_.Handled)
			{
				Environment.Exit(0);
			}
		}

		/// <summary>
		/// Workaround: .NET framework only enforces culture of CurrentThread on creation.
		/// If that gets changed or the immediate predecessor create with different culture, we need to set Default culture and UI-culture...
		/// </summary>
		/// <link url="https://stackoverflow.com/questions/533073/c-sharp-culture-currentculture-vs-culturecurrentculture"/>
		private void SetDefaultCulture(System.Globalization.CultureInfo culture_)
		{
			var cultureInfoType = typeof(System.Globalization.CultureInfo);

			try
			{
				// CLR 4.0+ / .NET 4.0+
				cultureInfoType.InvokeMember("s_userDefaultCulture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.SetField, null, culture_, new object[] { culture_ });
				cultureInfoType.InvokeMember("s_userDefaultUICulture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.SetField, null, culture_, new object[] { culture_ });
				// Returning here keeps the older field names from being tried once the newer ones
				// worked.
				return;
			}
			catch
			{
			}

			// Reached when either of the two calls above threw, for example because the field does
			// not exist, so a partial success on the first pair still falls through to this one.
			try
			{
				// CLR < 4.0.0 / .NET <= 3.5
				cultureInfoType.InvokeMember("m_userDefaultCulture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.SetField, null, culture_, new object[] { culture_ });
				cultureInfoType.InvokeMember("m_userDefaultUICulture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.SetField, null, culture_, new object[] { culture_ });
			}
			catch
			{
				// Neither variant worked. nothing to do...
			}
		}
	}
}
