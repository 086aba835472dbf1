namespace Meldanix.Configuration.Repository.Items
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Command that removes the currently selected import mapping from a Brainware integration
    /// step.
    /// </summary>
    internal class RemoveBrainwareIntegrationMappingCommand : ICommand
    {
        private readonly BrainwareIntegrationStatusStep _step;

        /// <summary>
        /// Called when it is no longer meant to execute, or it can execute again
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveBrainwareIntegrationMappingCommand"/> class.
        /// </summary>
        /// <param name="step">The step whose selected mapping is removed.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="step"/> is null.</exception>
        public RemoveBrainwareIntegrationMappingCommand(BrainwareIntegrationStatusStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException(nameof(step));
            }

            _step = step;
        }

        /// <summary>
        /// This can only execute if the step has a selected mapping.
        /// </summary>
        /// <param name="parameter">This is not used.</param>
        /// <returns>True if a mapping is selected.</returns>
        public bool CanExecute(object parameter)
        {
            // The null-conditional check also covers the case where no mapping is selected, which
            // disables the command.
            return _step?.SelectedMapping != null;
        }

        /// <summary>
        /// Removes the selected mapping from the Brainware integration status step.
        /// </summary>
        /// <param name="parameter">This is not used.</param>
        public void Execute(object parameter)
        {
            // Removal goes through the step so that it is marked dirty and its Mappings binding
            // refreshes.
            _step?.RemoveSelectedMapping();
        }
    }
}
