/*
 * Shows a traffic light as a user control whose TrafficLightState dependency property drives its
 * own TrafficLightViewModel. The constructor installs that view model as DataContext. Each change
 * to the property, whether from code or a binding, passes through the static callback, which
 * copies the new state into the view model so the lamp opacities follow.
 */
using System.Windows;
using System.Windows.Controls;
using Act46WpfApplication.ViewModels;
using Act46WpfApplication.Controls;

namespace Act46WpfApplication.Controls
{
    public partial class TrafficLight : UserControl
    {
        #region Dependency Properties

        // ReSharper disable once InconsistentNaming
        public static readonly DependencyProperty TrafficLightStateProperty = DependencyProperty.Register("TrafficLightState", typeof (TrafficLightViewModel.TrafficLightState), typeof (TrafficLight), new PropertyMetadata(TrafficLightViewModel.TrafficLightState.None, LightStateChangedCallback));

        #endregion

        #region Constructors

        public TrafficLight()
        {
            // Assigned before InitializeComponent so the view model already exists when the XAML
            // content is built.
            DataContext = new TrafficLightViewModel();
            InitializeComponent();
        }

        #endregion

        #region Public Implementations

        public TrafficLightViewModel.TrafficLightState TrafficLightState
        {
            get { return (TrafficLightViewModel.TrafficLightState) GetValue(TrafficLightStateProperty); }
            set { SetValue(TrafficLightStateProperty, value); }
        }

        #endregion

        #region Private Implementations

        private static void LightStateChangedCallback(DependencyObject dependencyObject_, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs_)
        {
            var trafficLight = dependencyObject_ as TrafficLight;
            if (trafficLight != null)
            {
                // The cast requires DataContext to still be the view model installed in the
                // constructor. The default None never fires this callback, but the view model
                // already starts with every lamp off.
                var context = ((TrafficLightViewModel) trafficLight.DataContext);
                context.CurrentTrafficLightState = (TrafficLightViewModel.TrafficLightState)dependencyPropertyChangedEventArgs_.NewValue;
            }
        }

        #endregion
    }
}
