using Meldanix.Unity.Workflow;
using System.Collections.Generic;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the PopulateDocumentFolder event.
    /// </summary>
    public sealed class WorkViewPopulateDocumentFolderEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the DocumentFolder to populate.
        /// </summary>
        public DocumentFolder DocumentFolder { get; }

        /// <summary>
        /// Gets the PopulateDocumentFolderObject.
        /// </summary>
        public PopulateDocumentFolderObject Object { get; }

        /// <summary>
        /// Document IDs are collected in the order they are added, and duplicates are kept.
        /// </summary>
        internal List<long> DocumentIDs { get; } = new List<long>();

        internal WorkViewPopulateDocumentFolderEventArgs(
            Application application,
            PopulateDocumentFolderObject wvObject,
            DocumentFolder documentFolder,
            PropertyBag sessionPropertyBag) :
            base(application, sessionPropertyBag)
        {
            Object = wvObject;
            DocumentFolder = documentFolder;
        }

        /// <summary>
        /// Associate a Unity Document to the document folder results list.
        /// </summary>
        /// <param name="document"></param>
        public void AssociateDocument(Document document)
        {
            // Only the document reference is checked; its ID is not validated.
            if (document == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(document));
            }

            // Only the ID is kept, so later changes to the Document object are not seen here.
            DocumentIDs.Add(document.ID);
        }
    }
}
