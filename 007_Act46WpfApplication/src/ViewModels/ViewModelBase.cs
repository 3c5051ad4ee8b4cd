using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Act46ApplicationLib.UiRequest;

namespace Act46WpfApplication.ViewModels
{
    /// <summary>
    /// Base of all view models: property change notification and the UiRequest of the window that
    /// shows the view model (set by the window manager).
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// The first request handed out, that of the main window. View models that were given a
        /// request before it existed (the main view model passes its own on in its constructor) use it.
        /// </summary>
        private static IUiRequest _mainUiRequest;

        private IUiRequest _uiRequest;

        public event PropertyChangedEventHandler PropertyChanged;

        public IUiRequest UiRequest
        {
            get { return _uiRequest ?? _mainUiRequest; }
            set
            {
                _uiRequest = value;
                if (_mainUiRequest == null)
                {
                    _mainUiRequest = value;
                }
            }
        }

        /// <summary>
        /// Called by the window manager once the view model's window is loaded.
        /// </summary>
        public virtual void OnLoaded()
        {
        }

        protected virtual void OnPropertyChanged(string propertyName_)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName_));
            }
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged; returns false if the value was unchanged.
        /// </summary>
        protected bool SetProperty<T>(ref T field_, T value_, [CallerMemberName] string propertyName_ = null)
        {
            if (EqualityComparer<T>.Default.Equals(field_, value_))
            {
                return false;
            }
            field_ = value_;
            OnPropertyChanged(propertyName_);
            return true;
        }
    }
}
