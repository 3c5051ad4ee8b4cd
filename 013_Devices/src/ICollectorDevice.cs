/*
 * Collector-device contract: an IDevice that also exposes OnReadMobCompleted under this interface.
 */
namespace Devices
{
    interface ICollectorDevice : IDevice
    {
         event DeviceHandlers.OnReadMobCompletedHandler OnReadMobCompleted;
    }
}
