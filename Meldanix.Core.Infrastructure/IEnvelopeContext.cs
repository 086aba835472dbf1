/*
 * Declares storage for envelopes, their document items and their shares with other users. Single
 * lookups return AggregateDataObject rows; share lists return envelopexuser records. Removals and
 * deletes return nothing. Inserts and SaveEnvelope report a bool, and UpdateEnvelopexUser returns
 * a long.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IEnvelopeContext
    {
        AggregateDataObject GetEnvelopeItem(long envelopeId, long docId);
        IEnumerable<AggregateDataObject> GetEnvelopesForUser(long userId);
        AggregateDataObject GetEnvelopeForUserById(long userId, long envelopeId);
        AggregateDataObject GetEnvelopeShare(long envelopeId, long shareUserId);
        IEnumerable<envelopexuser> GetEnvelopeShares(long envelopeId);
        /// <summary>
        /// RemoveDocumentFromEnvelope removes one document, while RemoveDocumentsFromEnvelope takes
        /// only the envelope ID.
        /// </summary>
        void RemoveDocumentFromEnvelope(long envelopeId, long docId);
        void RemoveDocumentsFromEnvelope(long envelopeId);
        void DeleteEnvelope(long envelopeId);
        void DeleteEnvelopeShare(long envelopeId);
        /// <summary>
        /// Takes the envelope ID and the shared user ID, while RemoveShare below takes the same two
        /// values in the opposite order.
        /// </summary>
        void DeleteOurSelveEnvelope(long envelopeId, long sharedUserId);
        void RemoveShare(long shareUserId, long envelopeId);
        bool InsertEnvelopexItem(envelopexitem envelopexItem);
        bool SaveEnvelope(envelope dataObject);
        bool InsertEnvelopexUser(envelopexuser envelopexUser);
        long UpdateEnvelopexUser(envelopexuser envelopexUser);
    }
}
