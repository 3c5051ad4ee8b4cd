/*
 * Checks whether a data collector id can be connected to, returns its configuration, and adjusts
 * supplied connection parameters.
 */
using ACT46Lib.Connection;

namespace ACT46Lib.Readout {
  public interface ISupportedReadoutDevice {
    bool CanConnectTo( DataCollectorId dataCollectorId_ );
    DataCollectorConfiguration GetConfiguration( DataCollectorId dataCollectorId_ );
    void AdjustConnectionParameters( ConnectionParameters parameters_ );
  }
}
