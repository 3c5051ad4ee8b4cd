/*
 * Turns a flag set of lit lamps into three opacity values, one per lamp. Setting
 * CurrentTrafficLightState stores the state and then recomputes all three opacities: each lamp
 * whose flag is present gets OnValue and the rest get OffValue. The constructor starts every lamp
 * at OffValue, which matches None.
 */
using System;
using Act46WpfApplication.ViewModels;

namespace Act46WpfApplication.Controls
{
    public class TrafficLightViewModel : ViewModelBase
    {
        #region Constants and Enumerations

        private const double OnValue = 1.0;
        private const double OffValue = 0.3;

        /// <summary>
        /// The values are distinct powers of two so lamps can combine. For example, Red | Yellow is
        /// 3, which lights red and yellow at 1.0 while green stays at 0.3.
        /// </summary>
        [Flags]
        public enum TrafficLightState
        {
            None = 0,
            Red = 1,
            Yellow = 2,
            Green = 4,
        }

        #endregion

        #region Private Variables

        private double _greenOpacity;
        private double _redOpacity;
        private TrafficLightState _currentTrafficLightState;
        private double _yellowOpacity;

        #endregion

        #region Constructors

        public TrafficLightViewModel()
        {
            RedOpacity = OffValue;
            YellowOpacity = OffValue;
            GreenOpacity = OffValue;
        }

        #endregion

        #region Public Properties

        public TrafficLightState CurrentTrafficLightState
        {
            get { return _currentTrafficLightState; }
            set
            {
                // The opacities are reassigned on every set, even when the state is unchanged.
                // None (0) has no bits set, so HasFlag is false for all three lamps.
                SetProperty(ref _currentTrafficLightState, value);
                GreenOpacity = value.HasFlag(TrafficLightState.Green) ? OnValue : OffValue;
                YellowOpacity = value.HasFlag(TrafficLightState.Yellow) ? OnValue : OffValue;
                RedOpacity = value.HasFlag(TrafficLightState.Red) ? OnValue : OffValue;
            }
        }

        public double RedOpacity
        {
            get { return _redOpacity; }
            set { SetProperty(ref _redOpacity, value); }
        }

        public double YellowOpacity
        {
            get { return _yellowOpacity; }
            set { SetProperty(ref _yellowOpacity, value); }
        }

        public double GreenOpacity
        {
            get { return _greenOpacity; }
            set { SetProperty(ref _greenOpacity, value); }
        }

        #endregion
    }
}
