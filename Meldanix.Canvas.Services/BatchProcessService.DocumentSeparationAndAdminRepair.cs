/*
 * Serves the manual document separation and admin repair steps of batch processing, plus the
 * reverse keyset lookups used with them. Document separation reads documents for the batch held by
 * the session's current separation process, then reconciles the submitted document set and closes
 * or transitions the process. Admin repair has its own order of calls. StartAdminRepair starts or
 * reuses the process and records the lock attempts on the batch and its document sets.
 * GetDocumentsForAdminRepair returns nothing until a process exists, and EndAdminRepair completes
 * and clears that process. The three reverse keyset methods each find their configuration by the
 * queuenum, seqnum and keysetnum1 properties of a request element.
 */
using Meldanix.Canvas.Services.BatchScanningIndexing;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Scanning;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Canvas.Services
{
  internal partial class BatchProcessService : ServiceClassBase
  {
    /// <summary>
    /// Lists the documents of the batch in the session's current separation process, with page,
    /// rotation and status data, plus format flags and optional evaluators. Nothing is returned
    /// when no separation process is open or batchnum does not match its batch.
    /// </summary>
    [ServiceMethod("GetDocumentsForDocumentSeparation")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.Input)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.Input)]
    [ServiceParameter("evals", false, ServiceParameterDirection.Output)]
    [ServiceParameter("documents", false, ServiceParameterDirection.Output)]
    [ServiceParameter("batchHasPDFs", false, ServiceParameterDirection.Output)]
    [ServiceParameter("pdfsCantBeSplit", false, ServiceParameterDirection.Output)]
    [ServiceParameter("isValidStatus", false, ServiceParameterDirection.Output)]
    [ServiceParameter("containsIncorrectFormat", false, ServiceParameterDirection.Output)]
    private void GetDocumentsForDocumentSeparation()
    {
      ProcessServiceHelper processServiceHelper = new ProcessServiceHelper(this.Session);
      DocumentSeparationProcess separationProcess = processServiceHelper.CurrentDocumentSeparationProcess;
      if (separationProcess == null)
        return;
      long? nullable = separationProcess?.Batch.ID;
      long requestProperty1 = this.GetRequestProperty("batchnum", 0L);
      // The HasValue term makes a missing batch ID a mismatch. If batchnum is absent it defaults
      // to 0, and a null ID also gives 0 from GetValueOrDefault, but HasValue is false, so the
      // method still returns.
      if (!(nullable.GetValueOrDefault() == requestProperty1 & nullable.HasValue))
        return;
      BatchScan batch = separationProcess.Batch;
      if (batch == null)
        return;
      // Each document gets a soft-delete privilege override. The returned handle is not disposed
      // here but handed to the session's security map list, so the override outlives this call.
      foreach (Document document in (DataObjectResultsBase<Document>) batch.Documents)
      {
        IDisposable o = this.Session.Security.OverrideDocumentPrivilegeChecks(document.ID, DocumentPrivilege.SoftDelete);
        this.Session.Security.AddKeyToSecurityMapList(o);
      }
      long requestProperty2 = this.GetRequestProperty("statusStepID", 0L);
      // Security is overridden for all documents and system documents are excluded. Page counts,
      // rotation/flip values and status are loaded, while revision info is suppressed.
      GetDocumentOptionalProperties propertiesToLoad = new GetDocumentOptionalProperties()
      {
        GetImagesOnly = false,
        GetPageCount = true,
        SupressRevisionInfo = true,
        OverrideSecurityOnAllDocuments = true,
        GetSystemDocuments = false,
        GetPageRotationAndFlipValues = true,
        GetDocumentStatus = true,
        GetDocumentsForDocumentSeparation = true
      };
      // Rescan info is loaded only when the batch is in restricted QA rescan status and its scan
      // queue also has that option set.
      if (batch.Status == BatchStatus.RestrictedQARescan && batch.ScanQueue.RestrictedQARescan)
        propertiesToLoad.GetRescanInfo = true;
      // The null-conditional chain falls back to false through GetValueOrDefault, so isValidStatus
      // is always a boolean.
      SoaResponse.AddParameter("isValidStatus", (processServiceHelper?.CurrentDocumentSeparationProcess?.IsValidStatus(BatchDocumentAction.DocumentSeparation)).GetValueOrDefault());
      GetDocumentsResult documentsByBatch = processServiceHelper.GetDocumentsByBatch(propertiesToLoad, ManualProcess.DocumentSeparation);
      // statusStepID defaults to 0, so evaluators are added only when a positive step ID is sent.
      if (requestProperty2 > 0L)
        this.SoaResponse.AddParameter("evals", (ServiceObject) processServiceHelper.GetEvaluators(ManualProcess.DocumentSeparation, requestProperty2));
      this.SoaResponse.AddParameter("documents", (ServiceObject) documentsByBatch.DocumentList);
      this.SoaResponse.AddParameter("batchHasPDFs", documentsByBatch.BatchContainsPDFs);
      this.SoaResponse.AddParameter("pdfsCantBeSplit", documentsByBatch.CannotSplitPDFsInBatch);
      this.SoaResponse.AddParameter("containsIncorrectFormat", documentsByBatch.ContainsIncorrectFormat);
      // The audit entry is written only on the full path, after every output parameter is set.
      ScanningLogAuditEntry.LogBatchAction((IBatch) batch, ScanningLogAuditEntry.Actions.OpenDocumentSeparation);
    }

    /// <summary>
    /// Optionally reconciles the process's document set with the IDs the client sends, then closes
    /// the separation process and reports the resulting batch status. It does nothing when batchnum
    /// does not match the current process's batch.
    /// </summary>
    [ServiceMethod("EndBatchDocumentSeparation")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.Input)]
    [ServiceParameter("docIds", false, ServiceParameterDirection.Input)]
    [ServiceParameter("transition", false, ServiceParameterDirection.Input)]
    [ServiceParameter("docIDsInSet", false, ServiceParameterDirection.Input)]
    [ServiceParameter("batchStatus", false, ServiceParameterDirection.Output)]
    public void EndBatchDocumentSeparation()
    {
      ProcessServiceHelper processServiceHelper = new ProcessServiceHelper(this.Session);
      long? id = processServiceHelper.CurrentDocumentSeparationProcess?.Batch?.ID;
      long requestProperty = this.GetRequestProperty("batchnum", 0L);
      if (!(id.GetValueOrDefault() == requestProperty & id.HasValue))
        return;
      BatchScan batch = processServiceHelper.CurrentDocumentSeparationProcess.Batch;
      // Reconciliation runs only when docIDsInSet is present in the request. An empty value still
      // reconciles, using an empty list.
      if (batch != null && this.IsSpecified("docIDsInSet"))
      {
        string requestProperty1 = this.GetRequestProperty("docIDsInSet", string.Empty);
        List<long> longList = new List<long>();
        if (!string.IsNullOrEmpty(requestProperty1))
        {
          // The value is a comma-separated ID list, and entries that fail to parse are dropped.
          // Example: "12, 7,x" gives [12, 7], because long.TryParse accepts surrounding whitespace
          // by default and skips "x".
          foreach (string s in ((IEnumerable<string>) requestProperty1.Split(new char[1]
          {
            ','
          })).ToList<string>())
          {
            long result;
            if (long.TryParse(s, out result))
              longList.Add(result);
          }
        }
        processServiceHelper.CurrentDocumentSeparationProcess?.ReconcileDocSetWithBatch((IEnumerable<long>) longList);
      }
      // A transition is requested only when the batch exists and the client sets transition. The
      // close happens either way.
      bool requestProperty2 = batch != null && this.GetRequestProperty("transition", false);
      this.SoaResponse.AddParameter("batchStatus", (object) processServiceHelper.CloseAndTransitionProcess(ManualProcess.DocumentSeparation, requestProperty2, false));
    }

    /// <summary>
    /// Requires the AdminRepair privilege and otherwise returns no output. Starts an admin repair
    /// process for the batch if none exists, or checks that the existing one is for the same batch.
    /// It then tries to lock the batch and each of its document sets, and returns one element per
    /// distinct lock.
    /// </summary>
    [ServiceMethod("StartAdminRepair")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.Input)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.Input)]
    [ServiceParameter("lockableItems", false, ServiceParameterDirection.Output)]
    private void StartAdminRepair()
    {
      if (!User.AccessPermissions(this.Session, ClientPrivilege.AdminRepair))
        return;
      long requestProperty = this.GetRequestProperty("batchnum", 0L);
      // An unknown batch number leaves batchScan null, and the response then carries an empty
      // LockableItems list.
      BatchScan batchScan = BatchScan.FromID(this.Session, requestProperty);
      ElementList eValue = new ElementList("LockableItems");
      // Holds the lock key IDs already reported, so a lock shared by several items is listed only
      // once.
      HashSet<long> longSet = new HashSet<long>();
      if (batchScan != null)
      {
        ProcessServiceHelper processServiceHelper = new ProcessServiceHelper(this.Session);
        // An existing process for another batch causes a throw, so one session repairs only one
        // batch at a time.
        if (processServiceHelper.CurrentAdminRepairProcess == null)
        {
          long requestProperty1 = this.GetRequestProperty("statusStepID", 0L);
          processServiceHelper.StartProcess(ManualProcess.AdminRepair, requestProperty, requestProperty1);
        }
        else if (!processServiceHelper.CurrentAdminRepairProcess.CheckBatchID(requestProperty))
          throw new InvalidOperationException("The batch ID is different from that of the current Admin Repair process.");
        BatchLockStatus lockStatus;
        // TryLock reports whether this session got the lock. lockStatus describes the lock either
        // way, so the client can see who holds it when the attempt fails.
        bool flag = batchScan.TryLock(LockType.Process, out lockStatus);
        Element lockableItemElement1 = this.GetLockableItemElement("Batch", batchScan.ID, flag, lockStatus.LockableItem);
        eValue.Add((IElement) lockableItemElement1);
        // The batch lock's key is added first, so a document set whose lock has the same key is
        // not listed a second time.
        longSet.Add((long) lockStatus.LockableItem.KeyID);
        // These lock fields are replaced on every call, so repeat calls for the same batch keep
        // only the latest attempts.
        processServiceHelper.CurrentAdminRepairProcess.BatchLock = new KeyValuePair<bool, LockableItem>(flag, lockStatus.LockableItem);
        processServiceHelper.CurrentAdminRepairProcess.DocumentSetLocks = new List<KeyValuePair<bool, LockableItem>>();
        processServiceHelper.CurrentAdminRepairProcess.DocumentSetList = BatchDocumentSet.GetBatchDocSetsByBatchId(this.Session, batchScan.ID);
        foreach (BatchDocumentSet batchDocumentSet in processServiceHelper.CurrentAdminRepairProcess.DocumentSetList)
        {
          LockableItem lockableItem;
          bool lockAcquired = batchDocumentSet.TryLock(this.Session, out lockableItem);
          // Every attempt is recorded on the process at 155, but only the first item with a given
          // key ID is added to the response.
          if (longSet.Add((long) lockableItem.KeyID))
          {
            Element lockableItemElement2 = this.GetLockableItemElement("DocumentSet", batchDocumentSet.DocumentSetID, lockAcquired, lockableItem);
            eValue.Add((IElement) lockableItemElement2);
          }
          processServiceHelper.CurrentAdminRepairProcess.DocumentSetLocks.Add(new KeyValuePair<bool, LockableItem>(lockAcquired, lockableItem));
        }
      }
      this.SoaResponse.AddParameter("lockableItems", (ServiceObject) eValue);
    }

    /// <summary>
    /// Builds the client view of one lock attempt: the item's ID, the lock's status, type, holder
    /// and time, and whether this call acquired it. LockUserName is null when no user is found for
    /// the lock's UserID.
    /// </summary>
    private Element GetLockableItemElement(
      string elementType,
      long id,
      bool lockAcquired,
      LockableItem lockItem)
    {
      return new Element(elementType)
      {
        ["ID"] = (object) id,
        ["LockStatus"] = (object) lockItem.LockStatus,
        ["LockType"] = (object) lockItem.LockType,
        ["LockUserID"] = (object) lockItem.UserID,
        ["LockUserName"] = (object) User.FromID(this.Session.DataSourceName, lockItem.UserID)?.Name,
        ["LockTime"] = (object) lockItem.LockTime,
        ["LockAcquired"] = (object) lockAcquired
      };
    }

    /// <summary>
    /// Returns the documents under repair, but only when an admin repair process exists and its
    /// batch's scan queue is displayed for this user's workstation. A batch number that differs
    /// from the process's batch causes a throw.
    /// </summary>
    [ServiceMethod("GetDocumentsForAdminRepair")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.Input)]
    [ServiceParameter("documents", false, ServiceParameterDirection.Output)]
    private void GetDocumentsForAdminRepair()
    {
      ProcessServiceHelper processServiceHelper = new ProcessServiceHelper(this.Session);
      AdminRepairProcess adminRepairProcess = processServiceHelper.CurrentAdminRepairProcess;
      if (adminRepairProcess == null)
        return;
      ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(this.Session);
      if (!scanQueues.ContainsID(adminRepairProcess.Batch.ScanQueue.ID))
        return;
      long requestProperty = this.GetRequestProperty("batchnum", 0L);
      if (!processServiceHelper.CurrentAdminRepairProcess.CheckBatchID(requestProperty))
        throw new InvalidOperationException("The batch ID is different from that of the current Admin Repair process.");
      // Locks are obtained through the process before any documents are read.
      adminRepairProcess.ObtainLocks();
      GetDocumentOptionalProperties propertiesToLoad = new GetDocumentOptionalProperties()
      {
        GetPageCount = false,
        GetDocumentStatus = false,
        SupressRevisionInfo = false,
        GetSystemDocuments = false,
        GetMedicalRecordDocChart = false,
        GetUnidentifiedDocumentsOnly = false,
        GetIndexingDocumentsOnly = false
      };
      // If the process is tied to a single document set, only that set's documents are read.
      // Otherwise the whole batch is read by number.
      GetDocumentsResult documentsResult = adminRepairProcess.BatchDocumentSet != null ? processServiceHelper.GetDocumentsByBatchDocumentSetID(adminRepairProcess.BatchDocumentSet.DocumentSetID, propertiesToLoad, -1L, adminRepairProcess.Batch, ManualProcess.AdminRepair) : processServiceHelper.GetDocumentsByBatch(propertiesToLoad, ManualProcess.AdminRepair, requestProperty, -1L);
      this.SoaResponse.AddParameter("documents", (ServiceObject) documentsResult.DocumentList);
    }

    /// <summary>
    /// Completes the current admin repair, stops the process and clears it. Clearing it lets the
    /// next StartAdminRepair begin a new process instead of checking against this one.
    /// </summary>
    [ServiceMethod("EndAdminRepair")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.Input)]
    [ServiceParameter("adminRepair", true, ServiceParameterDirection.Input)]
    public void EndAdminRepair()
    {
      ProcessServiceHelper processServiceHelper = new ProcessServiceHelper(this.Session);
      // The adminRepair flag is passed to Complete. The batch number is checked only when the flag
      // is true.
      bool requestProperty = this.GetRequestProperty("adminRepair", false);
      if (requestProperty)
      {
        long requestProperty1 = this.GetRequestProperty("batchnum", 0L);
        if (!processServiceHelper.CurrentAdminRepairProcess.CheckBatchID(requestProperty1))
          throw new InvalidOperationException("The batch ID is different from that of the current Admin Repair process.");
      }
      processServiceHelper.CurrentAdminRepairProcess?.Complete(requestProperty);
      processServiceHelper.StopProcess(ManualProcess.AdminRepair, (ElementList) null, 0L, 0L, false, false);
      processServiceHelper.CurrentAdminRepairProcess = (AdminRepairProcess) null;
    }

    /// <summary>
    /// Returns the reverse keyset lookup configurations for a document type, filtered by display
    /// context and context ID. An unknown dtId throws an ArgumentException.
    /// </summary>
    [ServiceMethod("GetRevKSLookupConfigForDocType")]
    [ServiceParameter("dtId", true, ServiceParameterDirection.Input)]
    [ServiceParameter("context", true, ServiceParameterDirection.Input)]
    [ServiceParameter("contextId", true, ServiceParameterDirection.Input)]
    [ServiceParameter("revKSLookupConfigs", true, ServiceParameterDirection.Output)]
    internal void GetRevKSLookupConfigForDocType()
    {
      long requestProperty1 = this.GetRequestProperty("dtId", 0L);
      long requestProperty2 = this.GetRequestProperty("context", 0L);
      long requestProperty3 = this.GetRequestProperty("contextId", 0L);
      DocumentType fromId = DocumentType.GetDocumentTypes(this.Session).Find(requestProperty1);
      if (fromId == null)
        throw new ArgumentException("itemtype", "itemtype not found");
      // The numeric context parameter is cast straight to KeywordDisplayContext.
      ReverseKeysetLookupConfigurationList configurations = ReverseKeysetLookupConfiguration.GetReverseKeysetLookupConfigurations(this.Session.DataSourceName, fromId, (KeywordDisplayContext) requestProperty2, requestProperty3);
      this.SoaResponse.AddParameter("revKSLookupConfigs", (ServiceObject) BatchProcessService._reverseKeysetLookupConfigSerializer.CreateElementList((IEnumerable<ReverseKeysetLookupConfiguration>) configurations));
    }

    /// <summary>
    /// Returns the primary keyset's keyword types in the order the lookup configuration gives for
    /// its search fields. Types that have a column but are not search keywords are left out.
    /// </summary>
    [ServiceMethod("GetRevKSLookupConfigKeywords")]
    [ServiceParameter("revKSLookupConfig", true, ServiceParameterDirection.Input)]
    [ServiceParameter("keywords", false, ServiceParameterDirection.Output)]
    internal void GetRevKSLookupConfigKeywords()
    {
      Element requestProperty = this.GetRequestProperty("revKSLookupConfig", (Element) null);
      if (requestProperty == null)
        throw new ArgumentException("revKSLookupConfig", "revKSLookupConfig cannot be null");
      // Find returns the first configuration matching all three properties, and each property is
      // converted to long for every candidate.
      ReverseKeysetLookupConfiguration revKSLookupConfig = ReverseKeysetLookupConfiguration.GetReverseKeysetLookupConfigurations(this.Session.DataSourceName).Find((Predicate<ReverseKeysetLookupConfiguration>) (revKSLookup => revKSLookup.ScanQueueID == Convert.ToInt64(requestProperty.GetProperty("queuenum")) && revKSLookup.SequenceNumber == Convert.ToInt64(requestProperty.GetProperty("seqnum")) && revKSLookup.PrimaryKeysetID == Convert.ToInt64(requestProperty.GetProperty("keysetnum1"))));
      Keyset fromId = Keyset.GetKeysets(this.Session.DataSourceName).Find(revKSLookupConfig.PrimaryKeysetID);
      if (fromId == null)
        return;
      ElementList eValue = new ElementList("keywords");
      // The sort key orders the output. Search keywords use their column's sequence number. Types
      // without any column get keys from the keyset's type count upward, in keyset order, so they
      // come after configured ones with smaller sequence numbers.
      SortedList<long, KeywordType> sortedList = new SortedList<long, KeywordType>();
      int num = 0;
      foreach (KeywordType keywordType in (DataObjectListBase<KeywordType>) fromId.KeywordTypes)
      {
        bool flag = false;
        foreach (ReverseKeysetLookupColumn lookupColumn in (DataObjectListBase<ReverseKeysetLookupColumn>) revKSLookupConfig.LookupColumns)
        {
          if (lookupColumn.KeywordTypeID == keywordType.ID)
          {
            if (lookupColumn.IsSearchKeyword)
              sortedList.Add(lookupColumn.SequenceNumber, keywordType);
            flag = true;
            break;
          }
        }
        if (!flag)
        {
          // Example: a keyset has types A, B and C. A is a search column with sequence 2, B has a
          // non-search column, and C has no column. Keys are A→2 and C→3+0=3, so the output is A,
          // C. SortedList.Add throws on a key already present.
          sortedList.Add((long) (((DataObjectListBase<KeywordType>) fromId.KeywordTypes).Count + num), keywordType);
          ++num;
        }
      }
      foreach (KeyValuePair<long, KeywordType> keyValuePair in sortedList)
      {
        Element element = BatchProcessService._keywordTypeSerializer.CreateElement(keyValuePair.Value);
        eValue.AddFast((IElement) element);
      }
      this.SoaResponse.AddParameter("keywords", (ServiceObject) eValue);
    }

    /// <summary>
    /// Runs a keyset search with the client's keywords and returns the matching keyword sets. When
    /// rows are found, it also returns the display columns, the last and first name keyword type
    /// IDs and the keyset's primary keyword type ID.
    /// </summary>
    [ServiceMethod("GetReverseKeysets")]
    [ServiceParameter("ksId", true, ServiceParameterDirection.Input)]
    [ServiceParameter("keywords", true, ServiceParameterDirection.Input)]
    [ServiceParameter("revKSLookupConfig", true, ServiceParameterDirection.Input)]
    [ServiceParameter("allowExpensiveQuery", false, ServiceParameterDirection.Input)]
    [ServiceParameter("columns", false, ServiceParameterDirection.Output)]
    [ServiceParameter("priId", false, ServiceParameterDirection.Output)]
    [ServiceParameter("KeywordSets", false, ServiceParameterDirection.Output)]
    [ServiceParameter("lastNameKTId", false, ServiceParameterDirection.Output)]
    [ServiceParameter("firstNameKTId", false, ServiceParameterDirection.Output)]
    [ServiceParameter("resultLimitExceeded", false, ServiceParameterDirection.Output)]
    [ServiceParameter("chkExcls", false, ServiceParameterDirection.Output)]
    internal void GetReverseKeysets()
    {
      Keyset keyset = Keyset.GetKeysets(this.Session.DataSourceName).Find(this.GetRequestProperty("ksId", 0L));
      Meldanix.Common.Core.Keywords.KeywordList keywordListFromElementList = BatchProcessService.GetKeywordListFromElementList(this.Session, this.SoaRequest.Parameters.AccessList("keywords") as ElementList);
      Element requestProperty = this.GetRequestProperty("revKSLookupConfig", (Element) null);
      if (requestProperty == null)
        throw new ArgumentException("revKSLookupConfig", "revKSLookupConfig cannot be null");
      ReverseKeysetLookupConfiguration lookupConfiguration = ReverseKeysetLookupConfiguration.GetReverseKeysetLookupConfigurations(this.Session.DataSourceName).Find((Predicate<ReverseKeysetLookupConfiguration>) (revKSLookup => revKSLookup.ScanQueueID == Convert.ToInt64(requestProperty.GetProperty("queuenum")) && revKSLookup.SequenceNumber == Convert.ToInt64(requestProperty.GetProperty("seqnum")) && revKSLookup.PrimaryKeysetID == Convert.ToInt64(requestProperty.GetProperty("keysetnum1"))));
      ReverseKeysetLookupExclusionList configurations = ReverseKeysetLookupExclusion.GetReverseKeysetLookupExclusions(this.Session.DataSourceName);
      // hasExclusions is true only when the exclusion list exists and has at least one entry.
      int anyExclusions = configurations != null ? (configurations.Count > 0 ? 1 : 0) : 0;
      bool hasExclusions = anyExclusions != 0;
      bool hasRows = false;
      bool allowExpensiveQuery = this.GetRequestProperty("allowExpensiveQuery", false);
      // Keysets that are not standard, chart, medical record or master patient index based always
      // skip the count limit.
      if (!keyset.Standard && !keyset.ChartBased && !keyset.MedicalRecordBased && !keyset.MasterPatientIndexBased)
        allowExpensiveQuery = true;
      // When the limit applies and the count exceeds 200, only resultLimitExceeded is returned and
      // the search itself never runs.
      if (!allowExpensiveQuery && keyset.CountResults(this.Session, keywordListFromElementList, true) > 200L)
      {
        this.SoaResponse.AddParameter("resultLimitExceeded", true);
      }
      else
      {
        // The results are converted inside the using block, so they are disposed before the column
        // setup below.
        using (KeysetDataResults keysetDataResults = keyset.FindData(this.Session, keywordListFromElementList, true))
        {
          this.SoaResponse.AddParameter("chkExcls", hasExclusions);
          ElementList listFromKeysetDataResults = this.ElementListFromKeysetDataResults(keysetDataResults);
          hasRows = ((ServiceObjectList<Element>) listFromKeysetDataResults).Count > 0;
          this.SoaResponse.AddParameter("KeywordSets", (ServiceObject) listFromKeysetDataResults);
        }
        // With no rows, only chkExcls and KeywordSets are returned, and the column and ID outputs
        // are left out.
        if (!hasRows)
          return;
        // -1 is returned when no result column is marked for the name searches. If several columns
        // are marked, the last one in column order wins.
        long lastNameKeywordTypeId = Convert.ToInt64(-1);
        long firstNameKeywordTypeId = Convert.ToInt64(-1);
        DisplayColumnList displayColumnList = new DisplayColumnList();
        foreach (ReverseKeysetLookupColumn lookupColumn in (DataObjectListBase<ReverseKeysetLookupColumn>) lookupConfiguration.LookupColumns)
        {
          if (lookupColumn.IsResultKeyword)
          {
            KeywordType fromID = KeywordType.FromID(this.Session.DataSourceName, lookupColumn.KeywordTypeID);
            ((ElementList) displayColumnList).Add((IElement) new DisplayColumn(fromID.NameLocalized, fromID.NameLocalized, lookupColumn.ColumnWidth != 0L ? lookupColumn.ColumnWidth : 100L, fromID.IsDate(), fromID.IsDateTime(), false, false, false, false, false, false));
            if (lookupColumn.IsLastNameExtendedSearch)
              lastNameKeywordTypeId = lookupColumn.KeywordTypeID;
            if (lookupColumn.IsFirstNameExtendedSearch)
              firstNameKeywordTypeId = lookupColumn.KeywordTypeID;
          }
        }
        // When the configuration has no result columns, every keyword type of the keyset becomes a
        // column of width 100. Only the date-time flag is set from the data type, and the date
        // flag stays false.
        if (((ServiceObjectList<Element>) displayColumnList).Count == 0)
        {
          foreach (KeywordType keywordType in (DataObjectListBase<KeywordType>) keyset.KeywordTypes)
            ((ElementList) displayColumnList).Add((IElement) new DisplayColumn(keywordType.NameLocalized, keywordType.NameLocalized, 100L, false, keywordType.DataType == KeywordDataType.DateTime, false, false, false, false, false, false));
        }
        this.SoaResponse.AddParameter("columns", (ServiceObject) displayColumnList);
        this.SoaResponse.AddParameter("lastNameKTId", lastNameKeywordTypeId);
        this.SoaResponse.AddParameter("firstNameKTId", firstNameKeywordTypeId);
        this.SoaResponse.AddParameter("priId", keyset.PrimaryKeywordTypeID);
      }
    }

    /// <summary>
    /// Returns the exclusions that belong to the lookup configuration named in the request. An
    /// exclusion matches on the configuration's scan queue, its primary keyset and its sequence
    /// number, which is compared with the exclusion's parent sequence number.
    /// </summary>
    [ServiceMethod("GetRevKSLookupExclusions")]
    [ServiceParameter("revKSLookupConfig", true, ServiceParameterDirection.Input)]
    [ServiceParameter("revKSLookupExclusions", true, ServiceParameterDirection.Output)]
    internal void GetRevKSLookupExclusions()
    {
      Element requestProperty = this.GetRequestProperty("revKSLookupConfig", (Element) null);
      if (requestProperty == null)
        throw new ArgumentException("revKSLookupConfig", "revKSLookupConfig cannot be null");
      ReverseKeysetLookupConfiguration keysetLookupConfiguration = ReverseKeysetLookupConfiguration.GetReverseKeysetLookupConfigurations(this.Session.DataSourceName).Find((Predicate<ReverseKeysetLookupConfiguration>) (revKSLookup => revKSLookup.ScanQueueID == Convert.ToInt64(requestProperty.GetProperty("queuenum")) && revKSLookup.SequenceNumber == Convert.ToInt64(requestProperty.GetProperty("seqnum")) && revKSLookup.PrimaryKeysetID == Convert.ToInt64(requestProperty.GetProperty("keysetnum1"))));
      ReverseKeysetLookupExclusionList exclusions1 = new ReverseKeysetLookupExclusionList();
      foreach (ReverseKeysetLookupExclusion exclusions2 in (DataObjectListBase<ReverseKeysetLookupExclusion>) ReverseKeysetLookupExclusion.GetReverseKeysetLookupExclusions(this.Session.DataSourceName))
      {
        if (exclusions2.ScanQueueID == keysetLookupConfiguration.ScanQueueID && exclusions2.KeysetID == keysetLookupConfiguration.PrimaryKeysetID && exclusions2.ParentSequenceNumber == keysetLookupConfiguration.SequenceNumber)
          ((DataObjectListBase<ReverseKeysetLookupExclusion>) exclusions1).Add(exclusions2);
      }
      this.SoaResponse.AddParameter("revKSLookupExclusions", (ServiceObject) BatchProcessService._reverseKeysetLookupExclusionSerializer.CreateElementList((IEnumerable<ReverseKeysetLookupExclusion>) exclusions1));
    }
  }
}
