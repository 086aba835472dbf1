using System;
using System.Collections.Generic;
using System.Linq;


namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates a URL to show a Document Management document list in a Unity Client.
    /// </summary>
    public class ShowDocumentListGenerator
        : UpopGenerator, IUpopFileGenerator, IUpopLinkGenerator
    {
        /// <summary>
        /// Readonly and created in the constructor, so the list is never null; callers add IDs to
        /// it through DocumentIDs.
        /// </summary>
        private readonly IList<long> _documentIDs;

        /// <summary>
        /// Specifies the IDs of the document list to show.
        /// </summary>
        public IList<long> DocumentIDs { get { return _documentIDs; } }

        internal ShowDocumentListGenerator()
        {
            // Starts empty; validation rejects it until at least one ID has been added.
            _documentIDs = new List<long>();
        }

        /// <summary>
        /// Allows derived classes to provide actions with specialized behavior.
        /// </summary>
        /// <returns>A new show document list action.</returns>
        protected virtual Meldanix.Canvas.Automation.ShowDocumentListAction GenerateAction()
        {
            return new Meldanix.Canvas.Automation.ShowDocumentListAction();
        }

        /// <summary>
        /// Used to generate a document UPOP file.
        /// </summary>
        /// <returns>A document list UPOP file.</returns>
        /// <exception cref="System.InvalidOperationException">The DocumentIDs is not 
        /// set.</exception>
        public PageData CreateUpopFile()
        {
            Validate();
            var action = GenerateAction();
            // The cast succeeds because the field is always the List<long> made in the
            // constructor; the action receives the same list, not a copy.
            action.DocIds = (List<long>)DocumentIDs;
            return CreateUpopFile(action);
        }

        /// <summary>
        /// Used to generate a show document URL.
        /// </summary>
        /// <returns>A show document list URL string.</returns>
        /// <exception cref="System.InvalidOperationException">The DocumentIDs is 
        /// not set.</exception>
        public string CreateUpopLink()
        {
            Validate();
            var action = GenerateAction();
            action.DocIds = (List<long>)DocumentIDs;
            return CreateUpopLink(action);
        }

        private void Validate()
        {
            if (DocumentIDs == null)
            {
                throw new InvalidOperationException("DocumentIDs cannot be null");
            }
            // An empty list throws, so the action always names at least one document.
            if (DocumentIDs.Count == 0)
            {
                throw new InvalidOperationException("DocumentIDs cannot be empty");
            }
            // A single non-positive entry rejects the whole list, e.g. {12, 0, 7} throws;
            // duplicates are allowed.
            if (DocumentIDs.Any(id => id <= 0))
            {
                throw new InvalidOperationException(
                    "Document IDs must be greater than zero");
            }
        }
    }
}
