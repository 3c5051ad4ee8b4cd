/*
 * Runs a modal search for nearby wireless devices through a BluetoothSetup instance, whose error
 * and discovery events are wired up in the constructor before the form exists on screen. Form_Load
 * opens the adapter, the Search button starts an asynchronous discovery, and the discovery
 * handlers re-post themselves to the UI thread to fill the list. Save copies the chosen device's
 * name and address into the read-only properties and closes the form. All button visibility and
 * enabled changes go through UpdateButtonsState, so each UI moment changes only the controls it
 * lists.
 */
using System;
using System.Management;
using System.Windows.Forms;
using CommonTools;
using CommonTools.CommonHandlers;
using Franson.BlueTools;

namespace Communications.Bluetooth
{
	public class SearchConnectionBT : Form
	{
		#region Declare
		
		/// <summary>
		/// Status texts are resolved once, when the instance is constructed, and reused by the
		/// discovery handlers.
		/// </summary>
		readonly string SEARCH_STARTED = MultiLang.ml.ml_string(162, "Search started, wait please...");
		readonly string SEARCH_COMPLETED_OK = MultiLang.ml.ml_string(163, "Search finished, select a device and press 'save' button please.");
		readonly string SEARCH_COMPLETED_NOTOK = MultiLang.ml.ml_string(164, "Search finished, no device found.");

		private string deviceName;
		private string deviceMacAdress;

		private Button ButtonCancel;
		private Button ButtonSave;

		private Label LabelInfo;
		/// <summary>
		/// Created in the constructor and never replaced, so the null checks below only guard the
		/// window before construction finishes.
		/// </summary>
		private BluetoothSetup setup = null;
		private Button ButtonSearch;

		private Label Label1;

		private ListBox ListboxDevices;

		private Label label3;

		/// <summary>
		/// Each value is one UI moment passed to UpdateButtonsState.
		/// </summary>
		private enum EButtonState
		{
			Initial,
			SearchStart,
			SearchFinished,
			SaveFinished,
			CancelPressed,
			ItemSelected,
		}

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region properties

		/// <summary>
		/// Stays null until Save succeeds on a selected device, so callers should read it only
		/// after the dialog returns.
		/// </summary>
		public string DeviceName
		{
			get { return deviceName; }
			private set { deviceName = value; }
		}

		public string DeviceMacAdress
		{
			get { return deviceMacAdress; }
			private set { deviceMacAdress = value; }
		}

		#endregion

		#region Constructor destructor

		// Create an instance of the SearchConnectionBT class.
		public SearchConnectionBT()
		{
			setup = new BluetoothSetup();
			setup.OnError += setup_OnError;
			setup.OnDeviceDiscovered += setup_OnDeviceDiscovered;
			setup.OnDeviceDiscoveryStarted += setup_OnDeviceDiscoveryStarted;
			setup.OnDeviceDiscoveryCompleted += setup_OnDeviceDiscoveryCompleted;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Runs only when the garbage collector finalizes the form. It closes the session opened in
		/// Form_Load and detaches the four handlers attached in the constructor.
		/// </summary>
		~SearchConnectionBT()
		{
			setup.Close();

			setup.OnError -= setup_OnError;
			setup.OnDeviceDiscovered -= setup_OnDeviceDiscovered;
			setup.OnDeviceDiscoveryStarted -= setup_OnDeviceDiscoveryStarted;
			setup.OnDeviceDiscoveryCompleted -= setup_OnDeviceDiscoveryCompleted;
		}

		#endregion

		#region Form helpers

		/// <summary>
		/// A state touches only the controls it names and leaves the rest as they were. For
		/// example, after SearchStart and then CancelPressed, Save stays disabled until an item is
		/// selected. Passing refresh repaints the form at once.
		/// </summary>
		private void UpdateButtonsState(EButtonState state, bool refresh)
		{
			switch (state)
			{
				case EButtonState.Initial:
					ButtonSearch.Visible = true;
					ButtonCancel.Visible = false;
					break;

				case EButtonState.SearchStart:
					ButtonSearch.Enabled = false;
					ButtonSave.Enabled = false;
					ButtonSearch.Visible = false;
					ButtonCancel.Visible = true;
					break;

				case EButtonState.SearchFinished:
					ButtonSearch.Enabled = true;
					ButtonSave.Enabled = true;
					ButtonCancel.Visible = false;
					ButtonSearch.Visible = true;
					break;

				case EButtonState.SaveFinished:
					ButtonSave.Enabled = false;
					break;
				case EButtonState.CancelPressed:
					ButtonSearch.Enabled = true;
					ButtonSearch.Visible = true;
					ButtonCancel.Visible = false;
					break;

				case EButtonState.ItemSelected:
					ButtonSave.Enabled = true;
					break;

				default:
					throw new ArgumentOutOfRangeException("state");
			}

			if (refresh)
			{
				Refresh();
			}
		}

		#endregion

		#region Form event handlers

		private void Form_Load(object sender, EventArgs e)
		{
			if (setup != null)
			{
				// On failure the form closes, but the Initial button state below is still applied.
				if (!setup.Open(this))
				{
					MessageBox.Show(MultiLang.ml.ml_string(138, "Can't set up connection to the Bluetooth device."));
					Close();
				}
			}

			UpdateButtonsState(EButtonState.Initial, false);
		}

		private void SearchForm_FormClosing(object sender, FormClosingEventArgs args)
		{
			// Closing proceeds only when the event's sender is the form itself; any other sender
			// gets the close cancelled.
			if (sender == this)
			{
				return;
			}

			args.Cancel = true;
		}

		private void ButtonSave_Click(object sender, EventArgs e)
		{
			if (ListboxDevices.SelectedIndex > -1)
			{
				var itemDevice = ListboxDevices.SelectedItem as ListBoxDevice;

				if (itemDevice != null)
				{
					// The properties are filled only when the selected item wraps a RemoteDevice;
					// otherwise they keep their previous values.
					var device = itemDevice.Device as RemoteDevice;

					if (device != null)
					{
						DeviceName = device.Name;
						DeviceMacAdress = device.Address.ToString();
						
						UpdateButtonsState(EButtonState.SaveFinished, true);
						DialogResult = DialogResult.OK;
						Close();
					}
				}
			}
		}

		private void setup_OnError(object sender, CommonTools.ErrorEventArgs arg)
		{
			string errorTitle;
			string errorMessage = setup.OnErrorHelper(arg, out errorTitle);

			MessageBox.Show(errorMessage, errorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
		}

		public void setup_OnDeviceDiscoveryStarted(object sender, BlueToolsEventArgs eventArgs)
		{
			// Discovery events may arrive off the UI thread, so the handler queues itself with the
			// same arguments and does the real work on the second entry.
			if (InvokeRequired)
			{
				BeginInvoke(new BlueToolsEventHandler(setup_OnDeviceDiscoveryStarted), new[] { sender, eventArgs });
			}
			else
			{
				LabelInfo.Text = SEARCH_STARTED;

				// A new discovery starts from an empty list even if the Search click already
				// cleared it.
				ListboxDevices.Items.Clear();
				this.Refresh();
			}
		}

		public void setup_OnDeviceDiscovered(object sender, BlueToolsEventArgs eventArgs)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new BlueToolsEventHandler(setup_OnDeviceDiscovered), new[] { sender, eventArgs });
			}
			else
			{
				var discoveryEventArgs = eventArgs as DiscoveryEventArgs;

				Device device = null;

				if (discoveryEventArgs != null)
				{
					device = (Device)discoveryEventArgs.Discovery;
				}

				if (device != null)
				{
					// The list text is the device's own string followed by a space and its
					// address, while the wrapper keeps the Device for Save.
					var itemObject = new ListBoxDevice(device, string.Format(@"{0} {1}", device, device.Address));

					ListboxDevices.Items.Add(itemObject);
				}

				// The count is read after the add. After the third device, the label shows the
				// started text followed by a "found 3 devices" count.
				var notification = String.Format(MultiLang.ml.ml_string(166, "{0} found {1} devices"), SEARCH_STARTED, ListboxDevices.Items.Count);

				LabelInfo.Text = notification;
			}
		}

		public void setup_OnDeviceDiscoveryCompleted(object sender, BlueToolsEventArgs eventArgs)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new BlueToolsEventHandler(setup_OnDeviceDiscoveryCompleted), new[] { sender, eventArgs });
			}
			else
			{
				// With zero items the not-found text is shown, yet Search and Save are both
				// re-enabled below.
				if (ListboxDevices.Items.Count > 0)
				{
					LabelInfo.Text = SEARCH_COMPLETED_OK;
				}
				else
				{
					LabelInfo.Text = SEARCH_COMPLETED_NOTOK;
				}

				UpdateButtonsState(EButtonState.SearchFinished, true);
			}
		}

		private void ButtonSearch_Click(object sender, EventArgs e)
		{
			// Buttons are switched and the list is cleared and repainted before the asynchronous
			// start, so the user sees the search state before any discovery event arrives.
			UpdateButtonsState(EButtonState.SearchStart, false);

			ListboxDevices.Items.Clear();

			Refresh();

			if (setup != null)
			{
				setup.DiscoverDevicesAsync();
			}
		}

		private void DeviceList_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtonsState(EButtonState.ItemSelected, true);
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// The UI is restored before cancellation is requested, and no completed event is
			// awaited here.
			UpdateButtonsState(EButtonState.CancelPressed, true);

			if (setup != null)
			{
				setup.CancelDeviceDiscoveryAsync();
			}
		}

		#endregion

		#region Dispose cleanup

		// Dispose method to clean up unmanaged resources.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			if (disposing && (setup != null))
			{
				setup.Close();

				setup.OnError -= setup_OnError;
				setup.OnDeviceDiscovered -= setup_OnDeviceDiscovered;
				setup.OnDeviceDiscoveryStarted -= setup_OnDeviceDiscoveryStarted;
				setup.OnDeviceDiscoveryCompleted -= setup_OnDeviceDiscoveryCompleted;
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Used as the list item: ToString supplies the shown text and Device carries the object
		/// read by Save.
		/// </summary>
		private class ListBoxDevice
		{
			public ListBoxDevice(Device device, string displayName)
			{
				Device = device;
				this.displayName = displayName;
			}

			public Device Device { get; private set; }

			private string displayName;

			public override string ToString()
			{
				return displayName;
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchConnectionBT));
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ButtonSave = new System.Windows.Forms.Button();
			this.LabelInfo = new System.Windows.Forms.Label();
			this.ButtonSearch = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.ListboxDevices = new System.Windows.Forms.ListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ButtonSave
			// 
			this.ButtonSave.DialogResult = System.Windows.Forms.DialogResult.None;
			resources.ApplyResources(this.ButtonSave, "ButtonSave");
			this.ButtonSave.Name = "ButtonSave";
			this.ButtonSave.UseVisualStyleBackColor = true;
			this.ButtonSave.Click += new System.EventHandler(this.ButtonSave_Click);
			// 
			// LabelInfo
			// 
			resources.ApplyResources(this.LabelInfo, "LabelInfo");
			this.LabelInfo.Name = "LabelInfo";
			// 
			// ButtonSearch
			// 
			resources.ApplyResources(this.ButtonSearch, "ButtonSearch");
			this.ButtonSearch.Name = "ButtonSearch";
			this.ButtonSearch.UseVisualStyleBackColor = true;
			this.ButtonSearch.Click += new System.EventHandler(this.ButtonSearch_Click);
			// 
			// Label1
			// 
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.Name = "Label1";
			// 
			// ListboxDevices
			// 
			this.ListboxDevices.FormattingEnabled = true;
			resources.ApplyResources(this.ListboxDevices, "ListboxDevices");
			this.ListboxDevices.Name = "ListboxDevices";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// SearchConnectionBT
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightGray;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonSave);
			this.Controls.Add(this.LabelInfo);
			this.Controls.Add(this.ButtonSearch);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.ListboxDevices);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchConnectionBT";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.Form_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchForm_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
