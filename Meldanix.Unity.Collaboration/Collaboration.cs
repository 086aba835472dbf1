using Meldanix.Unity.Collaboration;

namespace Meldanix.Unity.Collaboration
{
    /// <summary>
    /// Class for managing discussion threads and posts on documents.
    /// </summary>
    public sealed class Collaboration : UnityObject
    {
        #region Constructors

        /// <summary>
        /// Internal constructor, so this is reached only through the Application.
        /// </summary>
        internal Collaboration(Application app)
            : base(app)
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Copies the feedback located on a source document to another target document, if the target document does not
        /// already have any feedback located on it.
        /// </summary>
        /// <param name="sourceDocument">
        /// The document containing the feedback to be copied. This value should not be <see langword="null"/>.
        /// </param>
        /// <param name="targetDocument">
        /// The document to receive the feedback on external consumers. This value should not be <see langword="null"/>. 
        /// </param>
        /// <exception cref="RetrievalException">
        /// Thrown if either source or target document ID does not represent a valid <see cref="Document"/> object. 
        /// </exception>
        /// <exception cref="System.ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
        public void CopyDiscussionThreads(Document sourceDocument, Document targetDocument)
        {
            #region Input Validation

            // Both documents are checked before any request is sent, so a null never reaches the
            // server.
            if (sourceDocument == null)
            {
                throw ArgumentExceptions.ObjectNull("sourceDocument");
            }

            if (targetDocument == null)
            {
                throw ArgumentExceptions.ObjectNull("targetDocument");
            }

            #endregion

            // Only the IDs are sent. Whether the target already has feedback is decided by the
            // server.
            Application.CoreContext.CollaborationServiceAccess.CopyDiscussionThreads(sourceDocument.ID, targetDocument.ID);
        }

        /// <summary>
        /// Creates a new <see cref="DiscussionThreadQuery"/> instance that must be used to specify document query search
        /// criteria for a <see cref="Document"/>.
        /// </summary>
        /// <returns>A new <see cref="DiscussionThreadQuery"/> instance.</returns>
        public DiscussionThreadQuery CreateDiscussionThreadQuery()
        {
            // Each call returns a new, empty query. Document must be set before Execute.
            return new DiscussionThreadQuery(Application);
        }

        #endregion
    }
}
