using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access for Internal mail.
    /// </summary>
    /// <seealso cref="Meldanix.Data.DataAccessBase" />
    internal class InternalMailDataAccess : DataAccessBase
    {
        private Session _session;
        private string _dataSourceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMailDataAccess"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public InternalMailDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        #region JoinTables

        /// <summary>
        /// Shared join aliases for the attachment lookup; the local mailxitem variable in
        /// InsertMailMessage hides mxi.
        /// </summary>
        private static JoinTable mxi = new JoinTable(typeof(mailxitem));
        private static JoinTable itd = new JoinTable(typeof(itemdata));

        #endregion JoinTables

        /// <summary>
        /// Gets a message from the given id.
        /// </summary>
        /// <param name="id">The ID of the message.</param>
        /// <returns>The message at the given ID.</returns>
        public Meldanix.Core.Mail.InternalMailMessage GetMessage(long id)
        {
            // Also filters on the session user as recipient, so a message addressed to another
            // user is not returned.
            AggregateDataObject result = MsgQuery.Execute(NewDataOperation(),
                id,
                _session.User.ID);

            return new Meldanix.Core.Mail.InternalMailMessage(_session, result);
        }            
        


        #region GetMessages

        /// <summary>
        /// Gets messages from the given status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>A collection containing the messages of the given status.</returns>
        public Meldanix.Core.Mail.ReadInternalMailMessageCollection GetMessages(Meldanix.Core.Mail.Status status)
        {
        
                // Only All and Unread are supported; any other status returns null rather than an
                // empty collection.
                IQuery query = null;
                object[] vals = null;
                switch (status)
                {
                    case Core.Mail.Status.All:
                        query = AllMsgsQuery;
                        vals = new object[] { _session.User.ID };
                        break;
                    case Core.Mail.Status.Unread:
                        query = UnreadMsgsQuery;
                        // The second value matches MAILREAD against 0 to select unread messages.
                        vals = new object[] { _session.User.ID, 0 };
                        break;
                    default:
                        return null;
                }

                IEnumerable<AggregateDataObject> results = query.ExecuteList(NewDataOperation(), vals);

                Meldanix.Core.Mail.ReadInternalMailMessageCollection rvals = 
                    new Meldanix.Core.Mail.ReadInternalMailMessageCollection();
                foreach (AggregateDataObject result in results)
                {
                    rvals.Add(new Meldanix.Core.Mail.InternalMailMessage(_session, result));
                }
                // Callers get a read-only collection, newest message first by mail number.
                rvals.MarkAsReadOnly();
                return rvals;
        }
        #endregion GetMessages


        #region Message methods

        /// <summary>
        /// Creates the mail message for the given usermail.
        /// </summary>
        /// <param name="um">The um.</param>
        /// <param name="mt">The mt.</param>
        /// <param name="IDs">The ids of the docs to attach to the message.</param>
        public void InsertMailMessage(FenteLor.usermail um, FenteLor.mailtable mt, List<long> IDs)
        {
            // A single new legacy key ties the usermail, mailtable and attachment rows together,
            // so all three must be stamped before any insert.
            long key = KeyGenerator.GenerateLegacyKey(this.DataSourceName, LegacyKeys.MailNumKey);
            um.mailnum = key;
            mt.mailnum = key;

            List<mailxitem> attachments = new List<mailxitem>();
            foreach (long num in IDs)
            {
                mailxitem mxi = new mailxitem();
                mxi.mailnum = key;
                mxi.itemnum = num;
                attachments.Add(mxi);
            }
            // Attachments are inserted only if there are any; each ID becomes one mailxitem row.
            if (attachments.Count > 0)
            {
                // The inserts are not wrapped in a transaction, so a failure part way can leave
                // attachments without their message.
                NewDataOperation().Insert(attachments, false);
            }
            NewDataOperation().Insert(um);
            NewDataOperation().Insert(mt);
        }

        /// <summary>
        /// Deletes the message.
        /// </summary>
        /// <param name="um">The usermail to delete.</param>
        /// <param name="mt">The mailtable to delete.</param>
        public void DeleteMailMessage(FenteLor.usermail um, FenteLor.mailtable mt)
        {
            // Rows are deleted separately and without a transaction; the attachment links are
            // found by the usermail's mail number.
            NewDataOperation().Delete(um);
            NewDataOperation().Delete(mt);

            WhereClause wc = new WhereClause();
            wc.Add(mailxitem.Columns.MAILNUM, um.mailnum);
            NewDataOperation().Delete<mailxitem>(wc);
        }

        /// <summary>
        /// Updates the mail message.
        /// </summary>
        /// <param name="message">The message to update.</param> 
        public void UpdateMailMessage(FenteLor.usermail message)
        {
            NewDataOperation().Update(message);
        }

        /// <summary>
        /// Gets the ids of the attached documents.
        /// </summary>
        /// <param name="id">The ID of the message.</param>
        /// <returns>The ids of the message's attachments.</returns>
        public DocumentResults GetAttachedDocuments(long id)
        {
            // Joins mailxitem to itemdata so the results carry the document rows of the
            // attachments, not just their IDs.
            Join join = new Join(mxi, itd, JoinType.InnerJoin);
            join.Condition.Add(itd[itemdata.Columns.ITEMNUM], mxi[mailxitem.Columns.ITEMNUM]);
            join.AddSelectColumns(itd.Columns);
            JoinWhereClause failedWhere = new JoinWhereClause();
            failedWhere.Add(mxi[mailxitem.Columns.MAILNUM], id);

            return NewDataOperation().CreateResults<DocumentResults>(join, failedWhere, null);
        }

        #endregion Message methods

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        #region Prepared Queries

        /// <summary>
        /// Parameters are the mail number and then the recipient user ID.
        /// </summary>
        static IQuery MsgQuery =
            Select
                .Columns(
                    mailtable.Columns.All,
                    usermail.Columns.All)
                .From<usermail>()
                .InnerJoin<mailtable>().On
                    .Column(usermail.Columns.MAILNUM).Equals.Column(mailtable.Columns.MAILNUM)
                .Where.Column(mailtable.Columns.MAILNUM).Equals.Value
                    .And.Column(usermail.Columns.USERTONUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Parameters are the recipient user ID and the MAILREAD value.
        /// </summary>
        static IQuery UnreadMsgsQuery =
            Select
                .Columns(
                mailtable.Columns.All,
                usermail.Columns.All)
                .From<usermail>()
                .InnerJoin<mailtable>().On
                    .Column(usermail.Columns.MAILNUM).Equals.Column(mailtable.Columns.MAILNUM)
                .Where.Column(usermail.Columns.USERTONUM).Equals.Value
                    .And.Column(usermail.Columns.MAILREAD).Equals.Value
                .OrderDescendingBy.Column(usermail.Columns.MAILNUM)
            .EndQuery;

        static IQuery AllMsgsQuery =
            Select
                .Columns(
                mailtable.Columns.All,
                usermail.Columns.All)
                .From<usermail>()
                .InnerJoin<mailtable>().On
                    .Column(usermail.Columns.MAILNUM).Equals.Column(mailtable.Columns.MAILNUM)
                .Where.Column(usermail.Columns.USERTONUM).Equals.Value
                .OrderDescendingBy.Column(usermail.Columns.MAILNUM)
            .EndQuery;

        #endregion Prepared Queries
    }
}
