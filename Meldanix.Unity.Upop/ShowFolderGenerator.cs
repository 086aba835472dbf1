using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a URL to show a Document Management folder in a Unity Client.
    /// </summary>
    public class ShowFolderGenerator : UpopGenerator, IUpopFileGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Specifies the ID of the folder to show.
        /// </summary>
        public long FolderID { get; internal set; }

        /// <summary>
        /// Internal so only this assembly creates instances and sets FolderID.
        /// </summary>
        internal ShowFolderGenerator()
        {
        }

        /// <summary>
        /// Allows derived classes to provide actions with specialized behavior.
        /// </summary>
        /// <returns>A new show folder action.</returns>
        protected virtual Meldanix.Canvas.Automation.ShowFolderAction GenerateAction()
        {
            // Overridable to supply a specialised action; FolderID is always assigned after this
            // call.
            return new Meldanix.Canvas.Automation.ShowFolderAction();
        }

        /// <summary>
        /// Used to generate a folder UPOP file.
        /// </summary>
        /// <returns>A folder UPOP file.</returns>
        /// <exception cref="System.InvalidOperationException">The FolderID was not 
        /// set.</exception>
        public PageData CreateUpopFile()
        {
            Validate();
            // A fresh action is built for each call, so the file and the link never share state.
            var action = GenerateAction();
            action.FolderID = FolderID;
            return CreateUpopFile(action);
        }

        /// <summary>
        /// Used to generate a show folder URL.
        /// </summary>
        /// <returns>A show folder URL string.</returns>
        /// <exception cref="System.InvalidOperationException">The FolderID was not 
        /// set.</exception>
        public string CreateUpopLink()
        {
            Validate();
            var action = GenerateAction();
            action.FolderID = FolderID;
            return CreateUpopLink(action);
        }

        private void Validate()
        {
            // Zero is the unset default, so a generator never given a folder is rejected.
            if (FolderID <= 0)
            {
                throw new InvalidOperationException("FolderID must be greater than zero.");
            }
        }
    }
}
