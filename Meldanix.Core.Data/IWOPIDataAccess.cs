/*
 * Declares storage for WOPI settings and document edit sessions. Sessions can be looked up by item
 * and user, lock GUID, access token or open document, and can be created, updated and removed.
 * UserXEditSession rows track which users share an item's session. The factory takes a data source
 * name.
 */
namespace Meldanix.Core.Data
{
    public interface IWOPIDataAccess
    {
        WopiSettings GetWopiSettings();
        EditSession GetEditSession(long itemnum, long usernum);
        EditSession GetEditSession(string lockGuid);
        EditSession GetEditSessionByToken(string accessToken);
        EditSession GetOpenSessionForDocument(long itemnum);
        EditSessionList GetEditSessions();
        void RemoveEditSession(EditSession editSession);
        void RemoveEditSessionByDocIdAndUserNum(EditSession editSession);
        /// <summary>
        /// Creates a session from raw fields rather than an EditSession object, including the
        /// temporary cache item number, status, expiry time, flags and WOPI lock.
        /// </summary>
        void CreateEditSession(long _itemnum, long _usernum, string _guid, string _accesstoken, long _tempcacheitemnum, long _status, System.DateTime _expirytime, long _flags, string _wopilock);
        void UpdateEditSession(EditSession editSession);
        void AddUserToEditSessionIfExists(long _itemnum, long _usernum, string _accessToken);
        UserXEditSessionList GetUserXEditSessions(long _itemnum);
        bool RemoveUserXEditSessions(long _itemnum);
        bool RemoveUserXEditSession(UserXEditSession userXEditSession);
        void UpdateEditSessionByDocIdAndUserNum(EditSession editSession);
        bool RemoveCheckout(string guid);
    }

    public interface IWOPIDataAccessFactory
    {
        IWOPIDataAccess Create(string dataSource);
    }
}
