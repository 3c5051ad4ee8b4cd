/*
 * Marks an IUiRequestReceiverRegistration class for DefaultWindowManager to create and register.
 */
using System;

namespace Act46WpfApplication.Managers.WindowManagement
{
    public class UiRequestReceiverRegistrationAttribute : Attribute
    {
    }
}
