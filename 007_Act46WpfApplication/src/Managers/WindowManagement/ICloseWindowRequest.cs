/*
 * Declares one argument-free callback for a requested window close.
 */
namespace Act46WpfApplication.Managers.WindowManagement
{
    public interface ICloseWindowRequest
    {
        void OnCloseWindowRequested();
    }
}
