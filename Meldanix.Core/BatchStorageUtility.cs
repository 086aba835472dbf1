/*
 * Copies a source document's status and batch ID onto editor or storage properties, checks whether
 * a redaction may be stored, and carries batch membership and a modify-privilege override from a
 * source document to a newly created one. A new document joins the source's document set only when
 * its status and batch ID match the source's. If the source's Modify checks are overridden, a new
 * override key is created for the new document. That key goes to the first cached manual process
 * that holds the source, or otherwise to the session's security map list.
 */
using Meldanix.Common;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
  public class BatchStorageUtility
  {
    internal static void ApplyBatchInformation(Document source, DocumentEditor editor)
    {
      Guard.VerifyArgumentNotNull((object) source, nameof (source));
      Guard.VerifyArgumentNotNull((object) editor, nameof (editor));
      editor.DocumentProperties.DocumentStatus = source.Status;
      editor.BatchProperties.BatchID = source.BatchID;
    }

    internal static void ApplyBatchInformation(
      Document source,
      DocumentStorageProperties storageProperties)
    {
      Guard.VerifyArgumentNotNull((object) source, nameof (source));
      Guard.VerifyArgumentNotNull((object) storageProperties, nameof (storageProperties));
      storageProperties.DocumentProperties.DocumentStatus = source.Status;
      storageProperties.BatchProperties.BatchID = source.BatchID;
    }

    public static void ProcessNewlyCreatedDocument(
      Session session,
      Document source,
      Document newDocument)
    {
      Guard.VerifyArgumentNotNull((object) session, nameof (session));
      Guard.VerifyArgumentNotNull((object) source, nameof (source));
      Guard.VerifyArgumentNotNull((object) newDocument, nameof (newDocument));
      // Any difference in status or batch ID returns early, so the new document gets neither set
      // membership nor the privilege override.
      if (source.Status != newDocument.Status || source.BatchID != newDocument.BatchID)
        return;
      BatchDocumentSet.AddCoreDocumentToDocumentSet(session, newDocument, source);
      BatchStorageUtility.ApplyMapOverrideFromSourceToNewlyCreatedDocument(session, source, newDocument);
    }

    public static bool CanRedactionBeStored(Document document, out string errorMessage)
    {
      Guard.VerifyArgumentNotNull((object) document, nameof (document));
      // Refusal needs all three conditions: a redacted type is configured (ID not -1), the
      // original rendition is not overwritten, and the document is not Approved. For example,
      // RedactedDocumentTypeID 5 with overwrite off refuses unless the document is Approved.
      if (document.DocumentType.RedactedDocumentTypeID != -1L && !document.DocumentType.Options.OverwriteOriginalRendition && document.Status != DocumentStatus.Approved)
      {
        errorMessage = Strings.GetString("STR_UC_REDACTIONS_UNINDEXED");
        return false;
      }
      // On success the out message is empty, never null.
      errorMessage = string.Empty;
      return true;
    }

    private static void ApplyMapOverrideFromSourceToNewlyCreatedDocument(
      Session session,
      Document source,
      Document newDocument)
    {
      Guard.VerifyArgumentNotNull((object) session, nameof (session));
      Guard.VerifyArgumentNotNull((object) source, nameof (source));
      Guard.VerifyArgumentNotNull((object) newDocument, nameof (newDocument));
      // Without a Modify override on the source, nothing is granted to the new document.
      if (!session.Security.IsDocumentPrivilegeOverridden(source.ID, DocumentPrivilege.Modify))
        return;
      // The disposable key is not disposed here; it is handed to exactly one holder below.
      IDisposable securityMapKey = session.Security.OverrideDocumentPrivilegeChecks(newDocument.ID, DocumentPrivilege.Modify);
      if (BatchStorageUtility.TryAddSecurityMapKeyToAnyManualProcess(session, source, securityMapKey))
        return;
      // Fallback when no cached manual process contains the source.
      session.Security.AddKeyToSecurityMapList(securityMapKey);
    }

    private static bool TryAddSecurityMapKeyToAnyManualProcess(
      Session session,
      Document source,
      IDisposable securityMapKey)
    {
      // Processes are tried in this order, and the first one that holds the source receives the
      // key, so later ones are not consulted.
      List<CacheKey> cacheKeyList = new List<CacheKey>();
      cacheKeyList.Add(CacheKey.IndexProcess);
      cacheKeyList.Add(CacheKey.DocumentReviewProcess);
      cacheKeyList.Add(CacheKey.QAReviewProcess);
      cacheKeyList.Add(CacheKey.RescanProcess);
      cacheKeyList.Add(CacheKey.ImageQualityReviewProcess);
      cacheKeyList.Add(CacheKey.DocumentSeparationProcess);
      cacheKeyList.Add(CacheKey.DocumentPreparationProcess);
      foreach (CacheKey manualProcessCacheKey in cacheKeyList)
      {
        if (BatchStorageUtility.TryAddSecurityMapKeyToSpecificManualProcess(session, manualProcessCacheKey, source, securityMapKey))
          return true;
      }
      return false;
    }

    private static bool TryAddSecurityMapKeyToSpecificManualProcess(
      Session session,
      CacheKey manualProcessCacheKey,
      Document source,
      IDisposable securityMapKey)
    {
      // A cache miss, an item that is not a ManualProcessBase, or a process whose documents do not
      // include the source all return false.
      if (!(session.Cache.GetItem(manualProcessCacheKey) is ManualProcessBase manualProcessBase) || !manualProcessBase.GetProcessDocuments().Contains(source))
        return false;
      manualProcessBase.GrantedDocumentLevelClearanceList.Add(securityMapKey);
      return true;
    }
  }
}
