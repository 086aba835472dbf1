/*
 * Reads and writes status-step rows and their linked records for one data source, and turns query
 * rows into BatchDocumentStep objects. Every query is a static IQuery built once when the type
 * loads, and each one runs through a fresh data operation from NewDataOperation. Several queries
 * join user-group link rows, so their results hold only steps tied to a group of a given user.
 * Step settings are kept in a separate blob table. Read methods load them by the step's OBBlobID
 * through the static GetSettings. SaveStatusQueue writes them through SaveSettings before it
 * inserts or updates the step row, so a newly created blob ID is stored in that row.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Meldanix.Core.Scanning.Data
{
  /// <summary>
  /// Builds on DataAccessBase, which supplies the DataSourceName and NewDataOperation members used
  /// throughout this class.
  /// </summary>
  public class StatusStepDataAccess : DataAccessBase, IStatusStepDataAccess
  {
    /// <summary>
    /// An instance made here has no session. Methods that read _session.User need the Session
    /// constructor; the rest work on either kind of instance.
    /// </summary>
    public StatusStepDataAccess(string datasourceName)
      : base(datasourceName)
    {
    }

    /// <summary>
    /// Takes the data source from the session and keeps the session for the current user's ID and
    /// for OnSessionAttach.
    /// </summary>
    public StatusStepDataAccess(Session session)
      : base(session.DataSourceName)
    {
      this._session = session;
    }

    /// <summary>
    /// Maps each statusstep row whose SCANPROCESSXSQNUM equals scanProcessID directly into a step.
    /// Unlike most other step readers here, it does not call GetSettings.
    /// </summary>
    public IEnumerable<BatchDocumentStep> GetStepsByScanProcessID(long scanProcessID) => (IEnumerable<BatchDocumentStep>) StatusStepDataAccess._getStepsByScanProcessIDQuery.ExecuteListAs<DataObjectList<BatchDocumentStep>>(this.NewDataOperation(), scanProcessID);

    /// <summary>
    /// Groups the session user's allowed steps across the given scan queues by action number.
    /// BatchDataUtilities.Chunk splits the IDs into batches and runs one query per batch. Every
    /// batch adds into the same dictionary, so steps from all batches merge under one key per
    /// action. getSubStatusSteps has an effect only when getDocSetCounts is true.
    /// </summary>
    public Dictionary<long, List<BatchDocumentStep>> GetAllowedDocStepsInAllProcessesByUser(
      List<long> scanQueueIDs,
      bool getDocSetCounts,
      bool getSubStatusSteps)
    {
      // Shared accumulator: each batch's rows are appended here, keyed by action number.
      Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps = new Dictionary<long, List<BatchDocumentStep>>();
      foreach (List<long> source in BatchDataUtilities.Chunk<long>((IEnumerable<long>) scanQueueIDs))
        this.GetAllowedDocStepsInAllProcessesByUser((IEnumerable<long>) source, actionWiseDocSteps, getDocSetCounts, getSubStatusSteps);
      return actionWiseDocSteps;
    }

    /// <summary>
    /// Picks one of three loaders: counts with sub-steps, counts only, or no counts. When counts
    /// are off, getSubStatusSteps is ignored and no sub-steps are added.
    /// </summary>
    private void GetAllowedDocStepsInAllProcessesByUser(
      IEnumerable<long> scanQueueIDs,
      Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps,
      bool getDocSetCounts,
      bool getSubStatusSteps)
    {
      if (getDocSetCounts)
      {
        if (getSubStatusSteps)
          this.GetAllowedDocStepsAndSubStepsInAllProcessesByUserWithCounts(scanQueueIDs, actionWiseDocSteps);
        else
          this.GetAllowedDocStepsInAllProcessesByUserWithCounts(scanQueueIDs, actionWiseDocSteps);
      }
      else
        this.GetAllowedDocStepsInAllProcessesByUserWithoutCounts(scanQueueIDs, actionWiseDocSteps);
    }

    /// <summary>
    /// Runs the counting query for one batch and builds one BatchDocumentStep per result row. The
    /// query left-joins itemdataxstatus, so a step with no item rows is not dropped by that join.
    /// </summary>
    private void GetAllowedDocStepsInAllProcessesByUserWithCounts(
      IEnumerable<long> scanQueueIDs,
      Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps)
    {
      // An empty batch returns before any query is sent, so no empty IN list is ever built.
      if (!scanQueueIDs.Any<long>())
        return;
      // Parameters bind in query order: first the session user's ID against USERNUM, then the
      // batch as the IN list on SCANQUEUENUM.
      foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(StatusStepDataAccess._getAllDocStepsForUserWithCountsQuery, this.NewDataOperation(), this._session.User.ID, new InClauseList((IEnumerable) scanQueueIDs)))
      {
        statusstep statusStep = aggregateDataObject.GetDataObject<statusstep>();
        itemdataxstatus itemStatus = aggregateDataObject.GetDataObject<itemdataxstatus>();
        scanprocessxsq scanProcess = aggregateDataObject.GetDataObject<scanprocessxsq>();
        BatchDocumentStep batchDocumentStep = new BatchDocumentStep(statusStep);
        // active is stored as a number. Only the value 1 marks the owning process as active; any
        // other value gives false.
        batchDocumentStep.ActiveStep = scanProcess.active == 1L;
        batchDocumentStep.ScanQueueID = scanProcess.scanqueuenum;
        // BatchCount is the number of distinct DOCUMENTSETNUM values among the itemdataxstatus
        // rows joined to this step in the row.
        batchDocumentStep.BatchCount = aggregateDataObject.GetSqlDistinctCount(itemdataxstatus.Columns.DOCUMENTSETNUM, (string) null).Value;
        List<BatchDocumentStep> batchDocumentStepList = (List<BatchDocumentStep>) null;
        // Appends to the action's list if one exists, otherwise starts a new list. For example,
        // two rows with Action 5 and one row with Action 7 give two keys, holding lists of 2 and 1
        // steps.
        if (actionWiseDocSteps.TryGetValue((long) batchDocumentStep.Action, out batchDocumentStepList))
          batchDocumentStepList.Add(batchDocumentStep);
        else
          actionWiseDocSteps.Add((long) batchDocumentStep.Action, new List<BatchDocumentStep>()
          {
            batchDocumentStep
          });
      }
    }

    /// <summary>
    /// Works like the counts-only loader, but the query also selects SUBSTATUS, so one step can
    /// return several rows, one for each sub-status value. Each row becomes a BatchDocumentSubStep
    /// that carries that sub-status's distinct document-set count. Rows for the same step are
    /// merged into one BatchDocumentStep by matching the step ID within the action's list.
    /// </summary>
    private void GetAllowedDocStepsAndSubStepsInAllProcessesByUserWithCounts(
      IEnumerable<long> scanQueueIDs,
      Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps)
    {
      if (!scanQueueIDs.Any<long>())
        return;
      foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(StatusStepDataAccess._getAllDocStepsAndSubStepsForUserWithCountsQuery, this.NewDataOperation(), this._session.User.ID, new InClauseList((IEnumerable) scanQueueIDs)))
      {
        statusstep statusStep = aggregateDataObject.GetDataObject<statusstep>();
        itemdataxstatus itemStatus = aggregateDataObject.GetDataObject<itemdataxstatus>();
        scanprocessxsq scanProcess = aggregateDataObject.GetDataObject<scanprocessxsq>();
        BatchDocumentStep newStep = new BatchDocumentStep(statusStep);
        newStep.ActiveStep = scanProcess.active == 1L;
        newStep.ScanQueueID = scanProcess.scanqueuenum;
        // Each row yields one sub-step: the row's SUBSTATUS value is cast to
        // BatchDocumentSubStatus, and its count comes from the next line.
        BatchDocumentSubStep batchDocumentSubStep = new BatchDocumentSubStep((BatchDocumentSubStatus) itemStatus.substatus);
        batchDocumentSubStep.BatchCount = aggregateDataObject.GetSqlDistinctCount(itemdataxstatus.Columns.DOCUMENTSETNUM, (string) null).Value;
        // The sub-step goes onto newStep first, so if newStep is added as a new entry it already
        // carries its first sub-step.
        newStep.SubStepList.Add(batchDocumentSubStep);
        List<BatchDocumentStep> batchDocumentStepList = (List<BatchDocumentStep>) null;
        if (actionWiseDocSteps.TryGetValue(statusStep.actionnum, out batchDocumentStepList))
        {
          // Merging example: rows (step 10, sub-status A) and (step 10, sub-status B) under one
          // action give a single step 10 with two sub-steps. For the second row, newStep is
          // discarded and only its sub-step is kept.
          BatchDocumentStep existingStep = batchDocumentStepList.Find((Predicate<BatchDocumentStep>) (step => step.ID == statusStep.statusstepnum));
          if (existingStep != null)
            existingStep.SubStepList.Add(batchDocumentSubStep);
          else
            batchDocumentStepList.Add(newStep);
        }
        else
          actionWiseDocSteps.Add((long) newStep.Action, new List<BatchDocumentStep>()
          {
            newStep
          });
      }
    }

    /// <summary>
    /// Loads steps without any item join or counts. The query is SELECT DISTINCT, so a step that
    /// reaches the user through several groups is not repeated. BatchCount and SubStepList are not
    /// set here.
    /// </summary>
    private void GetAllowedDocStepsInAllProcessesByUserWithoutCounts(
      IEnumerable<long> scanQueueIDs,
      Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps)
    {
      if (!scanQueueIDs.Any<long>())
        return;
      foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(StatusStepDataAccess._getAllDocStepsAndSubStepsForUserWithoutCountsQuery, this.NewDataOperation(), this._session.User.ID, new InClauseList((IEnumerable) scanQueueIDs)))
      {
        statusstep statusStep = aggregateDataObject.GetDataObject<statusstep>();
        scanprocessxsq scanProcess = aggregateDataObject.GetDataObject<scanprocessxsq>();
        BatchDocumentStep batchDocumentStep = new BatchDocumentStep(statusStep);
        batchDocumentStep.ActiveStep = scanProcess.active == 1L;
        batchDocumentStep.ScanQueueID = scanProcess.scanqueuenum;
        List<BatchDocumentStep> batchDocumentStepList = (List<BatchDocumentStep>) null;
        if (actionWiseDocSteps.TryGetValue((long) batchDocumentStep.Action, out batchDocumentStepList))
          batchDocumentStepList.Add(batchDocumentStep);
        else
          actionWiseDocSteps.Add((long) batchDocumentStep.Action, new List<BatchDocumentStep>()
          {
            batchDocumentStep
          });
      }
    }

    /// <summary>
    /// This is an iterator, so the query does not run until the caller enumerates, and each yielded
    /// step triggers its own blob read for Settings. It returns every step of the queue's processes
    /// whose ACTIVE flag is 1, with no user filter.
    /// </summary>
    public IEnumerable<BatchDocumentStep> GetAllStepsInActiveProcess(long scanQueueID)
    {
      StatusStepDataAccess stepDataAccess = this;
      foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(StatusStepDataAccess._getStepsByScanQueueIDQuery, stepDataAccess.NewDataOperation(), scanQueueID))
      {
        BatchDocumentStep step = new BatchDocumentStep(aggregateDataObject.GetDataObject<statusstep>());
        step.Settings = stepDataAccess.GetSettings(step.OBBlobID);
        yield return step;
      }
    }

    /// <summary>
    /// Same as GetAllStepsInActiveProcess, but joins the user-group links, so only steps linked to
    /// a group that contains userID come back. DISTINCT removes repeats when the user reaches a
    /// step through several groups.
    /// </summary>
    public IEnumerable<BatchDocumentStep> GetAllowedStepsInActiveProcessByUser(
      long scanQueueID,
      long userID)
    {
      StatusStepDataAccess stepDataAccess = this;
      foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(StatusStepDataAccess._getStepsByScanQueueIDAndUserQuery, stepDataAccess.NewDataOperation(), scanQueueID, userID))
      {
        BatchDocumentStep step = new BatchDocumentStep(aggregateDataObject.GetDataObject<statusstep>());
        step.Settings = stepDataAccess.GetSettings(step.OBBlobID);
        yield return step;
      }
    }

    /// <summary>
    /// Filters by one process ID instead of by queue and active flag, so steps of an inactive
    /// process are returned too. Like the other iterators, it runs only when enumerated.
    /// </summary>
    public IEnumerable<BatchDocumentStep> GetAllowedStepsInProcessByID(long processID, long userID)
    {
      StatusStepDataAccess stepDataAccess = this;
      foreach (AggregateDataObject aggregateDataObject in StaticQueryExt.ExecuteList(StatusStepDataAccess._getStepsByProcessAndUserIDQuery, stepDataAccess.NewDataOperation(), processID, userID))
      {
        BatchDocumentStep step = new BatchDocumentStep(aggregateDataObject.GetDataObject<statusstep>());
        step.Settings = stepDataAccess.GetSettings(step.OBBlobID);
        yield return step;
      }
    }

    /// <summary>
    /// Maps the matching row, or returns null when no row matches. Settings are loaded only for a
    /// step that was found.
    /// </summary>
    public BatchDocumentStep GetBatchDocumentStep(long statusStepID)
    {
      BatchDocumentStep batchDocumentStep = StatusStepDataAccess._getStepByIDQuery.ExecuteAs<BatchDocumentStep>(this.NewDataOperation(), statusStepID);
      if (batchDocumentStep != null)
        batchDocumentStep.Settings = this.GetSettings(batchDocumentStep.OBBlobID);
      return batchDocumentStep;
    }

    /// <summary>
    /// Matches on process and status together. The query sets no ordering, so when several rows
    /// match, no particular one is chosen as first.
    /// </summary>
    public BatchDocumentStep GetFirstBatchDocumentStep(long scanProcessID, long statusID)
    {
      BatchDocumentStep batchDocumentStep = StatusStepDataAccess._getStepByScanProcessIDAndStatusIDQuery.ExecuteAs<BatchDocumentStep>(this.NewDataOperation(), scanProcessID, statusID);
      if (batchDocumentStep != null)
        batchDocumentStep.Settings = this.GetSettings(batchDocumentStep.OBBlobID);
      return batchDocumentStep;
    }

    /// <summary>
    /// Returns the step only if userID belongs to a group linked to it. A null result means either
    /// the step does not exist or the user has no link to it; the two cases are not distinguished.
    /// </summary>
    public BatchDocumentStep GetBatchDocumentStepByUser(long statusStepID, long userID)
    {
      AggregateDataObject aggregateDataObject = StatusStepDataAccess._getStepsByStepIDAndUserQuery.Execute(this.NewDataOperation(), statusStepID, userID);
      BatchDocumentStep batchDocumentStep = (BatchDocumentStep) null;
      if (aggregateDataObject != null)
      {
        batchDocumentStep = new BatchDocumentStep(aggregateDataObject.GetDataObject<statusstep>());
        batchDocumentStep.Settings = this.GetSettings(batchDocumentStep.OBBlobID);
      }
      return batchDocumentStep;
    }

    /// <summary>
    /// Follows step to process to queue through two inner joins, and returns null when the step,
    /// its process or its queue is missing. The ScanQueue is built from the scanqueue part of the
    /// joined row plus this instance's data source name.
    /// </summary>
    public ScanQueue GetScanQueueByStatusStepID(long statusStepID)
    {
      AggregateDataObject aggregateDataObject = StatusStepDataAccess._getScanQueueByStatusStepIDQuery.Execute(this.NewDataOperation(), statusStepID);
      ScanQueue scanQueue = (ScanQueue) null;
      if (aggregateDataObject != null)
        scanQueue = new ScanQueue(aggregateDataObject.GetDataObject<scanqueue>(), this.DataSourceName);
      return scanQueue;
    }

    /// <summary>
    /// The query selects only STATUSSTEPNUM, so the returned steps carry only their IDs.
    /// GetStatusStepsByAction returns full rows.
    /// </summary>
    public IList<BatchDocumentStep> GetStepsByAction(BatchDocumentAction action) => (IList<BatchDocumentStep>) StatusStepDataAccess._getStepsByActionIDQuery.ExecuteListAs<DataObjectList<BatchDocumentStep>>(this.NewDataOperation(), (long) action);

    /// <summary>
    /// Full-row counterpart of GetStepsByAction. Neither method loads Settings.
    /// </summary>
    public IList<BatchDocumentStep> GetStatusStepsByAction(BatchDocumentAction action) => (IList<BatchDocumentStep>) StatusStepDataAccess._getStatusStepsByActionIDQuery.ExecuteListAs<DataObjectList<BatchDocumentStep>>(this.NewDataOperation(), (long) action);

    /// <summary>
    /// Inserts or updates a row keyed on step.ID: if a row exists it is updated, otherwise a new
    /// one is inserted. Settings are saved first in both branches, so a blob ID created by
    /// SaveSettings is part of the row written next. On insert, OBBlobID is reset to 0, which makes
    /// SaveSettings create a new blob rather than update an existing one. If Settings is null, the
    /// row is inserted with OBBlobID 0. The method returns step.ID as it stands after the write.
    /// </summary>
    public long SaveStatusQueue(BatchDocumentStep step)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM, step.ID);
      if (this.NewDataOperation().SelectCount<statusstep>(whereClause) > 0L)
      {
        this.SaveSettings(step);
        this.NewDataOperation().Update<BatchDocumentStep>(step, whereClause);
      }
      else
      {
        step.OBBlobID = 0L;
        this.SaveSettings(step);
        this.NewDataOperation().Insert<BatchDocumentStep>(step);
      }
      return step.ID;
    }

    /// <summary>
    /// Copies scan-queue access onto a step. For each user group that can reach queue sqID, it
    /// writes a usergstatusstep link with the given linkType, inserting the link when none exists
    /// and updating it otherwise. Links for groups outside that list are left unchanged.
    /// </summary>
    public void SaveStatusQueueSecurityByScanQueue(long sqID, long statusQueueID, long linkType)
    {
      // Gets a queue data-access object from the registry for this same data source and asks it
      // which user groups can access sqID.
      foreach (long userGroup in ScanQueueDataAccessRegistry.Instance.GetService().Create(this.DataSourceName).GetUserGroupsWithScanQueueAccess(sqID))
      {
        WhereClause whereClause = new WhereClause();
        whereClause.Add((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM, statusQueueID);
        whereClause.Add((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM, userGroup);
        usergstatusstep objectToInsert = new usergstatusstep();
        objectToInsert.statusstepnum = statusQueueID;
        objectToInsert.usergroupnum = userGroup;
        objectToInsert.linktype = linkType;
        // Checks and then writes for each group; every call uses a new data operation.
        if (this.NewDataOperation().SelectCount<usergstatusstep>(whereClause) == 0L)
          this.NewDataOperation().Insert<usergstatusstep>(objectToInsert);
        else
          this.NewDataOperation().Update<usergstatusstep>(objectToInsert, whereClause);
      }
    }

    /// <summary>
    /// Returns the SCANPROCESSXSQNUM of each status step that belongs to any of the given process
    /// IDs. An ID with no steps does not appear, and an ID appears once per step it owns. Both
    /// empty input and a query with no rows give an empty list.
    /// </summary>
    public IEnumerable<long> GetReconciledProcesses(long[] scanProcessIDs)
    {
      if (scanProcessIDs.Length != 0)
      {
        DataObjectList<statusstep> dataObjectList = (DataObjectList<statusstep>) null;
        // The input is split into chunks only when it exceeds InClauseLimit; at or below that
        // limit, one query takes the whole array.
        if (scanProcessIDs.Length > BatchDataUtilities.InClauseLimit)
        {
          foreach (IEnumerable<long> values in (IEnumerable<IEnumerable<long>>) BatchDataUtilities.Chunk<long>((IEnumerable<long>) scanProcessIDs))
          {
            // The first chunk's list becomes the accumulator, and later chunks are appended to it.
            if (dataObjectList == null)
              dataObjectList = StatusStepDataAccess._getStepsByScanProcessListQuery.ExecuteList<statusstep>(this.NewDataOperation(), new InClauseList((IEnumerable) values));
            else
              dataObjectList.AddRange((IEnumerable<statusstep>) StatusStepDataAccess._getStepsByScanProcessListQuery.ExecuteList<statusstep>(this.NewDataOperation(), new InClauseList((IEnumerable) values)));
          }
        }
        else
          dataObjectList = StatusStepDataAccess._getStepsByScanProcessListQuery.ExecuteList<statusstep>(this.NewDataOperation(), new InClauseList((ICollection) scanProcessIDs));
        // Select is lazy, so the projection runs when the caller enumerates, over the list already
        // loaded here.
        if (dataObjectList != null && dataObjectList.Count > 0)
          return dataObjectList.Select<statusstep, long>((Func<statusstep, long>) (step => step.scanprocessxsqnum));
      }
      return (IEnumerable<long>) new List<long>();
    }

    /// <summary>
    /// Inserts a scanprocessxss position row for this step and process only when none exists. An
    /// existing position is kept, so calling this again with new coordinates changes nothing.
    /// </summary>
    public void InsertDefaultPosition(
      long statusStepID,
      long scanProcessID,
      long xPosition,
      long yPosition)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add((DatabaseColumn) scanprocessxss.Columns.STATUSSTEPNUM, statusStepID);
      whereClause.Add((DatabaseColumn) scanprocessxss.Columns.SCANPROCESSXSQNUM, scanProcessID);
      if (this.NewDataOperation().SelectCount<scanprocessxss>(whereClause) != 0L)
        return;
      scanprocessxss objectToInsert = new scanprocessxss();
      objectToInsert.statusstepnum = statusStepID;
      objectToInsert.scanprocessxsqnum = scanProcessID;
      objectToInsert.xpos = xPosition;
      objectToInsert.ypos = yPosition;
      this.NewDataOperation().Insert<scanprocessxss>(objectToInsert);
    }

    /// <summary>
    /// Finds steps whose SCANPROCESSXSQNUM matches no scanprocessxsq row, and deletes each one
    /// together with its statusevaluator links. Evaluator rows that point from or to the step are
    /// removed before the step row, so no evaluator row is left naming a step that no longer
    /// exists. The find query uses its own data operation, and one other data operation is shared
    /// by all the deletes.
    /// </summary>
    public void RemoveOrphanedSteps()
    {
      IEnumerable<AggregateDataObject> aggregateDataObjects = StaticQueryExt.ExecuteList(StatusStepDataAccess._getOrphanedSteps, this.NewDataOperation());
      DataOperation newDataOperation = this.NewDataOperation();
      foreach (AggregateDataObject aggregateDataObject in aggregateDataObjects)
      {
        statusstep orphanedStep = aggregateDataObject.GetDataObject<statusstep>();
        // Logs each step's number and name before its rows are removed.
        TraceLogWriter.Write("Deleting Status Step Orphan: {0} {1}", (object) orphanedStep.statusstepnum, (object) orphanedStep.statusname);
        WhereClause whereClause = new WhereClause();
        whereClause.Add((DatabaseColumn) statusevaluator.Columns.SOURCENODENUM, orphanedStep.statusstepnum);
        newDataOperation.Delete<statusevaluator>(whereClause);
        whereClause = new WhereClause();
        whereClause.Add((DatabaseColumn) statusevaluator.Columns.TARGETNODENUM, orphanedStep.statusstepnum);
        newDataOperation.Delete<statusevaluator>(whereClause);
        whereClause = new WhereClause();
        whereClause.Add((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM, orphanedStep.statusstepnum);
        newDataOperation.Delete<statusstep>(whereClause);
      }
    }

    /// <summary>
    /// Returns the distinct SCANQUEUENUM of active processes that contain a step with action value
    /// 3 linked to a group of the session user. An empty or null query result gives an empty list.
    /// </summary>
    public List<long> GetScanQueueIDsContainingImportStepsByUser()
    {
      List<long> collectionContainingImportStepsByUser = new List<long>();
      DataObjectList<scanprocessxsq> dataObjectList = StatusStepDataAccess._getScanQueueIDsContainingImportStepByUserID.ExecuteList<scanprocessxsq>(this.NewDataOperation(), this._session.User.ID);
      if (dataObjectList != null)
      {
        foreach (scanprocessxsq scanprocessxsq in (DataObjectListBase<scanprocessxsq>) dataObjectList)
          collectionContainingImportStepsByUser.Add(scanprocessxsq.scanqueuenum);
      }
      return collectionContainingImportStepsByUser;
    }

    /// <summary>
    /// Hands the stored session to the session state when one exists. An instance built from a
    /// data-source name leaves obj unchanged.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (this._session == null)
        return;
      obj.SessionObject = this._session;
    }

    /// <summary>
    /// Instance form of the static reader, bound to this instance's data source.
    /// </summary>
    public BatchDocumentStepSettings GetSettings(long blobID) => StatusStepDataAccess.GetSettings(this.DataSourceName, blobID);

    /// <summary>
    /// Builds a step-to-settings map for the given steps. Steps with no blob (OBBlobID of 0 or
    /// less), or with an empty blob, are left out rather than mapped to null. If a step equal to
    /// one already added is passed again and has settings, Add throws ArgumentException.
    /// </summary>
    public static Dictionary<BatchDocumentStep, BatchDocumentStepSettings> GetSettingsForBatchDocSteps(
      string dataSourceName,
      IEnumerable<BatchDocumentStep> batchDocSteps)
    {
      Dictionary<BatchDocumentStep, BatchDocumentStepSettings> dictionary = new Dictionary<BatchDocumentStep, BatchDocumentStepSettings>();
      foreach (BatchDocumentStep batchDocStep in batchDocSteps)
      {
        BatchDocumentStepSettings settings = StatusStepDataAccess.GetSettings(dataSourceName, batchDocStep.OBBlobID);
        if (settings != null)
          dictionary.Add(batchDocStep, settings);
      }
      return dictionary;
    }

    /// <summary>
    /// Reads a settings blob and deserializes it. A blobID of 0 or less returns null without
    /// touching the store. A zero-length stream is logged and also returns null. The data is read
    /// with DataContractSerializer first, the serializer SaveSettings writes with. If that throws
    /// SerializationException, the stream is rewound and read again with XmlSerializer. Any error
    /// from the fallback passes to the caller.
    /// </summary>
    public static BatchDocumentStepSettings GetSettings(
      string dataSourceName,
      long blobID)
    {
      if (blobID <= 0L)
        return (BatchDocumentStepSettings) null;
      using (Stream data = BlobAccess<statusstepblob>.ReadBlob(dataSourceName, blobID))
      {
        if (data.Length <= 0L)
        {
          DiagnosticsLogger.WriteWarning(string.Format("Status Step blob {0} is empty or missing; step settings may be lost.", blobID));
          return (BatchDocumentStepSettings) null;
        }
        try
        {
          return (BatchDocumentStepSettings) new DataContractSerializer(typeof (BatchDocumentStepSettings)).ReadObject(data);
        }
        catch (SerializationException)
        {
          DiagnosticsLogger.WriteWarning("Failed to deserialize BatchDocumentStep.Settings using DataContractSerializer; falling back on XmlSerializer.");
          // The rewind is needed because the failed read has already moved the stream forward.
          data.Position = 0L;
          XmlSerializer xmlSerializer = new XmlSerializer(typeof (BatchDocumentStepSettings));
          // DTD processing is ignored and no resolver is set, so the fallback reader does not
          // fetch external entities.
          XmlReader reader = XmlReader.Create(data, new XmlReaderSettings()
          {
            DtdProcessing = DtdProcessing.Ignore,
            XmlResolver = (XmlResolver) null
          });
          return (BatchDocumentStepSettings) xmlSerializer.Deserialize(reader);
        }
      }
    }

    /// <summary>
    /// Does nothing when step.Settings is null, because its runtime type picks the serializer. A
    /// blob ID of zero or less creates a new blob and stores its ID on the step. Any other value
    /// updates that blob in place.
    /// </summary>
    private void SaveSettings(BatchDocumentStep step)
    {
      if (step.Settings == null)
        return;
      using (MemoryStream memoryStream = new MemoryStream())
      {
        // Rewinding after the write makes the blob call read from the start of the serialized data
        // instead of from its end.
        new DataContractSerializer(step.Settings.GetType()).WriteObject((Stream) memoryStream, (object) step.Settings);
        memoryStream.Position = 0L;
        // The ID returned by InsertBlob is stored on the step, and SaveStatusQueue then writes it
        // with the row.
        if (step.OBBlobID <= 0L)
          step.OBBlobID = BlobAccess<statusstepblob>.InsertBlob(this.DataSourceName, (Stream) memoryStream);
        else
          BlobAccess<statusstepblob>.UpdateBlob(this.DataSourceName, (Stream) memoryStream, step.OBBlobID);
      }
    }

    /// <summary>
    /// Removes a settings blob by ID from this data source's blob table.
    /// </summary>
    private void DeleteSettings(long blobID) => BlobAccess<statusstepblob>.DeleteBlob(this.DataSourceName, blobID);

    /// <summary>
    /// Each Value marks a parameter, and parameters bind in order from the arguments passed to
    /// Execute.
    /// </summary>
    private static IQuery _getStepByIDQuery = Select.From<statusstep>().Where.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Value.EndQuery;
    private static IQuery _getStepByScanProcessIDAndStatusIDQuery = Select.From<statusstep>().Where.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Value.And.Column((DatabaseColumn) statusstep.Columns.STATUSNUM).Equals.Value.EndQuery;
    private static IQuery _getStepsByScanProcessIDQuery = Select.From<statusstep>().Where.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Selects only four columns, so steps read through this query have their other fields unset.
    /// GetReconciledProcesses uses only SCANPROCESSXSQNUM from them.
    /// </summary>
    private static IQuery _getStepsByScanProcessListQuery = Select.Columns((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM, (DatabaseColumn) statusstep.Columns.ACTIONNUM, (DatabaseColumn) statusstep.Columns.STATUSNAME, (DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).From<statusstep>().Where.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).In.Values.EndQuery;
    private static readonly IQuery _getStepsByActionIDQuery = Select.Columns((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).From<statusstep>().Where.Column((DatabaseColumn) statusstep.Columns.ACTIONNUM).Equals.Value.EndQuery;
    private static readonly IQuery _getStatusStepsByActionIDQuery = Select.From<statusstep>().Where.Column((DatabaseColumn) statusstep.Columns.ACTIONNUM).Equals.Value.EndQuery;
    /// <summary>
    /// The user-scoped queries join statusstep to usergstatusstep to userxusergroup, so a step
    /// qualifies when any group of the user is linked to it.
    /// </summary>
    private static IQuery _getStepsByStepIDAndUserQuery = Select.Distinct.From<statusstep>().InnerJoin<usergstatusstep>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On.Column((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).Where.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Value.And.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.EndQuery;
    private static IQuery _getStepsByProcessAndUserIDQuery = Select.Distinct.From<statusstep>().InnerJoin<usergstatusstep>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On.Column((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).Where.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Value.And.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.EndQuery;
    /// <summary>
    /// ACTIVE = 1 is a constant in the SQL, not a parameter, so this query takes only the queue ID,
    /// and the next one takes the queue ID and the user ID.
    /// </summary>
    private static IQuery _getStepsByScanQueueIDQuery = Select.From<statusstep>().InnerJoin<scanprocessxsq>().On.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).Where.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.And.Column((DatabaseColumn) scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue((object) 1).EndQuery;
    private static IQuery _getStepsByScanQueueIDAndUserQuery = Select.Distinct.From<statusstep>().InnerJoin<scanprocessxsq>().On.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).InnerJoin<usergstatusstep>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).Equals.Column((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).Where.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.And.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.And.Column((DatabaseColumn) scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue((object) 1).EndQuery;
    public static IQuery _getAllowedStepsForUserQuery = Select.Distinct.Columns((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).From<usergstatusstep>().InnerJoin<userxusergroup>().On.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).Equals.Column((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).Where.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.EndQuery;
    /// <summary>
    /// These three scan-process-number queries differ only in their ACTIVE filter: 1, 0, or none.
    /// Each takes an IN list of queue IDs.
    /// </summary>
    public static IQuery _getActiveScanProcessNumsForSpecifiedScanQueuesQuery = Select.Columns((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).From<scanprocessxsq>().Where.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).In.Values.And.Column((DatabaseColumn) scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue((object) 1).EndQuery;
    public static IQuery _getInActiveScanProcessNumsForSpecifiedScanQueuesQuery = Select.Columns((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).From<scanprocessxsq>().Where.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).In.Values.And.Column((DatabaseColumn) scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue((object) 0).EndQuery;
    public static IQuery _getAllScanProcessNumsForSpecifiedScanQueuesQuery = Select.Columns((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).From<scanprocessxsq>().Where.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).In.Values.EndQuery;
    private static IQuery _getScanQueueByStatusStepIDQuery = Select.Columns((DatabaseColumn) scanqueue.Columns.All, (DatabaseColumn) scanprocessxsq.Columns.All, (DatabaseColumn) statusstep.Columns.All).From<scanqueue>().InnerJoin<scanprocessxsq>().On.Column((DatabaseColumn) scanqueue.Columns.QUEUENUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).InnerJoin<statusstep>().On.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).Where.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Value.EndQuery;
    private static IQuery _getAllDocStepsForUserWithCountsQuery = Select.Columns((DatabaseColumn) scanprocessxsq.Columns.ACTIVE, (DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM, (DatabaseColumn) statusstep.Columns.STATUSSTEPNUM, (DatabaseColumn) statusstep.Columns.ACTIONNUM, (DatabaseColumn) statusstep.Columns.STATUSNAME, (DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM, FunctionExtensions.SQLDistinctCountOf((DatabaseColumn) itemdataxstatus.Columns.DOCUMENTSETNUM)).From<statusstep>().InnerJoin<scanprocessxsq>().On.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).InnerJoin<usergstatusstep>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).Equals.Column((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).LeftOuterJoin<itemdataxstatus>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) itemdataxstatus.Columns.STATUSSTEPNUM).Where.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.And.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).In.Values.EndQuery;
    /// <summary>
    /// Adding SUBSTATUS to the select list splits each step's distinct document-set count by
    /// sub-status, giving one row per step and sub-status.
    /// </summary>
    private static IQuery _getAllDocStepsAndSubStepsForUserWithCountsQuery = Select.Columns((DatabaseColumn) scanprocessxsq.Columns.ACTIVE, (DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM, (DatabaseColumn) statusstep.Columns.STATUSSTEPNUM, (DatabaseColumn) statusstep.Columns.ACTIONNUM, (DatabaseColumn) statusstep.Columns.STATUSNAME, (DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM, (DatabaseColumn) itemdataxstatus.Columns.SUBSTATUS, FunctionExtensions.SQLDistinctCountOf((DatabaseColumn) itemdataxstatus.Columns.DOCUMENTSETNUM)).From<statusstep>().InnerJoin<scanprocessxsq>().On.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).InnerJoin<usergstatusstep>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).Equals.Column((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).LeftOuterJoin<itemdataxstatus>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) itemdataxstatus.Columns.STATUSSTEPNUM).Where.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.And.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).In.Values.EndQuery;
    private static IQuery _getAllDocStepsAndSubStepsForUserWithoutCountsQuery = Select.Distinct.Columns((DatabaseColumn) scanprocessxsq.Columns.ACTIVE, (DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM, (DatabaseColumn) statusstep.Columns.STATUSSTEPNUM, (DatabaseColumn) statusstep.Columns.ACTIONNUM, (DatabaseColumn) statusstep.Columns.STATUSNAME, (DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).From<statusstep>().InnerJoin<scanprocessxsq>().On.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).InnerJoin<usergstatusstep>().On.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).Equals.Column((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).InnerJoin<userxusergroup>().On.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).Equals.Column((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).Where.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.And.Column((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).In.Values.EndQuery;
    /// <summary>
    /// A step counts as orphaned when the left join finds no process row, which shows as a null
    /// joined SCANPROCESSXSQNUM.
    /// </summary>
    private static IQuery _getOrphanedSteps = Select.Columns((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM, (DatabaseColumn) statusstep.Columns.STATUSNAME, (DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).From<statusstep>().LeftOuterJoin<scanprocessxsq>().On.Column((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).Equals.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).Where.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).Is.Null.EndQuery;
    /// <summary>
    /// Null unless the instance was built with the Session constructor.
    /// </summary>
    private Session _session;
    /// <summary>
    /// Subquery chain evaluated in the database: user ID to group IDs, group IDs to step IDs, those
    /// step IDs with action 3 to process IDs, then process IDs to the distinct queue IDs of active
    /// processes. Only this innermost query takes a parameter, the user ID.
    /// </summary>
    private static IQuery _getUserGroupIDsforUser = Select.Columns((DatabaseColumn) userxusergroup.Columns.USERGROUPNUM).From<userxusergroup>().Where.Column((DatabaseColumn) userxusergroup.Columns.USERNUM).Equals.Value.EndQuery;
    private static IQuery _getStepNumsForUserGroup = Select.Columns((DatabaseColumn) usergstatusstep.Columns.STATUSSTEPNUM).From<usergstatusstep>().Where.Column((DatabaseColumn) usergstatusstep.Columns.USERGROUPNUM).InQuery((ISubQuery) StatusStepDataAccess._getUserGroupIDsforUser).EndQuery;
    private static IQuery _getProcessIDForStatusSteps = Select.Columns((DatabaseColumn) statusstep.Columns.SCANPROCESSXSQNUM).From<statusstep>().Where.Column((DatabaseColumn) statusstep.Columns.ACTIONNUM).Equals.ConstantValue((object) 3L).And.Column((DatabaseColumn) statusstep.Columns.STATUSSTEPNUM).InQuery((ISubQuery) StatusStepDataAccess._getStepNumsForUserGroup).EndQuery;
    /// <summary>
    /// Static initializers run in text order, so each query in the chain must be declared after the
    /// subquery it embeds; otherwise it would capture a null field.
    /// </summary>
    private static IQuery _getScanQueueIDsContainingImportStepByUserID = Select.Distinct.Columns((DatabaseColumn) scanprocessxsq.Columns.SCANQUEUENUM).From<scanprocessxsq>().Where.Column((DatabaseColumn) scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue((object) 1).And.Column((DatabaseColumn) scanprocessxsq.Columns.SCANPROCESSXSQNUM).InQuery((ISubQuery) StatusStepDataAccess._getProcessIDForStatusSteps).EndQuery;
  }
}
