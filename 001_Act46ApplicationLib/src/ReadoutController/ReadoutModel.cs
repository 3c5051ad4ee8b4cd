/*
 * Turns batches of received M-Bus items into device package models and tracks a dongle's battery
 * charge. Null batches are dropped; others are queued on the WPF application dispatcher at
 * Background priority, then each is loaded into a DevicePackage under a lock and, if valid, handed
 * to the receiving handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Act46FormsModel.BusinessObjects;

using ACT46Lib.Readout;

using BusinessObjects;
using static BusinessObjects.DevicePackage;

using MultiLang;

namespace Act46ApplicationLib.ReadoutController
{
	public class ReadoutModel
	{
		private readonly IReceivedDevicePackagesHandler _receivedDevicePackagesHandler;
		/// <summary>
		/// Null until dongle data arrives or after Reset; NaN when the package had no battery
		/// value.
		/// </summary>
		private double? _batteryCharge;
		public event EventHandler BatteryChargeChanged;
		private readonly object _lockObj = new object();

		public ReadoutModel(IReceivedDevicePackagesHandler receivedDevicePackagesHandler_)
		{
			_receivedDevicePackagesHandler = receivedDevicePackagesHandler_;
		}

	    public void OnDongleData(IEnumerable<MBusItem> mbusItems_)
	    {
		    SaveWtzData(mbusItems_, true);
	    }

	    public void OnMbusData(IEnumerable<MBusItem> mbusItems_)
	    {
		    SaveWtzData(mbusItems_, false);
	    }

		public void Reset()
		{
			_batteryCharge = null;
		}
		
        public double? BatteryCharge
		{
            get { return _batteryCharge; }
			private set
			{
				_batteryCharge = value;

				// The handler is copied first so an unsubscribe between the check and the call
				// can't null it; the event fires on every set, even an unchanged one.
				var cl = BatteryChargeChanged;
				if(cl != null) cl(this, EventArgs.Empty);
			}

		}

        public static void QueueAction(Action action_)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, action_);
        }

        private void SaveWtzData(IEnumerable<MBusItem> mbusItems_, bool isDongleData_)
        {
            // empty data is indicated when null is returned
            if(mbusItems_ != null) {
                QueueAction(() => SaveWtzData(isDongleData_, mbusItems_));
            }
        }

	    private void SaveWtzData(bool isDongleData_, IEnumerable<MBusItem> mbusItems_)
	    {
			var deviceType = isDongleData_ ? EDeviceType.CollectorDevice : EDeviceType.StandardDevice;
			var devicePack = new DevicePackage(deviceType);
			// Standard (non-dongle) batches are dropped unless some valid item is a date, a time,
			// or a UserData72DeviceType with value "26"; dongle batches always continue.
			if(!mbusItems_.Any(item_ => (item_.Type == MBusTypes.Date || item_.Type == MBusTypes.Time || (item_.Type == MBusTypes.UserData72DeviceType && item_.Value == "26")) && item_.IsValid))
			{
				if(!isDongleData_) return;
			}

		    lock(_lockObj)
		    {
			    devicePack.Load(isDongleData_, _receivedDevicePackagesHandler.GetNextPackageId(), mbusItems_);
			    			
			    if(isDongleData_)
			    {
				    // This is set before the validity check, so an invalid dongle package still
				    // updates the charge; int.MinValue from the package becomes NaN.
				    this.BatteryCharge = devicePack.PowerConsumptionMainBattery != int.MinValue ? devicePack.PowerConsumptionMainBattery : double.NaN;
			    }
			    
				if(devicePack.Valid)
				{
					var deviceModel = new DevicePackageModel(devicePack);
					deviceModel.DeviceGroupIndex = Act46ApplicationLib.DeviceCategories.DeviceCategory.GetMediumForGrouping(deviceModel.DeviceSubType);

					_receivedDevicePackagesHandler.OnReceivedDevicePackageModel(deviceModel);
				}

		    }
	    }
	}
}
