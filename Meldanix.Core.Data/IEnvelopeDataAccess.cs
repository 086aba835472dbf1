/*
 * Declares reads and writes for envelopes, their document items and the users they are shared
 * with. Each is addressed by long envelope, document and user IDs.
 */
namespace Meldanix.Core.Data {
    public interface IEnvelopeDataAccess {
        EnvelopeItem GetEnvelopeItem(long envelopeId, long docId);

        EnvelopeList GetEnvelopesForUser(long userId);

        Envelope GetEnvelopeForUserById(long userId, long envelopeId);

        EnvelopeUserList GetEnvelopeShares(long envelopeId);

        EnvelopeUser GetEnvelopeShare(long envelopeId, long shareUserId);

        void RemoveDocumentFromEnvelope(long envelopeId, long docId);

        void RemoveDocumentsFromEnvelope(long envelopeId);

        void DeleteEnvelope(long envelopeId);

        /// <summary>
        /// Overload of DeleteEnvelope that also takes a shared user ID.
        /// </summary>
        void DeleteEnvelope(long envelopeId, long sharedUserId);

        /// <summary>
        /// Takes the share user first and the envelope second, the reverse of GetEnvelopeShare.
        /// </summary>
        void RemoveShare(long shareUserId, long envelopeId);

        bool Insert(EnvelopeItem envelopeItem);

        bool Save(Envelope envelope);

        bool Insert(EnvelopeUser envelopeUser);

        long Update(EnvelopeUser envelopeUser);
    }
}
