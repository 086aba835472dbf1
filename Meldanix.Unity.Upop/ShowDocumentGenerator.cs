using System;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a URL to show a Document Management document in a Unity Client.
    /// </summary>
    public class ShowDocumentGenerator : UpopGenerator, IUpopFileGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Specifies the ID of the document to show.
        /// </summary>
        public long DocumentID { get; internal set; }

        /// <summary>
        /// Internal so only this assembly creates instances and sets DocumentID.
        /// </summary>
        internal ShowDocumentGenerator()
        {
        }

        /// <summary>
        /// Allows derived classes to provide actions with specialized behavior.
        /// </summary>
        /// <returns>A new show document action.</returns>
        protected virtual Meldanix.Canvas.Automation.ShowDocumentAction GenerateAction()
        {
            // Overridable to supply a specialised action; DocId is always assigned after this
            // call.
            return new Meldanix.Canvas.Automation.ShowDocumentAction();
        }

        /// <summary>
        /// Used to generate a document UPOP file.
        /// </summary>
        /// <returns>A document UPOP file.</returns>
        /// <exception cref="System.InvalidOperationException">The DocumentID is not set.</exception>
        public PageData CreateUpopFile()
        {
            Validate();
            // The file and the link both build a fresh action, so an override can rely on getting
            // a new instance on each call.
            var action = GenerateAction();
            action.DocId = DocumentID;
            return CreateUpopFile(action);
        }

        /// <summary>
        /// Used to generate a show document URL.
        /// </summary>
        /// <returns>A show document URL string.</returns>
        /// <exception cref="System.InvalidOperationException">The DocumentID is not set.</exception>
        public string CreateUpopLink()
        {
            Validate();
            var action = GenerateAction();
            action.DocId = DocumentID;
            return CreateUpopLink(action);
        }

        private void Validate()
        {
            // Zero is the unset default, so a generator never given an ID is rejected.
            if (DocumentID <= 0)
            {
                throw new InvalidOperationException("DocumentID must be greater than zero.");
            }
        }
    }
}
