/*
 * Stores and retrieves WOPI settings, edit sessions, links that join extra users to a document's
 * edit session, and checkout rows through an IWOPIContext. Context rows are converted to core
 * types for the data source given at construction. Single-row lookups return null when the context
 * finds nothing, and list lookups convert directly. AddUserToEditSessionIfExists relies on
 * GetOpenSessionForDocument to find the session before it writes a link row.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Data.Legacy;
using System;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
  internal class WOPIDataAccessAdapter : IWOPIDataAccess
  {
    private string _dataSourceName;
    private IWOPIContext _context;

    internal WOPIDataAccessAdapter(string dataSource, IWOPIContext context)
    {
      _dataSourceName = dataSource;
      _context = context;
    }

    public WopiSettings GetWopiSettings()
    {
      var dataObj = _context.GetWopiSettings();

      // Returns null instead of converting a missing row. Each single edit-session lookup below
      // repeats the same guard.
      if (dataObj == null)
      {
        return null;
      }

      return dataObj.ConvertTo<wopisettings, WopiSettings>(_dataSourceName);
    }

    public EditSession GetEditSession(long itemnum, long usernum)
    {
      var dataObj = _context.GetEditSessionByItemNumAndUserNum(itemnum, usernum);

      if (dataObj == null)
      {
        return null;
      }

      return dataObj.ConvertTo<editsession, EditSession>(_dataSourceName);
    }

    public EditSession GetEditSession(string lockGuid)
    {
      var dataObj = _context.GetEditSessionByLockGuid(lockGuid);

      if (dataObj == null)
      {
        return null;
      }

      return dataObj.ConvertTo<editsession, EditSession>(_dataSourceName);
    }

    public EditSession GetEditSessionByToken(string accessToken)
    {
      var dataObj = _context.GetEditSessionByAccessToken(accessToken);

      if (dataObj == null)
      {
        return null;
      }

      return dataObj.ConvertTo<editsession, EditSession>(_dataSourceName);
    }

    public EditSession GetOpenSessionForDocument(long itemnum)
    {
      // Passes only the item number, so the session is found per document without regard to user.
      var dataObj = _context.GetEditSessionByItemNum(itemnum);

      if (dataObj == null)
      {
        return null;
      }

      return dataObj.ConvertTo<editsession, EditSession>(_dataSourceName);
    }

    public EditSessionList GetEditSessions()
    {
      return _context.GetEditSessionList().ConvertTo<editsession, EditSessionList>(_dataSourceName);
    }

    public void RemoveEditSession(EditSession editSession)
    {
      // A non-empty Guid is the removal key. A null or empty Guid falls back to the access token.
      if (editSession.Guid.IsNotNullOrEmpty())
      {
        _context.RemoveEditSessionByGuid(editSession.Guid);
      }
      else
      {
        _context.RemoveEditSessionByAccessToken(editSession.AccessToken);
      }
    }

    public void RemoveEditSessionByDocIdAndUserNum(EditSession editSession)
    {
      // Matches on item number and the session's UserId, ignoring guid and token.
      _context.RemoveEditSessionByItemNumAndUserNum(editSession.ItemNum, editSession.UserId);
    }

    public void CreateEditSession(long itemnum, long usernum, string guid, string accesstoken, long tempcacheitemnum, long status, DateTime expirytime, long flags, string wopilock)
    {
      // Builds the row field by field from the parameters rather than converting an EditSession,
      // so the caller supplies every column value, including the lock in xwopilock.
      editsession es = new editsession
      {
        itemnum = itemnum,
        usernum = usernum,
        guid = guid,
        tempcacheitemnum = tempcacheitemnum,
        status = status,
        expirytime = expirytime,
        flags = flags,
        accesstoken = accesstoken,
        xwopilock = wopilock
      };

      _context.SaveEditSession(es);
    }

    public void UpdateEditSession(EditSession editSession)
    {
      // Converts once before the key is chosen, so both update paths write the same row object.
      var es = editSession.As<EditSession, editsession>();
      // Uses the same key choice as RemoveEditSession. The early return keeps the token-based
      // update from also running when a guid is present.
      if (editSession.Guid.IsNotNullOrEmpty())
      {
        _context.UpdateEditSessionByGuid(es, editSession.Guid);
        return;
      }
      _context.UpdateEditSessionByToken(es, editSession.AccessToken);
    }

    public void AddUserToEditSessionIfExists(long itemnum, long usernum, string accessToken)
    {
      try
      {
        var es = GetOpenSessionForDocument(itemnum);
        // Saves a link row only when the document has an open session and the caller's token
        // differs from that session's token. For example, with session token A, caller token B
        // gets a row and caller token A gets none.
        if (es != null && es.AccessToken != accessToken)
        {
          var dataObject = new userxeditsession()
          {
            itemnum = itemnum,
            usernum = usernum,
            accesstoken = accessToken
          };

          _context.SaveUserXEditsession(dataObject);
        }
      }
      catch
      {
        // Any exception from the lookup or the save is swallowed and only traced, so this method
        // reports no failure to its caller.
        DiagnosticsLogger.WriteTraceMessage("Couldn't add user to edit session");
      }
    }

    public UserXEditSessionList GetUserXEditSessions(long itemnum)
    {
      return _context.GetUserXEditSessionsByItemNum(itemnum).ConvertTo<userxeditsession, UserXEditSessionList>(_dataSourceName);
    }

    public bool RemoveUserXEditSessions(long itemnum)
    {
      // True when the context returns a nonzero result. An item with nothing to remove yields
      // false.
      return _context.RemoveUserXEditSessionByItemNum(itemnum) != 0;
    }

    public bool RemoveUserXEditSession(UserXEditSession userXEditSession)
    {
      // Matches on item number, user number and access token together, and returns true only for a
      // nonzero context result.
      return _context.RemoveUserXEditSessionByItemNumUserNumAndToken(userXEditSession.ItemNum, userXEditSession.UserNum, userXEditSession.AccessToken) != 0;
    }

    public void UpdateEditSessionByDocIdAndUserNum(EditSession editSession)
    {
      var es = editSession.As<EditSession, editsession>();
      // Updates by item number and UserId whatever the guid or token.
      _context.UpdateEditSessionByItemNumAndUserNum(es, editSession.ItemNum, editSession.UserId);
    }

    public bool RemoveCheckout(string guid)
    {
      // Starts true, so a guid with no checkout row counts as success. Only a found row whose
      // removal returns zero yields false.
      var success = true;
      var checkout = _context.GetCheckoutItemByLockGuid(guid);
      if (checkout != null)
      {
        success = _context.RemoveCheckOutTable(checkout) != 0;
      }
      return success;
    }
  }
}
