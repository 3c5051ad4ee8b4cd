/*
 * An ICommand that forwards Execute and CanExecute to delegates and ties CanExecuteChanged to
 * WPF's CommandManager requery.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Act46WpfApplication.Utility.WPF
{
    /// <inheritdoc /> 
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            if (null == execute)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Adapts parameterless delegates by ignoring the command parameter; a missing canExecute
        /// stays null.
        /// </summary>
        public RelayCommand(Action execute, Func<bool> canExecute = null)
            : this(o_ => execute.Invoke(), null == canExecute ? null : (Predicate<object>)(o_ => canExecute.Invoke()))
        {
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // Without a predicate the command is always executable.
            return null == _canExecute || _canExecute.Invoke(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // The command raises no change events itself; WPF re-queries CanExecute when
            // CommandManager raises RequerySuggested, such as after input or
            // InvalidateRequerySuggested.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
