namespace Meldanix.Configuration.Repository.Items
{
    using System;
    using System.Windows.Input;

    using Microsoft.WindowsAPICodePack.Dialogs;

    /// <summary>
    /// Command that lets the user pick an output folder for a Brainware integration step and writes
    /// the choice into the step's file path.
    /// </summary>
    internal class BrowseFilePathCommand : ICommand
    {
        private readonly BrainwareIntegrationStatusStep _step;

        /// <summary>
        /// Occurs when the ability of the command to execute changes.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate
        {
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseFilePathCommand"/> class.
        /// </summary>
        /// <param name="step">The step whose file path is browsed for.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="step"/> is null.</exception>
        public BrowseFilePathCommand(BrainwareIntegrationStatusStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException(nameof(step));
            }

            _step = step;
        }

        /// <summary>
        /// This can only execute if there is a step defined
        /// </summary>
        /// <param name="parameter">
        /// This is not used.
        /// </param>
        /// <returns>
        /// True if we have a step.
        /// </returns>
        public bool CanExecute(object parameter)
        {
            return _step != null;
        }

        /// <summary>
        /// Shows the browse folder dialog then sets the path to the folder and saves it.
        /// </summary>
        /// <param name="parameter">
        /// This argument is not used.
        /// </param>
        public void Execute(object parameter)
        {
            using (var folderBrowserDialog = new CommonOpenFileDialog())
            {
                // A folder picker, so FileName holds the chosen folder path rather than a file
                // name.
                folderBrowserDialog.IsFolderPicker = true;
                folderBrowserDialog.Multiselect = false;
                folderBrowserDialog.AllowNonFileSystemItems = false;
                folderBrowserDialog.EnsureFileExists = true;
                folderBrowserDialog.EnsurePathExists = true;
                folderBrowserDialog.EnsureReadOnly = true;
                folderBrowserDialog.EnsureValidNames = true;

                // Cancel or close leaves the step's path unchanged.
                if (folderBrowserDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    // Assigning through the step property marks the step dirty and raises change
                    // notification, so the new path is tracked for saving.
                    _step.FilePath = folderBrowserDialog.FileName;
                }
            }
        }
    }
}
