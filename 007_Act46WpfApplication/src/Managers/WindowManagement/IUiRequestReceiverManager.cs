/*
 * Registers a handler per request type T, receiving window and request.
 */
using System;
using System.Windows;

namespace Act46WpfApplication.Managers.WindowManagement
{
    public interface IUiRequestReceiverManager
    {
        void Register<T>(Action<Window, T> requestHandler_);
    }
}
