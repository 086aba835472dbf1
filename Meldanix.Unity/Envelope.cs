using System.Collections.Generic;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents an Envelope - a named collection of Documents that the EDM user can manage collectively or share
    /// with other EDM users.
    /// </summary>
    public sealed class Envelope : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// The user who created this envelope.
        /// </summary>
        public User CreatedBy
        {
            // Resolved on every read, not cached.
            get { return Application.Core.GetUser(CreatedByUserID, true); }
        }

        /// <summary>
        /// The permissions that the current user has on this envelope.
        /// </summary>
        public EnvelopePermissions Permissions { get; internal set; }

        /// <summary>
        /// Gets the unique, immutable identifier of this envelope.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the name of this envelope.
        /// </summary>
        public string Name { get; internal set; }

        internal long CreatedByUserID { get; set; }

        internal Envelope(Application app) : base(app)
        {
        }

        /// <summary>
        /// Adds the specified documents to the envelope.
        /// </summary>
        /// <param name="documents">The specified documents to be added to the envelope.</param>
        public void AddDocuments(IEnumerable<Document> documents)
        {
            if (documents == null)
            {
                throw ArgumentExceptions.ObjectNull("documents");
            }

            // Changes take effect directly on the server through the envelope ID. Nothing is held
            // locally on this object.
            Application.CoreContext.EnvelopeServiceAccess.AddDocumentsToEnvelope(documents, ID);
        }

        /// <summary>
        /// Gets the documents that are associated with the envelope.
        /// </summary>
        /// <returns>List of documents associated with the envelope.</returns>
        public DocumentList GetDocuments()
        {
            return Application.CoreContext.EnvelopeServiceAccess.GetDocumentsForEnvelope(ID);
        }

        /// <summary>
        /// Gets the users who share the envelope.
        /// </summary>
        /// <returns>All the users who share the envelope.</returns>
        /// <remarks>
        /// This information is only available if the current user
        /// is the creator of the envelope.
        /// </remarks>
        public EnvelopeUserList GetSharedUsers()
        {
            return Application.CoreContext.EnvelopeServiceAccess.GetSharedUsers(ID);
        }

        /// <summary>
        /// Gets the envelope permissions of the specified shared user.
        /// </summary>
        /// <param name="shareUser">The user for whom permissions are desired.</param>
        /// <returns>Returns the permissions of the given user.</returns>
        /// <remarks>
        /// If the current user is the creator of the envelope, it is possible
        /// to retrieve the envelope permissions of the specified user. Only the creator of the envelope has access to this information.
        /// </remarks>
        public EnvelopePermissions GetSharePermissions(User shareUser)
        {
            if (shareUser == null)
            {
                throw ArgumentExceptions.ObjectNull("shareUser");
            }

            return Application.CoreContext.EnvelopeServiceAccess.GetSharePermissions(shareUser, ID);
        }

        /// <summary>
        /// Remove all the documents associated with envelope, except those to which the user does not have
        /// permission, and except those which are shared through an envelope. If the user has write permission on
        /// the document and the document's envelope IDs become null, the user will have write permission to remove the document from the source envelope.
        /// </summary>
        public void RemoveAllDocuments()
        {
            Application.CoreContext.EnvelopeServiceAccess.RemoveAllDocumentsFromEnvelope(ID);
        }

        /// <summary>
        /// Removes the documents from the envelope.
        /// </summary>
        /// <param name="documents">List of documents to remove from the envelope.</param>
        public void RemoveDocuments(IEnumerable<Document> documents)
        {
            if (documents == null)
            {
                throw ArgumentExceptions.ObjectNull("documents");
            }

            Application.CoreContext.EnvelopeServiceAccess.RemoveDocumentsFromEnvelope(documents, ID);
        }
    }
}
