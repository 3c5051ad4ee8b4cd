/*
 * Handles the main window. It merges the logo resources, restores and saves the window placement,
 * can force software rendering, and keeps the three device tree views down to a single selection
 * that is passed to the view model. Closing happens in two phases. A user close is cancelled and
 * sent to the view model's exit command. Only after OnCloseWindowRequested sets _canClose does a
 * later Close go through and store the placement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Act46WpfApplication.Managers.WindowManagement;
using Act46WpfApplication.Utility;
using Act46WpfApplication.ViewModels;
using static Act46ApplicationLib.Settings.Act46Settings;

namespace Act46WpfApplication
{
	using System.Windows.Interop;

	using Microsoft.Win32;

	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	[AssignViewModel(typeof(Act46MainWindowViewModel), false)]
	public partial class MainWindow : Window, ICloseWindowRequest
	{
		/// <summary>
		/// False until the view model asks to close; while it is false, every close attempt is
		/// cancelled.
		/// </summary>
		private bool _canClose;

		public MainWindow()
		{
			InitializeComponent();

			// The logo dictionary is addressed by a component URI relative to the entry assembly,
			// so that assembly must contain Images/Logo.xaml.
			var entryAssemblyName = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
			var logo = new System.Windows.ResourceDictionary
			{
				Source = new Uri("/" + entryAssemblyName + ";component/Images/Logo.xaml", UriKind.Relative),
			};

			Resources.MergedDictionaries.Add(logo);
			Closing += OnClosing;

			if (Default.MainWindowPlacement.HasValue)
			{
				// Deferred to SourceInitialized, the point at which the window's native handle
				// exists.
				SourceInitialized += (sender_, args_) => WindowPlacement.SetPlacement(this, Default.MainWindowPlacement.Value);
			}

			var altConfigName = AlternativeConfigName;
			if (altConfigName != null)
			{
				// The lookup for ID 34 gives the format string, and altConfigName fills its first
				// placeholder.
				Title += string.Format(MultiLang.ml.ml_string(34, " (Konfiguration: {0})"), altConfigName);
			}

			SystemEvents.PowerModeChanged += (sender_, args_) =>
			{
				// Workaround for UI not being rendered correctly after standby/sleep mode. Not a solution, [probably] does not work for 2+ monitors.
				if (args_.Mode == PowerModes.Resume)
				{
					InvalidateVisual();
				}
			};
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			// This runs before base.OnSourceInitialized raises SourceInitialized, so the render
			// mode is already set when the placement handler runs.
			if (!Default.UseHardwareAcceleratedRendering)
			{
				var src = (HwndSource)PresentationSource.FromVisual(this);
				if (src != null && src.CompositionTarget != null)
				{
					src.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
				}
			}

			base.OnSourceInitialized(e);
		}

		public void OnCloseWindowRequested()
		{
			_canClose = true;
			// Close is queued on the dispatcher, so it runs after the current call returns.
			// _canClose is set first so that OnClosing lets it through.
			Dispatcher.BeginInvoke(new Action(Close));
		}

		private void OnClosing(object sender_, System.ComponentModel.CancelEventArgs cancelEventArgs_)
		{
			cancelEventArgs_.Cancel = !_canClose;

			if (!_canClose)
			{
				// The user's close request goes to the view model's exit command instead of
				// closing the window here.
				this.InvokeCommandOnDataContext<Act46MainWindowViewModel>(vm_ => vm_.ExitApplicationCommand);
			}
			else
			{
				// The placement is captured only on the allowed close, so the settings hold the
				// final window position.
				Default.MainWindowPlacement = WindowPlacement.GetPlacementStruct(this);
			}
		}

		private void MissingDevicesTreeViewSelectedItemChanged(object sender_, RoutedPropertyChangedEventArgs<object> e_)
		{
			// NewValue is null when the selection was just cleared, for example by
			// ClearTreeViewSelection from another tree's handler. Ignoring it keeps that clearing
			// from resetting the view model's selection.
			if (e_.NewValue != null)
			{
				ClearTreeViewSelection(ReceivedDevicesTreeView);
				ClearTreeViewSelection(AdditionalDevicesTreeView);
				this.CallOnDataContext<Act46MainWindowViewModel>(vm_ => vm_.SelectedTreeViewItem = e_.NewValue);
			}
		}

		private void ReceivedDevicesTreeViewSelectedItemChanged(object sender_, RoutedPropertyChangedEventArgs<object> e_)
		{
			if (e_.NewValue != null)
			{
				// Clearing the other two trees keeps exactly one selected item across all three.
				ClearTreeViewSelection(MissingDevicesTreeView);
				ClearTreeViewSelection(AdditionalDevicesTreeView);
				this.CallOnDataContext<Act46MainWindowViewModel>(vm_ => vm_.SelectedTreeViewItem = e_.NewValue);
			}
		}

		private void AdditionalDevicesTreeViewSelectedItemChanged(object sender_, RoutedPropertyChangedEventArgs<object> e_)
		{
			if (e_.NewValue != null)
			{
				ClearTreeViewSelection(MissingDevicesTreeView);
				ClearTreeViewSelection(ReceivedDevicesTreeView);
				this.CallOnDataContext<Act46MainWindowViewModel>(vm_ => vm_.SelectedTreeViewItem = e_.NewValue);
			}
		}

		/// <summary>
		/// Unselects the item in the TreeView tv_.
		/// </summary>
		private void ClearTreeViewSelection(TreeView tv_)
		{
			if (tv_ != null)
			{
				ClearTreeViewItemsControlSelection(tv_.Items, tv_.ItemContainerGenerator);
			}
		}

		/// <summary>
		/// recursive helper function for ClearTreeViewSelection
		/// </summary>
		private void ClearTreeViewItemsControlSelection(ItemCollection ic_, ItemContainerGenerator icg_)
		{
			if (ic_ != null && icg_ != null)
			{
				// Only generated containers are visited. ContainerFromIndex returns null for items
				// without one, such as those inside collapsed branches, and these are skipped.
				for (int i = 0; i < ic_.Count; i++)
				{
					TreeViewItem tvi = icg_.ContainerFromIndex(i) as TreeViewItem;
					if (tvi != null)
					{
						// The recursion goes through children before the parent, so a selected
						// descendant at any depth is reached.
						ClearTreeViewItemsControlSelection(tvi.Items, tvi.ItemContainerGenerator);
						tvi.IsSelected = false;
					}
				}
			}
		}

		/// <summary>
		/// Lock Toolbar position and disable overflow mode.
		/// </summary>
		private void OnToolBarLoaded(object sender_, RoutedEventArgs e_)
		{
			var toolBar = (ToolBar)sender_;

			// Locking stops users from dragging the toolbars around the tray.
			ToolBarTray.SetIsLocked(toolBar, true);
			ToolBar.SetOverflowMode(toolBar, OverflowMode.Never);

			// Hide the Arrow End Panel
			var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
			if (overflowGrid != null)
			{
				overflowGrid.Visibility = Visibility.Collapsed;
			}

			// Hide the Grip on the Left Side
			var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
			if (mainPanelBorder != null)
			{
				// A zero Thickness removes the margin that otherwise leaves room for the grip.
				mainPanelBorder.Margin = new Thickness();
			}
		}

		private void PopupOnMouseUp(object sender_, System.Windows.Input.MouseButtonEventArgs e_)
		{
			var popup = (System.Windows.Controls.Primitives.Popup) sender_;

			// Any mouse-up inside the popup closes it.
			popup.IsOpen = false;
		}
	}
}
