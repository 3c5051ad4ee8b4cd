/*
 * Callbacks for the readout lifecycle, its failures, batches of M-Bus items split into meter and
 * dongle data, and wireless mode changes.
 */
using System;
using System.Collections.Generic;

namespace ACT46Lib.Readout
{
	public interface IReadoutHandler
	{
		void OnConnected();
		void OnReadoutStarted();
		void OnReadoutEnded(ReadoutStoppingReason reason_);
		void OnReadoutStartingFailed();
		void OnReadoutError(Exception details_);
		void OnMbusData(IEnumerable<MBusItem> mbusItems_);
		void OnDongleData(IEnumerable<MBusItem> mbusItems_);
		void OnWirelessMBusModeChanged(Connection.WirelessMBusModes newMode_);
	}
}
