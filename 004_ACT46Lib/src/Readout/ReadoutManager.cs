using System;
using System.Collections.Generic;
using System.Threading;
using ACT46Lib.Connection;

namespace ACT46Lib.Readout
{
	/// <summary>
	/// Chooses, for each readout, the first controller whose CanConnectTo accepts the data
	/// collector id, trying Qlog5 before WTZ. All controllers share one internal handler, which
	/// passes each callback to the handler given in the latest StartReadout call, through
	/// InvokeDelegate when that is set.
	/// </summary>
	class ReadoutManager : IReadoutManager
	{
		private readonly ReadoutController[] _availableReadoutControllers;
		private ReadoutController _currentReadoutController;

		public ReadoutManager()
		{
			var internalReadoutHandler = new InternalReadoutHandler(this);
			_availableReadoutControllers = new ReadoutController[]
			{
				new Qlog5ReadoutController(internalReadoutHandler),
				new WTZReadoutController(internalReadoutHandler)
			};
		}

		public void StartReadout(ConnectionParameters connectionParameters_, IReadoutHandler readoutHandler_, CancellationToken cancellationToken_)
		{
			if (connectionParameters_ == null)
			{
				throw new ArgumentNullException("connectionParameters_");
			}
			if (readoutHandler_ == null)
			{
				throw new ArgumentNullException("readoutHandler_");
			}

			// Cleared first, so that after a failed selection StopReadout does nothing instead of
			// stopping an earlier controller.
			_currentReadoutController = null;
			foreach (var readoutController in _availableReadoutControllers)
			{
				if (readoutController.CanConnectTo(connectionParameters_.DataCollectorId))
				{
					_currentReadoutController = readoutController;
					break;
				}
			}

			if (_currentReadoutController == null)
			{
				throw new InvalidOperationException("No suitable ReadoutController for the given ConnectionParameters found.");
			}

			// Stored before the controller starts, so callbacks raised during start reach this
			// handler.
			_readoutHandler = readoutHandler_;
			_currentReadoutController.StartReadout(connectionParameters_, cancellationToken_);
		}

		public void StopReadout()
		{
			var currentReadoutController = _currentReadoutController;
			if (currentReadoutController != null)
			{
				currentReadoutController.StopReadout();
			}
		}

		internal IEnumerable<ISupportedReadoutDevice> SupportedReadoutDevices
		{
			// The controllers themselves serve as the supported-device descriptions.
			get { return _availableReadoutControllers; }
		}

		/// <summary>
		/// Do not catch exceptions caused by this action.
		/// </summary>
		public Invoker InvokeDelegate { get; set; }

		/// <summary>
		/// With no delegate set, the callback runs on whichever thread the controller raised it
		/// from.
		/// </summary>
		private void Invoke(Action action_)
		{
			var invokeDelegate = InvokeDelegate;
			if (invokeDelegate != null)
			{
				invokeDelegate(action_);
			}
			else
			{
				action_();
			}
		}

		/// <summary>
		/// Each callback is wrapped in a lambda that reads _readoutHandler only when it runs, so a
		/// deferred invocation uses the handler current at that moment.
		/// </summary>
		private class InternalReadoutHandler : IReadoutHandler
		{
			private readonly ReadoutManager _readoutManager;

			public InternalReadoutHandler(ReadoutManager readoutManager_)
			{
				_readoutManager = readoutManager_;
			}

			public void OnConnected()
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnConnected());
			}

			public void OnReadoutStarted()
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnReadoutStarted());
			}

			public void OnReadoutEnded(ReadoutStoppingReason reason_)
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnReadoutEnded(reason_));
			}

			public void OnReadoutStartingFailed()
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnReadoutStartingFailed());
			}

            public void OnReadoutError(Exception details_)
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnReadoutError(details_));
			}

			public void OnMbusData(IEnumerable<MBusItem> mbusItems_)
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnMbusData(mbusItems_));
			}

			public void OnDongleData(IEnumerable<MBusItem> mbusItems_)
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnDongleData(mbusItems_));
			}

			public void OnWirelessMBusModeChanged(WirelessMBusModes newMode_)
			{
				_readoutManager.Invoke(() => _readoutManager._readoutHandler.OnWirelessMBusModeChanged(newMode_));
			}
		}

		private IReadoutHandler _readoutHandler;
	}
}
