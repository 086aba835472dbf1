/*
 * Stores and reads document edit sessions, the extra users attached to them, WOPI settings and
 * checkout records. Static queries find an edit session by item and user, by item alone, by lock
 * GUID, by access token, or return all sessions. Deletes and updates of a session match on its
 * GUID when one is set and otherwise on its access token; the ByDocIdAndUserNum variants match on
 * item number plus user number instead. When another user opens a document that already has a
 * session, a user-to-session row keyed by item, user and token is written, and these rows are read
 * and removed by item. Every method obtains a new data operation for its own work.
 */
using System;
using System.Security.AccessControl;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    public class WOPIDataAccess : DataAccessBase, IWOPIDataAccess
    {
        private string _dataSourceName;

        public WOPIDataAccess(string datasourcename) : base(datasourcename)
        {
            _dataSourceName = datasourcename;
        }

        /// <summary>
        /// The two placeholders are filled in order, item number then user number, matching the
        /// array built in GetEditSession.
        /// </summary>
        private static readonly IQuery EditSessionInstanceQuery = Select
           .From<editsession>(null)
           .Where.Column(editsession.Columns.ITEMNUM).Equals
               .Value.And.Column(editsession.Columns.USERNUM).Equals
               .Value
           .EndQuery;

        /// <summary>
        /// The query has no ordering, so if one item has several session rows, nothing here decides
        /// which one ExecuteAs returns.
        /// </summary>
        private static readonly IQuery EditSessionDocQuery = Select
           .From<editsession>(null)
           .Where.Column(editsession.Columns.ITEMNUM).Equals
               .Value
           .EndQuery;

        private static readonly IQuery EditSessionGuidInstanceQuery = Select
            .From<editsession>(null)
            .Where.Column(editsession.Columns.GUID).Equals
                .Value
            .EndQuery;

        private static readonly IQuery EditSessionTokenInstanceQuery = Select
            .From<editsession>(null)
            .Where.Column(editsession.Columns.ACCESSTOKEN).Equals
                .Value
            .EndQuery;

        private static readonly IQuery EditSessionQuery = Select
           .From<editsession>(null)
           .EndQuery;

        private static readonly IQuery UserXEditSessionQuery = Select
            .From<userxeditsession>(null)
            .Where.Column(userxeditsession.Columns.ITEMNUM).Equals
                .Value
            .EndQuery;

        public WopiSettings GetWopiSettings()
        {
            return NewDataOperation().Select<WopiSettings>();
        }

        public EditSession GetEditSession(long itemnum, long usernum)
        {
            return EditSessionInstanceQuery.ExecuteAs<EditSession>(NewDataOperation(), new object[] { itemnum, usernum });
        }

        public EditSession GetEditSession(string lockGuid)
        {
            return EditSessionGuidInstanceQuery.ExecuteAs<EditSession>(NewDataOperation(), new object[] { lockGuid });
        }

        public EditSession GetEditSessionByToken(string accessToken)
        {
            return EditSessionTokenInstanceQuery.ExecuteAs<EditSession>(NewDataOperation(), new object[] { accessToken });
        }

        public EditSession GetOpenSessionForDocument(long itemnum)
        {
            return EditSessionDocQuery.ExecuteAs<EditSession>(NewDataOperation(), new object[] { itemnum });
        }

        public EditSessionList GetEditSessions()
        {
            return EditSessionQuery.ExecuteListAs<EditSessionList>(NewDataOperation());
        }

        public void RemoveEditSession(EditSession editSession)
        {
            WhereClause wc = new WhereClause();
            
            // A null or empty Guid falls back to the access token. For example, a session with
            // Guid "" and token "abc" deletes the rows whose token is "abc".
            if (StringUtils.IsNotNullOrEmpty(editSession.Guid))
            {
				wc.Add(editsession.Columns.GUID, editSession.Guid, Connector.And);
            } else
            {
                wc.Add(editsession.Columns.ACCESSTOKEN, editSession.AccessToken, Connector.And);
            }

            this.NewDataOperation().Delete(editSession, wc);
        }

        public void RemoveEditSessionByDocIdAndUserNum(EditSession editSession)
        {
            WhereClause wc = new WhereClause();
            // This deletes by item and user alone, so any session row for that pair is matched
            // whatever its GUID or token.
            wc.Add(editsession.Columns.ITEMNUM, editSession.ItemNum);
            wc.Add(editsession.Columns.USERNUM, editSession.UserId, Connector.And);

            this.NewDataOperation().Delete(editSession, wc);
        }

        public void CreateEditSession(long _itemnum, long _usernum, string _guid, 
            string _accesstoken, long _tempcacheitemnum, long _status, DateTime _expirytime, long _flags,
            string _wopilock)
        {
            // The _wopilock argument is stored in the xwopilock column, and the other arguments go
            // to the columns of the same name.
            editsession editSession = new editsession
            {
                itemnum = _itemnum,
                usernum = _usernum,
                guid = _guid,
                tempcacheitemnum = _tempcacheitemnum,
                status = _status,
                expirytime = _expirytime,
                flags = _flags,
                accesstoken = _accesstoken,
                xwopilock = _wopilock,
            };

            base.Insert(editSession);
        }

        public void UpdateEditSession(EditSession editSession)
        {
            WhereClause wc = new WhereClause();
            // This uses the same key rule as RemoveEditSession, so the Guid or token on the object
            // must still equal the stored value, or the update matches no row.
            if (StringUtils.IsNotNullOrEmpty(editSession.Guid))
            {
                wc.Add(editsession.Columns.GUID, editSession.Guid, Connector.And);
            } else
            {
                wc.Add(editsession.Columns.ACCESSTOKEN, editSession.AccessToken, Connector.And);
            }

            this.NewDataOperation().Update(editSession, wc);
        }

        public void AddUserToEditSessionIfExists(long _itemnum, long _usernum, string _accessToken)
        {
            // Any exception from the lookup or the insert is caught and only traced, so the caller
            // cannot tell whether the row was written.
            try
            {
                var editSession = GetOpenSessionForDocument(_itemnum);
                // A row is added only when the document has an open session and the caller's token
                // differs from that session's token, using the ordinal, case-sensitive string
                // comparison. A caller holding the session's own token, or a document with no
                // session, adds nothing. A null _accessToken against a non-null session token
                // counts as different.
                if (editSession != null && editSession.AccessToken != _accessToken)
                {
                    userxeditsession userxsession = new userxeditsession()
                    {
                        itemnum = _itemnum,
                        usernum = _usernum,
                        accesstoken = _accessToken
                    };

                    base.Insert(userxsession);
                }
            }
            catch
            {
                Logging.DiagnosticsLogger.WriteTraceMessage("Couldn't add user to edit session");
            }
        }

        public UserXEditSessionList GetUserXEditSessions(long _itemnum)
        {
            // Returns every user-to-session row for the item, whatever the user or token.
            return UserXEditSessionQuery.ExecuteListAs<UserXEditSessionList>(NewDataOperation(), new object[] { _itemnum });
        }

        public bool RemoveUserXEditSessions(long _itemnum)
        {
            Meldanix.Data.Legacy.WhereClause wc = new Meldanix.Data.Legacy.WhereClause();
            // Removes every user row for the item, and returns the result of Delete directly.
            wc.Add("itemnum", _itemnum, Meldanix.Data.Connector.And);
            return NewDataOperation().Delete<FenteLor.userxeditsession>(wc);
        }

        /// <summary>
        /// Rows are deleted for this item that match both the user number and the access token.
        /// </summary>
        public bool RemoveUserXEditSession(UserXEditSession userXEditSession)
        {
            Meldanix.Data.Legacy.WhereClause wc = new Meldanix.Data.Legacy.WhereClause();
            // The first condition takes no connector, and each later one is joined with And, so
            // all three must match.
            wc.Add("itemnum", userXEditSession.ItemNum);
            wc.Add("usernum", userXEditSession.UserNum, Meldanix.Data.Connector.And);
            wc.Add("accesstoken", userXEditSession.AccessToken, Meldanix.Data.Connector.And);
            return NewDataOperation().Delete<FenteLor.userxeditsession>(wc);
        }

        public void UpdateEditSessionByDocIdAndUserNum(EditSession editSession)
        {
            WhereClause wc = new WhereClause();
            // Matching on item and user reaches a session even when the caller knows neither its
            // GUID nor its token.
            wc.Add(editsession.Columns.ITEMNUM, editSession.ItemNum);
            wc.Add(editsession.Columns.USERNUM, editSession.UserId, Connector.And);

            this.NewDataOperation().Update(editSession, wc);
        }

        /// <summary>
        /// The Value placeholder is the checkout's lock GUID, supplied by RemoveCheckout.
        /// </summary>
        private static IQuery _getPersistentCheckoutItemByLockGuidQuery = Select
            .From<checkouttable>(null)
            .Where.Column(checkouttable.Columns.GUID).Equals
            .Value.EndQuery;

        /// <summary>
        /// Removes a checkout from a document
        /// </summary>
        /// <param name="guid">The lock guid of the checkout</param>
        /// <returns>Successfully removed the checkout</returns>
        public bool RemoveCheckout(string guid)
        {
            // The result starts as true, so a GUID with no matching checkout returns true without
            // deleting anything. Otherwise the result of Delete is returned.
            bool success = true;
            var checkouttable = _getPersistentCheckoutItemByLockGuidQuery.Execute<checkouttable>(NewDataOperation(), guid);
            if (checkouttable != null)
            {
                success = NewDataOperation().Delete(checkouttable);
            }
            return success;
        }
    }
}
