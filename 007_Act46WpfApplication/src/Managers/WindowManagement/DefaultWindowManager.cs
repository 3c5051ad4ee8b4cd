/*
 * Links view models to WPF windows and routes typed UI requests from view models to registered
 * handlers. On construction it reflects over every loaded assembly: window types carrying
 * AssignViewModelAttribute are recorded by view-model type, and registration classes carrying the
 * receiver attribute are created and asked to add handlers. CreateWindow builds the window for a
 * view model's runtime type, and RegisterWindowInternal sets its owner, tracks the pair until
 * close, hooks display-change centering and gives ViewModelBase instances a UiRequest that calls
 * back into HandleUiRequest. SetAsDefault publishes the instance through WindowManager.Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Act46ApplicationLib.UiRequest;
using Act46WpfApplication.ViewModels;
using Microsoft.Win32;

namespace Act46WpfApplication.Managers.WindowManagement
{
    public class DefaultWindowManager : WindowManager, IWindowManager, IUiRequestReceiverManager
    {
        /// <summary>
        /// Window type and modal flag recorded for one view-model type.
        /// </summary>
        private class WindowData
        {
            public Type Type { get; set; }
            public bool ShowWindowModal { get; set; }
        }

        /// <summary>
        /// Given to each ViewModelBase so its requests reach HandleUiRequest with its own window as
        /// the receiver.
        /// </summary>
        private class UiRequest : IUiRequest
        {
            private readonly Window _window;
            private readonly DefaultWindowManager _windowManager;

            public UiRequest(Window window_, DefaultWindowManager windowManager_)
            {
                _window = window_;
                _windowManager = windowManager_;
            }

            public void Request<T>(T requestData_)
            {
                _windowManager.HandleUiRequest(_window, requestData_);
            }
        }

        /// <summary>
        /// Keyed by view-model type; Add throws ArgumentException if two window classes declare the
        /// same view-model type.
        /// </summary>
        private readonly Dictionary<Type, WindowData> _viewModelTypeToWindowType = new Dictionary<Type, WindowData>();
        /// <summary>
        /// Open windows by view-model instance, used for owner lookup; each entry is removed when
        /// its window closes.
        /// </summary>
        private readonly Dictionary<Object, Window> _viewModelInstanceToWindowInstance = new Dictionary<Object, Window>();
        /// <summary>
        /// At most one handler per request type; the stored wrapper casts the object back to the
        /// handler's type.
        /// </summary>
        private readonly Dictionary<Type, Action<Window, Object>> _registeredUiRequestReceivers = new Dictionary<Type, Action<Window, Object>>();

        public DefaultWindowManager()
        {
            // Only assemblies already loaded at construction are scanned; assemblies loaded later
            // are never seen.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    IEnumerable<Type> assemblyTypes;
                    try
                    {
                        assemblyTypes = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        // When some types fail to load, the ones that did load are still scanned.
                        assemblyTypes = e.Types.Where(t_ => t_ != null);
                    }

                    foreach (var type in assemblyTypes)
                    {
                        CheckForAssignViewModelAttribute(type);
                        CheckForUiRequestReceiverAttribute(type);
                    }
                }
                catch (ReflectionTypeLoadException)
                {
                }
            }
        }

        private void CheckForAssignViewModelAttribute(Type type_)
        {
            // Inherited attributes are ignored, so only the class that declares the attribute is
            // mapped.
            AssignViewModelAttribute attr =
                type_.GetCustomAttributes(typeof(AssignViewModelAttribute), false).Cast<AssignViewModelAttribute>().FirstOrDefault();
            if (attr != null)
            {
                if (!typeof(Window).IsAssignableFrom(type_))
                {
                    // The attribute on a non-window class aborts the whole constructor.
                    throw new InvalidCastException(string.Format("Type should be a window, is instead '{0}'", type_.FullName));
                }
                _viewModelTypeToWindowType.Add(attr.ViewModel, new WindowData { Type = type_, ShowWindowModal = attr.ShowWindowModal });
            }
        }

        private void CheckForUiRequestReceiverAttribute(Type type_)
        {
            if (type_.IsClass && typeof(IUiRequestReceiverRegistration).IsAssignableFrom(type_))
            {
                UiRequestReceiverRegistrationAttribute attr =
                    type_.GetCustomAttributes(typeof(UiRequestReceiverRegistrationAttribute), false).Cast<UiRequestReceiverRegistrationAttribute>().
                        FirstOrDefault();
                if (attr != null)
                {
                    // The registration class needs a public parameterless constructor for
                    // Activator.CreateInstance.
                    var receiverRegistration = (IUiRequestReceiverRegistration)Activator.CreateInstance(type_);
                    receiverRegistration.Register(this);
                }
            }
        }

        public void CreateWindow(object viewModel_, object parentViewModel_)
        {
            // Lookup uses the exact runtime type, so an unmapped type, including a subclass of a
            // mapped view model, throws KeyNotFoundException.
            WindowData windowData = _viewModelTypeToWindowType[viewModel_.GetType()];
            var newWindow = Activator.CreateInstance(windowData.Type) as Window;
            newWindow.DataContext = viewModel_;

            // Registration precedes showing, so owner, bindings and UiRequest are set before Show;
            // ShowDialog blocks until the window closes.
            RegisterWindowInternal(newWindow, viewModel_, parentViewModel_);

            if (windowData.ShowWindowModal)
            {
                newWindow.ShowDialog();
            }
            else
            {
                newWindow.Show();
            }
        }

        public void RegisterWindow(Window window_, Object parentViewModel_ = null)
        {
            object viewModel = window_.DataContext;
            if (null == viewModel)
            {
                throw new InvalidOperationException("Window must have a valid DataContext");
            }
            RegisterWindowInternal(window_, viewModel, parentViewModel_);
        }

        public void SetOwner(Window window_, Object parentViewModel_)
        {
            // A null view model makes RegisterWindowInternal return after setting the owner, so
            // the window is neither tracked nor given a UiRequest.
            RegisterWindowInternal(window_, null, parentViewModel_);
        }

        public void SetAsDefault()
        {
            // Succeeds only once per process; any later call throws.
            SetDefaultWindowManager(this);
        }

        void IUiRequestReceiverManager.Register<T>(Action<Window, T> requestHandler_)
        {
            // Add throws if a handler for the same request type is already registered.
            _registeredUiRequestReceivers.Add(typeof(T), (window_, request_) => requestHandler_.Invoke(window_, (T)request_));
        }

        private void RegisterWindowInternal(Window window_, Object viewModel_, object parentViewModel_)
        {
            if (null != parentViewModel_)
            {
                Window parentWindow;
                // The owner is set only when the parent view model belongs to a window registered
                // here and still open; otherwise it is left as is.
                if (_viewModelInstanceToWindowInstance.TryGetValue(parentViewModel_, out parentWindow))
                {
                    window_.Owner = parentWindow;
                }
            }

            if (null == viewModel_)
            {
                return;
            }

            // Binding the max height and width to the default value in the provided WindowManager instance 
            // allows for a quick disposing of windows that don't bleed into other screens (to the extent 
            // that Windows handles this without going haywire)
            if (!(window_ is MainWindow))
            {
                window_.SetBinding(FrameworkElement.MaxWidthProperty, new System.Windows.Data.Binding { Source = GuiManager.Instance, Path = new PropertyPath("MaxWindowSizeX") });
                window_.SetBinding(FrameworkElement.MaxHeightProperty, new System.Windows.Data.Binding { Source = GuiManager.Instance, Path = new PropertyPath("MaxWindowSizeY") });
            }

            // Register window center for each resolution change
            EventHandler systemEventsOnDisplaySettingsChanged = (sender_, args_) =>
                {
                    // Only a window in normal state is recentred in the work area: for a 1920x1040
                    // area at (0,0) and an 800x600 window, Left = (1920-800)/2 = 560 and Top =
                    // (1040-600)/2 = 220.
                    if (window_.WindowState == WindowState.Normal)
                    {
                        Rect area = SystemParameters.WorkArea;
                        window_.Left = (area.Width - window_.Width) / 2 + area.Left;
                        window_.Top = (area.Height - window_.Height) / 2 + area.Top;
                    }
                };
            SystemEvents.DisplaySettingsChanged += systemEventsOnDisplaySettingsChanged;

            // Add throws if this view-model instance is already linked to an open window.
            _viewModelInstanceToWindowInstance.Add(viewModel_, window_);
            window_.Closed +=
                (sender_, args_) =>
                {
                    _viewModelInstanceToWindowInstance.Remove(viewModel_);
                    // SystemEvents is static, so without this unsubscribe its event would keep the
                    // closed window and handler referenced.
                    SystemEvents.DisplaySettingsChanged -= systemEventsOnDisplaySettingsChanged;
                };

            var vm = viewModel_ as ViewModelBase;
            if (vm != null)
            {
                vm.UiRequest = new UiRequest(window_, this);
                RoutedEventHandler windowOnLoaded = (sender_, args_) =>
                {
                    // Queued at ContextIdle, so OnLoaded runs only after higher-priority
                    // dispatcher work such as layout and rendering.
                    window_.Dispatcher.BeginInvoke(new Action(() => vm.OnLoaded()), System.Windows.Threading.DispatcherPriority.ContextIdle); ;
                };
                window_.Loaded += windowOnLoaded;
                // A window registered after loading has already raised Loaded, so OnLoaded is
                // called at once instead.
                if (window_.IsLoaded)
                {
                    vm.OnLoaded();
                }

                window_.Closed += (sender_, args_) => window_.Loaded -= windowOnLoaded;
            }
        }

        private void HandleUiRequest<T>(Window receiverWindow_, T requestData_)
        {
            Action<Window, object> receiverMethod;
            // Requests with no handler are dropped; the key is the static type T, so a request
            // passed as a base type will not match a handler registered for its runtime type.
            if (_registeredUiRequestReceivers.TryGetValue(typeof(T), out receiverMethod))
            {
                receiverMethod(receiverWindow_, requestData_);
            }
        }
    }
}
