/*
 * Two commands that forward actions to a BrainwareIntegrationStatusStep: one adds the part
 * currently chosen on the step, and the other removes a given part. Each holds the step it was
 * built for, rejects a null step at construction and always reports that it can execute.
 */
namespace Meldanix.Configuration.Repository.Items
{
    using System;
    using System.Windows.Input;
    using Meldanix.Common;

    /// <summary>
    /// Adds a new Filename Part
    /// </summary>
    internal class AddFileNamePartCommand : ICommand
    {
        private readonly BrainwareIntegrationStatusStep _step;

        /// <summary>
        /// Starts with an empty handler so the event is never null.
        /// </summary>
        public event EventHandler CanExecuteChanged = (sender, e) => { }; // Avoid Warning: This is missing a CanExecuteChanged event.

        public AddFileNamePartCommand(BrainwareIntegrationStatusStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException("step");
            }

            _step = step;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _step.AddCurrentFileNamePart();
            // Clearing the static text afterwards also marks the step dirty, since that setter
            // goes through TriggerPropertyAndDirty.
            _step.FileNamePartStaticValue = string.Empty;
        }
    }

    /// <summary>
    /// Removes the Filename Part
    /// </summary>
    internal class RemoveFileNamePartCommand : ICommand
    {
        private readonly BrainwareIntegrationStatusStep _step;

        public event EventHandler CanExecuteChanged = (sender, e) => { }; // Avoid Warning: This is missing a CanExecuteChanged event.

        public RemoveFileNamePartCommand(BrainwareIntegrationStatusStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException("step");
            }

            _step = step;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Any other parameter, including null, is ignored.
            if (parameter is FileNamePartConfiguration)
            {
                _step.RemoveCurrentFileNamePart((FileNamePartConfiguration)parameter);
            }
        }
    }
}
