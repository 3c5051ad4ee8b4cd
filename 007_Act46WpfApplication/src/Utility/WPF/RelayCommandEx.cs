/*
 * Implements ICommand in two modes that the constructor chooses between. In delegate mode, Execute
 * calls the stored action. In wrapping mode, Execute forwards to the inner command, and this
 * command re-raises CanExecuteChanged whenever the inner one does. In both modes, changing
 * IsEnabled raises CanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace Act46WpfApplication.Utility.WPF
{
    /// <summary>
    /// A command that is enabled or disabled through IsEnabled (disabled until set), or that wraps
    /// another command: then it can execute only when both allow it, and Execute runs the wrapped one.
    /// </summary>
    public class RelayCommandEx : ICommand
    {
        private readonly Action<object> _execute;
        private readonly ICommand _command;
        private bool _isEnabled;

        public RelayCommandEx(Action<object> execute_)
        {
            if (null == execute_)
            {
                throw new ArgumentNullException("execute_");
            }
            _execute = execute_;
        }

        /// <summary>
        /// Adapts a parameterless action to the parameter-taking form and ignores the parameter.
        /// </summary>
        public RelayCommandEx(Action execute_)
            : this(o_ => execute_.Invoke())
        {
        }

        public RelayCommandEx(Action execute_, bool isEnabled_)
            : this(execute_)
        {
            _isEnabled = isEnabled_;
        }

        public RelayCommandEx(ICommand command_)
        {
            if (null == command_)
            {
                throw new ArgumentNullException("command_");
            }
            _command = command_;
            // Re-raising the inner command's event makes bound controls query CanExecute again
            // whenever the inner command's state changes.
            _command.CanExecuteChanged += (sender_, args_) => RaiseCanExecuteChanged();
        }

        public event EventHandler CanExecuteChanged;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // The event is raised only on a real change, so setting the same value again
                // triggers no requery.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaiseCanExecuteChanged();
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            return _isEnabled && (null == _command || _command.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            // Exactly one of _command and _execute is set, depending on which constructor ran.
            if (null != _command)
            {
                _command.Execute(parameter);
            }
            else
            {
                _execute(parameter);
            }
        }

        private void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
