using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Common;
using Meldanix.Localization;

namespace Meldanix.Core.Disconnected
{
  /// <summary>
  /// Provides offline synchronization support at the document level
  /// </summary>
  public static class OfflineDocumentUtility
  {
    #region Events

    internal static void DocumentEventHandler(Session session,
                                              Document document,
                                              EventManager.DocumentEventType eventType,
                                              EventManager.DocumentEventFlags flags,
                                              EventManager.DocumentEventProperties properties)
    {
      // A data access object is made per event, bound to the session's data source.
      OfflineDocumentDataAccess dataAccess = new OfflineDocumentDataAccess(session.DataSourceName);

      // Always mark the document as updated.
      dataAccess.CoreUpdate(session, document);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Marks a document as ready to be synchronized.
    /// Subsequent modifications to the document (add/remove pages, modify keywords,
    /// etc) will result in the document on the server being out of sync with the
    /// document in the offline device.
    /// </summary>
    /// <param name="session">The session object</param>
    /// <param name="document">The document to mark as ready for syncronization</param>
    /// <param name="offlineDatabaseId">The identifier of the offline database</param>
    /// <returns>The document's current version.</returns>
    public static long MarkDocumentForSynchronization(Session session, Document document, string offlineDatabaseId)
    {
      OfflineDocumentDataAccess dataAccess = new OfflineDocumentDataAccess(session.DataSourceName);
      return dataAccess.MarkDocumentForSyncing(session, document, offlineDatabaseId);
    }

    /// <summary>
    /// Updates the offline version of the document to track the newVersion
    /// </summary>
    /// <param name="session">The session object</param>
    /// <param name="document">The document to sync</param>
    /// <param name="newVersion">The new version</param>
    /// <param name="offlineDatabaseId">The identifier of the offline database</param>
    public static void UpdateDocumentForSynchronization(Session session, Document document, long newVersion, string offlineDatabaseId)
    {
      OfflineDocumentDataAccess dataAccess = new OfflineDocumentDataAccess(session.DataSourceName);
      dataAccess.SyncUpdate(session, document, newVersion, offlineDatabaseId);
    }

    /// <summary>
    /// Removes the document from the synchronization tracking table for 
    /// the session's user
    /// </summary>
    /// <param name="session">The session object</param>
    /// <param name="document">The document to remove</param>
    /// <param name="offlineDatabaseId">The identifier of the offline database</param>
    public static void RemoveDocumentFromSynchronization(Session session, long document, string offlineDatabaseId)
    {
      OfflineDocumentDataAccess dataAccess = new OfflineDocumentDataAccess(session.DataSourceName);
      dataAccess.RemoveSyncMark(session, document, offlineDatabaseId);
    }

    /// <summary>
    /// Determines if the live source document has remained in sync
    /// with the provided version number.
    /// </summary>
    /// <param name="session">The session object</param>
    /// <param name="document">The document</param>
    /// <param name="version">The version</param>
    /// <param name="offlineDatabaseId">The identifier of the offline database</param>
    /// <returns>
    /// null = not marked for update yet, false = document is in sync, true = document has
    /// been updated by other users and should be resynced before it is archived.
    /// </returns>
    public static bool? DocumentRequiresSyncUpdate(Session session, Document document, long version, string offlineDatabaseId)
    {
      OfflineDocumentDataAccess dataAccess = new OfflineDocumentDataAccess(session.DataSourceName);
      return dataAccess.RequiresUpdate(session, document, version, offlineDatabaseId);
    }

    /// <summary>
    /// Returns the source documents version number,  if the source document has
    /// not been marked for syncing, returns null.
    /// </summary>
    /// <param name="session">The session object</param>
    /// <param name="document">The document</param>
    /// <param name="offlineDatabaseId">The identifier of the offline database</param>
    /// <returns>
    /// null if the document is not marked for sync <br/>
    /// the tracked sync version otherwise
    /// </returns>
    public static long? GetOfflineDocumentVersion(Session session, Document document, string offlineDatabaseId)
    {
      OfflineDocumentDataAccess dataAccess = new OfflineDocumentDataAccess(session.DataSourceName);
      return dataAccess.GetSyncVersion(session, document, offlineDatabaseId);
    }

    /// <summary>
    /// Verifies that the offline copy is in sync with the existing copy
    /// </summary>
    /// <exception cref="OfflineVersionIsGreaterThanSpecifiedVersionException">
    /// Thrown when the offline copy is different than the version specified
    /// </exception>
    public static void CheckOfflineVersion(Session session, Document document, long version, string offlineDatabaseId)
    {
      // An untracked document (null) counts as not needing an update, so no exception is thrown
      // for it.
      if (DocumentRequiresSyncUpdate(session, document, version, offlineDatabaseId).GetValueOrDefault())
      {
        throw new OfflineVersionIsGreaterThanSpecifiedVersionException(
          "Version Mismatch, please resync.");
      }
    }
    #endregion Public Methods
  }

  /// <summary>
  /// Thrown when a version mismatch is occured
  /// </summary>
  public class OfflineVersionIsGreaterThanSpecifiedVersionException : MeldanixException
  {
    #region Constructor and Destructor
    /// <summary>
    /// Carries the fixed error code OFFLINE_VERSION_MISMATCH so callers can tell this failure apart
    /// from other errors.
    /// </summary>
    public OfflineVersionIsGreaterThanSpecifiedVersionException(string msg)
      : base(msg, "OFFLINE_VERSION_MISMATCH", 0)
    {
    }

    #endregion // Constructor and Destructor
  }
}
