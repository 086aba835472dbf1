using System;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a command to browse for a sweep path folder.
    /// </summary>
    internal class BrowseSweepPathCommand : ICommand
    {
        private readonly ImportStatusStep _step;

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="step">The ImportStatusStep to edit.</param>
        public BrowseSweepPathCommand(ImportStatusStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException("step");
            }

            _step = step;
        }

        #region ICommand Members
        /// <summary>
        /// Starts with an empty handler so the event is never null; it is never raised, because the
        /// command is always enabled.
        /// </summary>
        public event EventHandler CanExecuteChanged = (a, c) => { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Shows a folder browsing dialog and sets the chosen folder as the sweep path.
        /// </summary>
        /// <param name="parameter">Not used.</param>
        public void Execute(object parameter)
        {
            using (var dialog = new CommonOpenFileDialog())
            {
                // Picks only a single real file-system folder; virtual shell locations are
                // excluded.
                dialog.IsFolderPicker = true;
                dialog.Multiselect = false;
                dialog.AllowNonFileSystemItems = false;
                dialog.EnsureFileExists = true;
                dialog.EnsurePathExists = true;
                dialog.EnsureReadOnly = true;
                dialog.EnsureValidNames = true;

                // On cancel the existing sweep path is left unchanged.
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    // In folder picker mode, FileName holds the selected folder's full path.
                    _step.DefaultSweepPath = dialog.FileName;
                }
            }
        }
        #endregion
    }
}
