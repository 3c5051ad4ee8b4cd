/*
 * Plain holder of a type string and an identifier, without change notification.
 */
namespace Act46WpfApplication.ViewModels
{
    public class PrimaryDeviceViewModel : ViewModelBase
    {
        public string Typ { get; set; }
        public string Id { get; set; }
    }
}
