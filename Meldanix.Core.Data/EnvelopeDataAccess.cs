/*
 * A lazily built singleton registry holds an optional factory, and GetService returns it or a
 * fresh default EnvelopeDataAccessFactory. The factory builds EnvelopeDataAccess either from a
 * session or from a datasource name. That class reads and deletes rows in three tables: envelopes,
 * the documents placed in them (envelopexitem) and the users they are shared with (envelopexuser).
 * Every method opens its own DataOperation through NewDataOperation, so no calls share state
 * beyond the stored session.
 */
namespace Meldanix.Core.Data
{
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System;
    using System.Linq;

    /// <summary>
    /// Provides a static registry for an implementation of the <see cref="IEnvelopeDataAccessFactory"/>.
    /// </summary>
    public class EnvelopeDataAccessRegistry
    {
        /// <summary>
        /// Lazy runs the factory delegate once, on the first read of Instance, and every later read
        /// returns that same registry.
        /// </summary>
        private static Lazy<EnvelopeDataAccessRegistry> _instance = new Lazy<EnvelopeDataAccessRegistry>(() =>
        {
            return new EnvelopeDataAccessRegistry();
        });

        /// <summary>
        /// Stays null until InitializeFactory is called; GetService then falls back to the default
        /// factory.
        /// </summary>
        private IEnvelopeDataAccessFactory _factory;

        /// <summary>
        /// Initializes a new static instance of the <see cref="EnvelopeDataAccessRegistry"/> class.
        /// </summary>
        private EnvelopeDataAccessRegistry()
        {

        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static EnvelopeDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Initializes the static factory
        /// </summary>
        /// <param name="factory">The IEnvelopeFactory</param>
        public void InitializeFactory(IEnvelopeDataAccessFactory factory)
        {
            // Replaces any earlier factory, and passing null restores the default behaviour of
            // GetService.
            _factory = factory;
        }

        /// <summary>
        /// Gets the registered service.
        /// </summary>
        /// <returns>Returns the service if it is set. Otherwise, returns a default service.</returns>
        internal IEnvelopeDataAccessFactory GetService()
        {
            // With no registered factory, a new default factory is built on every call rather than
            // cached.
            return _factory ?? new EnvelopeDataAccessFactory();
        }
    }

    /// <summary>
    /// EnvelopeDataAccess factory implementation.
    /// </summary>
    public class EnvelopeDataAccessFactory : IEnvelopeDataAccessFactory
    {
        /// <summary>
        /// returns envelope data access for module
        /// </summary>
        /// <param name="session">logon session information to allow clients to use alternative datasource names or transaction scope</param>
        /// <returns>EnvelopeDataAccess</returns>
        public IEnvelopeDataAccess Create(Session session)
        {
            // Only this overload keeps the session, which OnSessionAttach later passes on; the
            // name-based overload leaves it null.
            return new EnvelopeDataAccess(session);
        }

        /// <summary>
        /// returns envelope data access for module
        /// </summary>
        /// <param name="dataSourceName">dataSource name or empty string</param>
        /// <returns>EnvelopeDataAccess</returns>
        public IEnvelopeDataAccess Create(string dataSourceName)
        {
            return new EnvelopeDataAccess(dataSourceName);
        }
    }

    internal class EnvelopeDataAccess : DataAccessBase, IEnvelopeDataAccess
    {
        /// <summary>
        /// Null when the instance was created from a datasource name.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Initializes Envelope data access with data source name
        /// </summary>        
        /// <param name="dataSourceName">dataSource name or empty string</param>
        public EnvelopeDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
        }

        /// <summary>
        /// Initializes Envelope data access with the session object
        /// </summary>
        /// <param name="session">sesssion information</param>
        public EnvelopeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session { get { return _session; } }

        public EnvelopeItem GetEnvelopeItem(long envelopeId, long docId)
        {
            // Both conditions must name the item, so the result is the entry for document docId
            // inside envelope envelopeId.
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(envelopexitem.Columns.ENVELOPENUM, envelopeId);
            whereClause.Add(envelopexitem.Columns.DOCNUM, docId);
            return dop.Select<EnvelopeItem>(whereClause);
        }

        public void RemoveDocumentFromEnvelope(long envelopeId, long docId)
        {
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(envelopexitem.Columns.ENVELOPENUM, envelopeId);
            whereClause.Add(envelopexitem.Columns.DOCNUM, docId);
            // Deletes only the link row between envelope and document, not the envelope.
            dop.Delete<EnvelopeItem>(whereClause);
        }

        public void RemoveDocumentsFromEnvelope(long envelopeId)
        {
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(envelopexitem.Columns.ENVELOPENUM, envelopeId);
            // Removes every document entry of the envelope, while the envelope and its shares
            // remain.
            dop.Delete<EnvelopeItem>(whereClause);
        }

        public void DeleteEnvelope(long envelopeId)
        {
            // -1 is the value the two-argument overload treats as deleting the whole envelope.
            DeleteEnvelope(envelopeId, -1);
        }

        public void DeleteEnvelope(long envelopeId, long sharedUserId)
        {
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            // For example, DeleteEnvelope(10) deletes envelope 10 and all of its share rows, while
            // DeleteEnvelope(10, 7) deletes only user 7's share of envelope 10. Neither branch
            // touches envelopexitem rows.
            if (sharedUserId == -1)
            { //Delete the whole envelope
                whereClause.Add(envelope.Columns.ENVELOPENUM, envelopeId);
                dop.Delete<Envelope>(whereClause);
                // Reuses the same where clause for the share table, so share rows are matched on
                // the envelope number alone.
                dop.Delete<EnvelopeUser>(whereClause);
            }
            else
            { //Delete from share table: envelopexuser
                whereClause.Add(envelopexuser.Columns.ENVELOPENUM, envelopeId);
                whereClause.Add(envelopexuser.Columns.USERNUM, sharedUserId);
                dop.Delete<EnvelopeUser>(whereClause);
            }
        }

        public EnvelopeList GetEnvelopesForUser(long userId)
        {
            DataOperation dop = NewDataOperation();
            JoinTable envelope = new JoinTable(typeof(FenteLor.envelope));
            JoinTable share = new JoinTable(typeof(FenteLor.envelopexuser));
            // A left outer join keeps envelopes that have no share row for this user.
            Join join = new Join(envelope, share, JoinType.LeftOuter);
            join.Condition.Add(envelope[FenteLor.envelope.Columns.ENVELOPENUM], share[envelopexuser.Columns.ENVELOPENUM]);
            // Putting userId in the join condition limits the joined share columns to this user's
            // share, not any user's.
            join.Condition.Add(share[envelopexuser.Columns.USERNUM], userId);
            join.AddSelectColumns(envelope.Columns);
            // Aliased share columns carry the user's share number and flags; they are empty when
            // the envelope is only owned, not shared.
            join.AddSelectColumn(share[envelopexuser.Columns.USERNUM], "envelopeusernum");
            join.AddSelectColumn(share[envelopexuser.Columns.FLAGS], "userflags");
            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(envelope[FenteLor.envelope.Columns.USERNUM], userId);
            // The Or connector returns envelopes the user owns together with those shared to the
            // user.
            whereClause.Add(share[envelopexuser.Columns.USERNUM], userId, Meldanix.Data.Connector.Or);
            JoinOrderClause orderClause = new JoinOrderClause();
            orderClause.Add(envelope[FenteLor.envelope.Columns.ENVELOPENAME]);
            return dop.SelectList<EnvelopeList>(join, whereClause, orderClause);
        }

        public Envelope GetEnvelopeForUserById(long userId, long envelopeId)
        {
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(envelope.Columns.USERNUM, userId);
            whereClause.Add(envelope.Columns.ENVELOPENUM, envelopeId);
            // Matches on the owner column, so an envelope that is only shared with userId is not
            // returned.
            return dop.Select<Envelope>(whereClause);
        }

        public EnvelopeUser GetEnvelopeShare(long envelopeId, long shareUserId)
        {
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(envelopexuser.Columns.ENVELOPENUM, envelopeId);
            whereClause.Add(envelopexuser.Columns.USERNUM, shareUserId);
            return dop.Select<EnvelopeUser>(whereClause);
        }

        public EnvelopeUserList GetEnvelopeShares(long envelopeId)
        {
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(envelopexuser.Columns.ENVELOPENUM, envelopeId);
            return dop.SelectList<EnvelopeUserList>(whereClause);
        }

        /// <summary>
        /// The argument order is user then envelope, the reverse of GetEnvelopeShare; it deletes
        /// the same row as DeleteEnvelope(envelopeId, shareUserId).
        /// </summary>
        public void RemoveShare(long shareUserId, long envelopeId)
        {
            DataOperation dop = NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(envelopexuser.Columns.ENVELOPENUM, envelopeId);
            whereClause.Add(envelopexuser.Columns.USERNUM, shareUserId);
            dop.Delete<EnvelopeUser>(whereClause);
        }

        /// <summary>
        /// Logon Session Initializer
        /// </summary>
        /// <param name="obj">state information for a logon session</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Hands the stored session to the session state, which is null for instances built
            // from a datasource name.
            obj.SessionObject = _session;
        }

        /// <summary>
        /// new hides the base method so that typed public overloads satisfy the interface while
        /// delegating to DataAccessBase.
        /// </summary>
        public new bool Insert(EnvelopeItem envelopeItem)
        {
            return base.Insert(envelopeItem);
        }

        public new bool Save(Envelope envelope)
        {
            return base.Save(envelope);
        }

        public new bool Insert(EnvelopeUser envelopeUser)
        {
            return base.Insert(envelopeUser);
        }

        /// <summary>
        /// Returns the base Update result unchanged.
        /// </summary>
        public new long Update(EnvelopeUser envelopeUser)
        {
            return base.Update(envelopeUser);
        }
    }
}
