/*
 * Implementers hand their request handlers to the given receiver manager.
 */
namespace Act46WpfApplication.Managers.WindowManagement
{
    public interface IUiRequestReceiverRegistration
    {
        void Register(IUiRequestReceiverManager manager_);
    }
}
