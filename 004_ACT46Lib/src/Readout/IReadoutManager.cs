/*
 * Defines a readout contract: start with connection parameters, a handler and a cancellation
 * token, stop it, and replace the delegate that runs actions.
 */
using ACT46Lib.Connection;
using System.Threading;

namespace ACT46Lib.Readout {
  public delegate void Invoker( System.Action actionToInvoke_ );


  public interface IReadoutManager {
    Invoker InvokeDelegate {
      get;
      set;
    }
    void StartReadout( ConnectionParameters connectionParameters_, IReadoutHandler readoutHandler_, CancellationToken cancellationToken_ );
    void StopReadout();
  }
}
