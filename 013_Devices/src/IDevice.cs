/*
 * Contract for a readable device: identity through Name and Id, StartReading and CancelReadAsync
 * to control a read, and events reporting answers, device data, mob data and completion.
 */
using CommonTools;

namespace Devices
{
    interface IDevice : IErrorEvent
    {
        string Name
        {
            get;
        }
        int Id
        {
            get;
        }

        event DeviceHandlers.OnReadFinishedHandler OnReadFinished;
        event DeviceHandlers.OnReadMobCompletedHandler OnReadMobCompleted;
        event DeviceHandlers.OnReadAnswerCompletedHandler OnReadAnswerCompleted;
        event DeviceHandlers.OnReadDevCompletedHandler OnReadDevCompleted;
                        
        void StartReading();
        void CancelReadAsync();

    }
}
