using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other objects by invoking delegates.
    /// Changes to the <see cref="CanExecute"/> value are announced through the <see cref="CommandManager"/>.
    /// </summary>
    internal sealed class RelayCommand : ICommand
    {
        #region Fields
        /// <summary>
        /// Both delegates are required and never change after construction.
        /// </summary>
        readonly Func<object, bool> _canExecute;
        readonly Action<object> _execute;
        #endregion // Fields

        #region Constructors
        /// <summary>
        /// Creates a new relay class.
        /// </summary>
        /// <param name="canExecute">Function that returns the 'can execute' value.</param>
        /// <param name="execute">Action to execute.</param>
        public RelayCommand(Func<object, bool> canExecute, Action<object> execute)
        {
            // Rejecting null here means CanExecute and Execute never have to check for missing
            // delegates.
            if (canExecute == null)
            {
                throw new ArgumentNullException();
            }

            if (execute == null)
            {
                throw new ArgumentNullException();
            }

            _canExecute = canExecute;
            _execute = execute;
        }
        #endregion // Constructors

        #region ICommand Members

        /// <summary>
        /// Handles <see cref="ICommand.CanExecuteChanged"/>.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Forwarding to RequerySuggested lets WPF decide when to ask the command again.
                // CommandManager holds the handler weakly, so the subscriber must keep its own
                // reference to it.
                CommandManager.RequerySuggested += value; 
            }
            remove
            {
                CommandManager.RequerySuggested -= value; 
            }
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // Called often by WPF during requery, so the delegate should stay cheap.
            return _canExecute(parameter);
        }

        /// <summary>
        /// Runs the relayed action.
        /// </summary>
        /// <param name="parameter">The parameter passed to the action.</param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
        #endregion // ICommand Members
    }
}
