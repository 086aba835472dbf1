namespace Meldanix.Unity.Services
{
    /// <summary>
    /// Contract for creating, sharing and filling envelopes that group documents.
    /// </summary>
    internal interface IEnvelopeServiceAccess
    {
        /// <summary>
        /// Documents are added by envelope ID, so the Envelope object does not need to be loaded
        /// first.
        /// </summary>
        void AddDocumentsToEnvelope(
            System.Collections.Generic.IEnumerable<Document> documents,
            long envelopeID);
        Envelope CreateEnvelope(EnvelopeProperties envelopeProperties);

        /// <summary>
        /// Deletes an envelope
        /// </summary>
        /// <param name="envelope">envelope to delete</param>
        void DeleteEnvelope(Envelope envelope);

        /// <summary>
        /// Retrieves the document list on an envelope.
        /// </summary>
        /// <param name="envelopeID">id of the envelope from which to retrieve documents</param>
        /// <returns>a list of documents on an envelope</returns>
        DocumentList GetDocumentsForEnvelope(long envelopeID);

        /// <summary>
        /// Gets all users shared access to an envelope
        /// </summary>
        /// <param name="envelopeID">the id of the envelope</param>
        /// <returns>the list of users with access to the envelope</returns>
        EnvelopeUserList GetSharedUsers(long envelopeID);

        /// <summary>
        /// Get the envelope permissions a user has for an envelope
        /// </summary>
        /// <param name="user"> The user to return permissions for </param>
        /// <param name="envelopeID"> The ID of the envelope </param>
        /// <returns>An envelope permissions object representing the permissions the user has for the envelope</returns>
        EnvelopePermissions GetSharePermissions(User user, long envelopeID);

        /// <summary>
        /// Retrieves all of the envelopes a user can retrieve
        /// </summary>
        /// <returns>a list of envelopes</returns>
        EnvelopeList GetUsersEnvelopes();

        /// <summary>
        /// Clears every document off the envelope and leaves the envelope itself in place; deleting
        /// it is DeleteEnvelope.
        /// </summary>
        void RemoveAllDocumentsFromEnvelope(long envelopeID);
        /// <summary>
        /// Removes only the given documents, identified by the envelope ID rather than an Envelope
        /// object.
        /// </summary>
        void RemoveDocumentsFromEnvelope(
            System.Collections.Generic.IEnumerable<Document> documents,
            long envelopeID);

        /// <summary>
        /// Update the envelope properties for an envelope
        /// </summary>
        /// <param name="envelopeProperties"> The new envelope properties to apply </param>
        /// <param name="envelope"> The envelope to update properties on </param>
        void UpdateEnvelopeProperties(EnvelopeProperties envelopeProperties, Envelope envelope);
    }
}
