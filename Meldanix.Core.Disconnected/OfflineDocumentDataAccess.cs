/*
 * Keeps one row in offlinedocs per document, user and local instance, holding a version number and
 * the time and user of the last sync. Every method opens its own DataOperation and finds the row
 * by document ID, session user ID and local instance ID. The exception is CoreUpdate, which
 * matches on document ID only. Marking a document creates its row at version 0. CoreUpdate raises
 * the version on every row for the document. SyncUpdate writes the version that the caller has
 * caught up to. RequiresUpdate and GetSyncVersion compare against or return the stored number.
 */
using System;
using System.ComponentModel;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Security;

namespace Meldanix.Core.Disconnected
{
  /// <summary>
  ///   Access to the offlinedocs table
  /// </summary>
  internal class OfflineDocumentDataAccess : DataAccessBase
  {
    #region Constructor and Destructor

    /// <summary>
    /// Creates a new OfflineDocumentDataAccess tied to a specific datasource context
    /// </summary>
    /// <param name="datasource">Data source name</param>
    internal OfflineDocumentDataAccess(string datasource)
      : base(datasource)
    {
    }

    #endregion Constructor and Destructor

    #region Private Methods

    /// <summary>
    /// Builds the row for a first-time track: the version starts at 0, and the sync time comes from
    /// the data source clock rather than the local machine.
    /// </summary>
    private static offlinedocs CreateNewOfflineDocsObject(long documentID, Session session, string localInstanceID)
    {
      return new offlinedocs
      {
        itemnum = documentID,
        versionnum = 0,
        synceddate = DataSource.GetDataSourceTime(session.DataSourceName),
        synceduser = session.User.ID,
        localinstanceid = localInstanceID,
      };
    }

    /// <summary>
    /// Changes the passed row in place and returns the same object; callers still have to write it
    /// back with Update.
    /// </summary>
    private static offlinedocs UpdateOfflineDocsObject(offlinedocs od, Session session, long newVersion)
    {
      od.synceddate = DataSource.GetDataSourceTime(session.DataSourceName);
      od.synceduser = session.User.ID;
      od.versionnum = newVersion;
      return od;
    }
    #endregion Private Methods
    #region Internal Methods
    /// <summary>
    /// Bumps the version on every row for this document, across all users and instances, so each
    /// offline copy now sees a newer server version than the one it last synced. Example: rows at 0
    /// and 3 become 1 and 4.
    /// </summary>
    internal void CoreUpdate(Session session, Document document)
    {
      DataOperation dataOp = NewDataOperation();

      WhereClause whereClause = new WhereClause();
      whereClause.Add(offlinedocs.Columns.ITEMNUM, document.ID);

      DataObjectList<offlinedocs> odList = dataOp.SelectList<DataObjectList<offlinedocs>>(whereClause);
      foreach (offlinedocs od in odList)
      {
        od.lastmodifieddate = DataSource.GetDataSourceTime(session.DataSourceName);
        od.lastmodifieduser = session.User.ID;
        od.versionnum++;
        // Each row is written back under its own full key. The list query matched on document ID
        // alone and could cover several rows.
        WhereClause rowWhereClause = new WhereClause();
        rowWhereClause.Add(offlinedocs.Columns.ITEMNUM, od.itemnum);
        rowWhereClause.Add(offlinedocs.Columns.SYNCEDUSER, od.synceduser);
        rowWhereClause.Add(offlinedocs.Columns.LOCALINSTANCEID, od.localinstanceid);
        dataOp.Update(od, rowWhereClause);
      }
    }

    /// <summary>
    /// A new row is inserted at version 0. An existing row keeps its own version, because it passes
    /// its current versionnum in, and only gets a fresh sync time and user. Either way, the stored
    /// version is returned.
    /// </summary>
    internal long MarkDocumentForSyncing(Session session, Document document, string localInstanceID)
    {
      DataOperation dataOp = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(offlinedocs.Columns.ITEMNUM, document.ID);
      whereClause.Add(offlinedocs.Columns.SYNCEDUSER, session.User.ID);
      whereClause.Add(offlinedocs.Columns.LOCALINSTANCEID, localInstanceID);

      offlinedocs od = dataOp.Select<offlinedocs>(whereClause);

      if (od == null)
      {
        od = CreateNewOfflineDocsObject(document.ID, session, localInstanceID);
        dataOp.Insert(od);
      }
      else
      {
        UpdateOfflineDocsObject(od, session, od.versionnum);
        dataOp.Update(od, whereClause);
      }

      return od.versionnum;
    }

    /// <summary>
    /// Works like MarkDocumentForSyncing but refuses an existing row, throwing ArgumentException
    /// instead of refreshing it. Returns nothing.
    /// </summary>
    internal void InsertNewSyncTracking(Session session, Document document, string localInstanceID)
    {
      DataOperation dataOp = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(offlinedocs.Columns.ITEMNUM, document.ID);
      whereClause.Add(offlinedocs.Columns.SYNCEDUSER, session.User.ID);
      whereClause.Add(offlinedocs.Columns.LOCALINSTANCEID, localInstanceID);
      offlinedocs od = dataOp.Select<offlinedocs>(whereClause);

      if (od == null)
      {
        od = CreateNewOfflineDocsObject(document.ID, session, localInstanceID);
        dataOp.Insert(od);
      }
      else
      {
        throw new ArgumentException("Document is already tracked in offlinedocs: Document " + document.ID + " User: " + session.User.DisplayName + " Instance: " + localInstanceID);
      }
    }

    /// <summary>
    /// The row must already exist or ArgumentException is thrown. The stored version is replaced by
    /// newVersion, not incremented.
    /// </summary>
    internal void SyncUpdate(Session session, Document document, long newVersion, string localInstanceID)
    {
      DataOperation dataOp = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(offlinedocs.Columns.ITEMNUM, document.ID);
      whereClause.Add(offlinedocs.Columns.SYNCEDUSER, session.User.ID);
      whereClause.Add(offlinedocs.Columns.LOCALINSTANCEID, localInstanceID);

      offlinedocs od = dataOp.Select<offlinedocs>(whereClause);

      if (od == null)
      {
        throw new ArgumentException("Document is not tracked in offlinedocs: Document " + document.ID + " User: " + session.User.DisplayName + " Instance: " + localInstanceID);
      }

      UpdateOfflineDocsObject(od, session, newVersion);

      dataOp.Update(od, whereClause);
    }

    /// <summary>
    /// Takes the raw document ID rather than a Document object.
    /// </summary>
    internal void RemoveSyncMark(Session session, long document, string localInstanceID)
    {
      DataOperation dataOp = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(offlinedocs.Columns.ITEMNUM, document);
      whereClause.Add(offlinedocs.Columns.SYNCEDUSER, session.User.ID);
      whereClause.Add(offlinedocs.Columns.LOCALINSTANCEID, localInstanceID);
      dataOp.Delete<offlinedocs>(whereClause);
    }

    /// <summary>
    /// Null means untracked. True means the stored version is ahead of the caller's. Example:
    /// stored 4 with caller 3 gives true; stored 4 with caller 4 gives false.
    /// </summary>
    internal bool? RequiresUpdate(Session session, Document document, long version, string localInstanceID)
    {
      DataOperation dataOp = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(offlinedocs.Columns.ITEMNUM, document.ID);
      whereClause.Add(offlinedocs.Columns.SYNCEDUSER, session.User.ID);
      whereClause.Add(offlinedocs.Columns.LOCALINSTANCEID, localInstanceID);
      offlinedocs od = dataOp.Select<offlinedocs>(whereClause);
      if (od == null)
      {
        return null;
      }
      return (od.versionnum > version);
    }

    /// <summary>
    /// Returns the stored version as is, or null when no row exists for this user and instance.
    /// </summary>
    internal long? GetSyncVersion(Session session, Document document, string localInstanceID)
    {
      DataOperation dataOp = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(offlinedocs.Columns.ITEMNUM, document.ID);
      whereClause.Add(offlinedocs.Columns.SYNCEDUSER, session.User.ID);
      whereClause.Add(offlinedocs.Columns.LOCALINSTANCEID, localInstanceID);
      offlinedocs od = dataOp.Select<offlinedocs>(whereClause);
      if (od == null)
      {
        return null;
      }
      return od.versionnum;
    }

    #endregion Internal Methods
  }
}
