using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    // Access to the data source for Envelopes
    public class EnvelopeContext : IEnvelopeContext
    {
        /// <summary>
        /// Every envelope read and write uses this context.
        /// </summary>
        private DatabaseContext _context;


        /// <summary>
        /// This static constructor takes a dataSourceName and initializes internally a DatabaseContext
        /// object
        /// </summary>
        /// <param name="dataSourceName">A string holding the named datasource name as found in the 
        /// datasources.xml file managed by the administrative utilities.</param>
        public static IEnvelopeContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Emits a new instance of the Envelope Context
        /// </summary>
        /// <param name="context">A DatabaseContext instance that has been
        /// appropriately initialized with a connection to the database</param>
        /// <returns>Returns a new EnvelopeContext instance</returns>
        public static IEnvelopeContext Create(DatabaseContext context)
        {
            return new EnvelopeContext(context);
        }

        /// <summary>
        /// Emits a new instance of the EnvelopeContext
        /// </summary>
        /// <param name="context">A DatabaseContext instance that has been
        /// appropriately initialized with a connection to the database</param>
        public EnvelopeContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Gets the relationship of a document to an envelope
        /// </summary>
        /// <param name="envelopeId">Id of envelope to which doc belongs</param>
        /// <param name="docId">Id of doc belonging to the envelope</param>
        /// <returns>AggregateDataObject of envelopexitem</returns>
        public AggregateDataObject GetEnvelopeItem(long envelopeId, long docId)
        {
            // Returns null when the document is not in the envelope, because FirstOrDefault is
            // applied to the raw rows.
            return _context.Execute(_getEnvelopeItem, envelopeId, docId).FirstOrDefault();
        }

        /// <summary>
        /// Gets the metadata for all envelopes shared with a user
        /// </summary>
        /// <param name="userId">User number of the current user</param>
        /// <returns>List of aggregate objects containing envelope metadata</returns>
        public IEnumerable<AggregateDataObject> GetEnvelopesForUser(long userId)
        {
            // userId is passed three times. The first fills the join condition, so only the
            // current user's share row is joined. The second matches envelopes the user owns, and
            // the third matches envelopes shared with the user. An owned envelope with no share
            // row still appears, with null share columns.
            return _context.Execute(_getEnvelopesForUser, userId, userId, userId);
        }

        /// <summary>
        /// Gets the envelope metadata for an envelope owned by the user
        /// </summary>
        /// <param name="userId">User number of the current user</param>
        /// <param name="envelopeId">Id of an envelope</param>
        /// <returns>An AggregateDataObject containing envelope metadata</returns>
        public AggregateDataObject GetEnvelopeForUserById(long userId, long envelopeId)
        {
            // Matches only when the user owns the envelope, so a shared-only envelope gives null
            // here.
            return _context.Execute(_getEnvelopeForUserById, userId, envelopeId).FirstOrDefault();
        }

        /// <summary>
        /// Gets shared envelope data for a user
        /// </summary>
        /// <param name="envelopeId">Id of an envelope</param>
        /// <param name="shareUserId">User number of a shared user</param>
        /// <returns>An AggregateDataObject containing shared envelope data.</returns>
        public AggregateDataObject GetEnvelopeShare(long envelopeId, long shareUserId)
        {
            // Returns null when the envelope is not shared with that user.
            return _context.Execute(_getEnvelopeShare, envelopeId, shareUserId).FirstOrDefault();
        }

        /// <summary>
        /// Gets the list of users an envelope is shared with
        /// </summary>
        /// <param name="envelopeId">Id of an envelope</param>
        /// <returns>Sharing data of the shared users</returns>
        public IEnumerable<envelopexuser> GetEnvelopeShares(long envelopeId)
        {
            return _context.Execute(_getEnvelopeShares, envelopeId).Select(x => x.GetDataObject<envelopexuser>());
        }

        /// <summary>
        /// Removes a document from an envelope
        /// </summary>
        /// <param name="envelopeId">Id of envelope of which to remove a document</param>
        /// <param name="docId">Id of doc to be removed</param>
        public void RemoveDocumentFromEnvelope(long envelopeId, long docId)
        {
            // This deletes at most the rows for one envelope and document pair. Nothing happens if
            // the pair is absent.
            _context.Execute(_removeDocumentFromEnvelope, envelopeId, docId);
        }

        /// <summary>
        /// Removes all documents from an envelope
        /// </summary>
        /// <param name="envelopeId">Id of envelope to remove documents from</param>
        public void RemoveDocumentsFromEnvelope(long envelopeId)
        {
            _context.Execute(_removeDocumentsFromEnvelope, envelopeId);
        }

        /// <summary>
        /// Removes an envelope.
        /// </summary>
        /// <param name="envelopeId">Id of envelope to remove</param>
        public void DeleteEnvelope(long envelopeId)
        {
            // Only the envelope row is deleted. Items and shares are removed by the separate
            // RemoveDocumentsFromEnvelope and DeleteEnvelopeShare calls.
            _context.Execute(_removeEnvelope, envelopeId);

        }

        /// <summary>
        /// Removes all shared users of an envelope 
        /// </summary>
        /// <param name="envelopeId">Id of envelope whose shares are removed</param>
        public void DeleteEnvelopeShare(long envelopeId)
        {
            _context.Execute(_envelopeUser, envelopeId);
        }

        /// <summary>
        /// Removes the IS Shared user of an envelope 
        /// </summary>
        /// <param name="envelopeId">Id of envelope to remove</param>
        public void DeleteOurSelveEnvelope(long envelopeId, long sharedUserId)
        {
            // Deletes the share row matching both the envelope and the given user.
            _context.Execute(_envelopeUserIsSharedUserId, envelopeId, sharedUserId);
        }

        /// <summary>
        /// Removes a share from an envelope
        /// </summary>
        /// <param name="sharedUserId">User number of the user to remove</param>
        /// <param name="envelopeId">Id of envelope</param>
        public void RemoveShare(long sharedUserId, long envelopeId)
        {
            // The argument order here is user then envelope, the reverse of the other envelope
            // methods, matching the placeholder order in _removeShare.
            _context.Execute(_removeShare, sharedUserId, envelopeId);

        }

        /// <summary>
        /// Adds a new document relationship to an envelope
        /// </summary>
        /// <param name="envelopexItem">Data object containing data to be inserted</param>
        /// <returns>True if object inserted successfully</returns>
        public bool InsertEnvelopexItem(envelopexitem envelopexItem)
        {
            return _context.Insert(envelopexItem);
        }

        /// <summary>
        /// Adds or updates an envelope.
        /// </summary>
        /// <param name="dataObject">The envelope to be inserted or saved</param>
        /// <returns>True if object inserted or saved successfully</returns>
        public bool SaveEnvelope(envelope dataObject)
        {
            // New objects are inserted regardless of whether they are dirty.
            if (dataObject.IsNew)
            {
                return _context.Insert(dataObject);

                

            }
            if (dataObject.IsDirty)
            {
                // An update counts as success only when at least one row changed.
                return _context.Update(dataObject) > 0;

            }
            // An existing envelope with no changes is not written, and false is returned.
            return false;

        }

        /// <summary>
        ///    Inserts an envelope share
        /// </summary>
        public bool InsertEnvelopexUser(envelopexuser envelopexUser)
        {
            return _context.Insert(envelopexUser);
        }
        /// <summary>
        /// Returns the count the context reports from Update, not a bool.
        /// </summary>
        public long UpdateEnvelopexUser(envelopexuser envelopexUser)
        {
            return _context.Update(envelopexUser);
        }


        #region Query Statements

        private static IQuery _getEnvelopeItem =
            Select.From<envelopexitem>()
                .Where
                .Column(envelopexitem.Columns.ENVELOPENUM).Equals.Value
                .And
                .Column(envelopexitem.Columns.DOCNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// The user filter sits in the ON clause of the left join, so other users' shares never
        /// multiply the rows. The parenthesised OR keeps owned envelopes that have no share.
        /// Results are ordered by envelope name.
        /// </summary>
        private static IQuery _getEnvelopesForUser =
            Select.Columns(envelope.Columns.All, envelopexuser.Columns.USERNUM, envelopexuser.Columns.FLAGS)
                .From<envelope>()
                .LeftOuterJoin<envelopexuser>()
                .On.Column(envelope.Columns.ENVELOPENUM).Equals.Column(envelopexuser.Columns.ENVELOPENUM)
                .And.Column(envelopexuser.Columns.USERNUM).Equals.Value
                .Where
                .BeginScope
                .Column(envelope.Columns.USERNUM).Equals.Value
                .Or.Column(envelopexuser.Columns.USERNUM).Equals.Value
                .EndScope
                .OrderAscendingBy.Column(envelope.Columns.ENVELOPENAME)
                .EndQuery;

        private static IQuery _getEnvelopeForUserById =
            Select.From<envelope>()
                .Where.Column(envelope.Columns.USERNUM).Equals.Value
                .And.Column(envelope.Columns.ENVELOPENUM).Equals.Value
                .EndQuery;

        private static IQuery _getEnvelopeShare =
            Select.From<envelopexuser>()
                .Where.Column(envelopexuser.Columns.ENVELOPENUM).Equals.Value
                .And.Column(envelopexuser.Columns.USERNUM).Equals.Value
                .EndQuery;

        private static IQuery _getEnvelopeShares =
            Select.From<envelopexuser>()
                .Where
                .Column(envelopexuser.Columns.ENVELOPENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// The placeholder order, envelope then document, must match the arguments passed in
        /// RemoveDocumentFromEnvelope.
        /// </summary>
        private static IModifierQuery<envelopexitem> _removeDocumentFromEnvelope =
            Delete<envelopexitem>.Where
                .Column(envelopexitem.Columns.ENVELOPENUM).Equals.Value
                .And.Column(envelopexitem.Columns.DOCNUM).Equals.Value
                .EndQuery;

        private static IModifierQuery<envelopexitem> _removeDocumentsFromEnvelope =
            Delete<envelopexitem>.Where
                .Column(envelopexitem.Columns.ENVELOPENUM).Equals.Value
                .EndQuery;

        private static IModifierQuery<envelope> _removeEnvelope =
            Delete<envelope>.Where
                .Column(envelope.Columns.ENVELOPENUM).Equals.Value
                .EndQuery;

        private static IModifierQuery<envelopexuser> _envelopeUser =
            Delete<envelopexuser>.Where
                .Column(envelopexuser.Columns.ENVELOPENUM).Equals.Value
                .EndQuery;
        private static IModifierQuery<envelopexuser> _envelopeUserIsSharedUserId =
            Delete<envelopexuser>.Where
                .Column(envelopexuser.Columns.ENVELOPENUM).Equals.Value
                    .And
                .Column(envelopexuser.Columns.USERNUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// USERNUM comes first here, which is why RemoveShare takes the user id first.
        /// </summary>
        private static IModifierQuery<envelopexuser> _removeShare =
            Delete<envelopexuser>.Where
                .Column(envelopexuser.Columns.USERNUM).Equals.Value
                .And.Column(envelopexuser.Columns.ENVELOPENUM).Equals.Value
                .EndQuery;

        #endregion Query Statements

    }

}
