/*
 * Extension helpers for walking the visual tree upward and for acting on an element's DataContext
 * only when it has the expected type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Act46WpfApplication.Utility
{
    public static class UiExtensions
    {
        /// <summary>
        /// Lazily yields each visual ancestor, nearest first, up to the root; the starting element
        /// itself is never yielded.
        /// </summary>
        public static IEnumerable<DependencyObject> GetParentEnumerator(this DependencyObject obj_)
        {
            DependencyObject cld;
            do
            {
                cld = VisualTreeHelper.GetParent(obj_);
                if (null != cld)
                {
                    yield return cld;
                }
                obj_ = cld;
            } while (null != cld);
        }

        public static void CallOnDataContext<TDataContextType>(this FrameworkElement element_, System.Action<TDataContextType> execute_) where TDataContextType : class
        {
            // A DataContext that is null or of another type turns the call into a no-op.
            var vm = element_.DataContext as TDataContextType;
            if (null != vm)
            {
                execute_.Invoke(vm);
            }
        }

        public static void InvokeCommandOnDataContext<TDataContextType>(this FrameworkElement element_, System.Func<TDataContextType, ICommand> commandGetter_) where TDataContextType : class
        {
            element_.CallOnDataContext<TDataContextType>(obj_ =>
                {
                    var command = commandGetter_.Invoke(obj_);
                    // The command runs with a null parameter, and only when it exists and
                    // CanExecute(null) allows it.
                    if (null != command && command.CanExecute(null))
                    {
                        command.Execute(null);
                    }
                });
        }
    }
}
