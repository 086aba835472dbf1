/*
 * Turns envelope data from the context into domain objects and back. Reads convert the context's
 * results with ConvertTo, passing the data source name and session. Writes map domain objects to
 * row types with As and return the context's result. A sharedUserId of -1 selects a full delete of
 * an envelope and its shares. Any other value deletes only that user's envelope.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for EnvelopeDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    public class EnvelopeDataAccessAdapter : IEnvelopeDataAccess
    {
        #region Class Member Declarations
        /// <summary>
        /// The data source name and the session are passed together into every ConvertTo call.
        /// </summary>
        private string _dataSourceName;
        private Session _session;
        private IEnvelopeContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal EnvelopeDataAccessAdapter(Session session, IEnvelopeContext context)
        {
            // The name comes from the session, so the session must not be null.
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal EnvelopeDataAccessAdapter(string dataSourceName, IEnvelopeContext context)
        {
            // _session stays null here, so every conversion made by this instance receives a null
            // session.
            _dataSourceName = dataSourceName;
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method GetEnvelopeItem
        /// </summary>
        public EnvelopeItem GetEnvelopeItem(long envelopeId, long docId)
        {
            AggregateDataObject obj = _context.GetEnvelopeItem(envelopeId, docId);
            // A null from the context means there is no such item. It is returned as null rather
            // than converted.
            if(obj == null)
                return null;
            return obj.ConvertTo<EnvelopeItem>(_dataSourceName, _session);
        }

        /// <summary>
        /// Method GetEnvelopesForUser
        /// </summary>
        public EnvelopeList GetEnvelopesForUser(long userId)
        {
            // The user's whole envelope set is converted in one call to an EnvelopeList.
            return _context.GetEnvelopesForUser(userId).ConvertTo<EnvelopeList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Method GetEnvelopeForUserById
        /// </summary>
        public Envelope GetEnvelopeForUserById(long userId, long envelopeId)
        {
            AggregateDataObject obj = _context.GetEnvelopeForUserById(userId, envelopeId);
            if(obj == null)
                return null;
            return obj.ConvertTo<Envelope>(_dataSourceName, _session);
        }

        /// <summary>
        /// Method GetEnvelopeShare
        /// </summary>
        public EnvelopeUser GetEnvelopeShare(long envelopeId, long shareUserId)
        {
            AggregateDataObject obj = _context.GetEnvelopeShare(envelopeId, shareUserId);
            if(obj == null)
                return null;
            return obj.ConvertTo<EnvelopeUser>(_dataSourceName, _session);
        }

        /// <summary>
        /// Method GetEnvelopeShares
        /// </summary>
        public EnvelopeUserList GetEnvelopeShares(long envelopeId)
        {
            // A null sequence passes through as null. An empty sequence is not null and still goes
            // to ConvertTo.
            IEnumerable<envelopexuser> envelopeShares = _context.GetEnvelopeShares(envelopeId);
            if(envelopeShares == null)
                return null;
            return envelopeShares.ConvertTo<envelopexuser,EnvelopeUserList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Method RemoveDocumentFromEnvelope
        /// </summary>
        public void RemoveDocumentFromEnvelope(long envelopeId, long docId)
        {
            _context.RemoveDocumentFromEnvelope(envelopeId, docId);
        }

        /// <summary>
        /// Method RemoveDocumentsFromEnvelope
        /// </summary>
        public void RemoveDocumentsFromEnvelope(long envelopeId)
        {
            _context.RemoveDocumentsFromEnvelope(envelopeId);
        }

        /// <summary>
        /// Method DeleteEnvelope
        /// </summary>
        public void DeleteEnvelope(long envelopeId)
        {
            // The -1 makes the overload below take its full-delete branch.
            DeleteEnvelope(envelopeId, -1);
        }

        /// <summary>
        /// Method DeleteEnvelope
        /// </summary>
        public void DeleteEnvelope(long envelopeId, long sharedUserId)
        {
            // DeleteEnvelope(42) becomes DeleteEnvelope(42, -1), which deletes envelope 42 and
            // then its shares. DeleteEnvelope(42, 7) makes only the single DeleteOurSelveEnvelope
            // call for user 7. A user whose ID is -1 can never reach that branch.
            if(sharedUserId == -1)
            {
                // The envelope row is deleted before its share rows. The two are separate context
                // calls, and this method opens no transaction around them.
                _context.DeleteEnvelope(envelopeId);
                _context.DeleteEnvelopeShare(envelopeId);
            }
            else
                _context.DeleteOurSelveEnvelope(envelopeId, sharedUserId);
        }

        /// <summary>
        /// Method RemoveShare
        /// </summary>
        public void RemoveShare(long shareUserId, long envelopeId)
        {
            // The share user comes first and the envelope second here, which is the reverse of
            // GetEnvelopeShare.
            _context.RemoveShare(shareUserId, envelopeId);
        }

        /// <summary>
        /// Method Insert
        /// </summary>
        public Boolean Insert(EnvelopeItem envelopeItem)
        {
            // The domain item is mapped to the envelopexitem row type before the insert.
            return _context.InsertEnvelopexItem(envelopeItem.As<EnvelopeItem, envelopexitem>());
        }

        /// <summary>
        /// Method Save
        /// </summary>
        public Boolean Save(Envelope envelope)
        {
            return _context.SaveEnvelope(envelope.As<Envelope, envelope>());
        }

        /// <summary>
        /// Method Insert
        /// </summary>
        public Boolean Insert(EnvelopeUser envelopeUser)
        {
            return _context.InsertEnvelopexUser(envelopeUser.As<EnvelopeUser, envelopexuser>());
        }

        /// <summary>
        /// Method Update
        /// </summary>
        public Int64 Update(EnvelopeUser envelopeUser)
        {
            // The context's Int64 result is returned unchanged.
            return _context.UpdateEnvelopexUser(envelopeUser.As<EnvelopeUser, envelopexuser>());
        }

        #endregion Methods
    }
}
