/*
 * Reads and writes the database rows and serialized settings blobs behind a scan process. These
 * cover its steps, each step's links to user groups, its on-screen location and custom processing
 * rows, and the timers and timer actions attached to it. Most row methods build a fresh
 * DataOperation and filter on one key column through a WhereClause. Each blob method calls the
 * transaction-scope overload when the instance was built with a scope, and the data-source-name
 * overload otherwise. The GetXData methods are lazy iterators that pair each input row with its
 * deserialized settings and related rows.
 */
using static Meldanix.Workflow.Cca.EnumerableExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using Meldanix.Common.Core;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;

using IScanQueueCustomProcessingScript = Meldanix.Unity.IScanQueueCustomProcessingScript;

namespace Meldanix.Core.Configuration.Repository.Data
{
  /// <summary>
  /// Row access goes through NewDataOperation and DataSourceName from DataAccessBase; only
  /// InsertCustomScanProcess routes through the wrapped RepositoryDataAccess.
  /// </summary>
  internal class ScanProcessRepositoryDataAccess : DataAccessBase
  {
    /// <summary>
    /// Stays null when the first constructor is used; every blob insert, update and delete tests it
    /// to choose between the scope overload and the DataSourceName overload.
    /// </summary>
    private TransactionScope _transactionScope;
    private RepositoryDataAccess _repositoryDataAccess;

    #region Constructors

    /// <summary>
    /// No transaction scope is kept here, so blob writes made through this instance go to
    /// DataSourceName on their own, outside any caller's transaction.
    /// </summary>
    public ScanProcessRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess)
      : base(repositoryDataAccess.DataSourceName)
    {
      _repositoryDataAccess = repositoryDataAccess;
    }

    /// <summary>
    /// The scope is kept as well as passed to the base, so blob writes can join the same
    /// transaction as the row writes.
    /// </summary>
    public ScanProcessRepositoryDataAccess(
      RepositoryDataAccess repositoryDataAccess, 
      TransactionScope transactionScope)
      : base(transactionScope)
    {
      _repositoryDataAccess = repositoryDataAccess;
      _transactionScope = transactionScope;
    }

    #endregion Constructors

    /// <summary>
    /// The query returns the highest REVISIONNUM stored for the scan queue, and the result is that
    /// value plus one; for example, stored revisions 1, 2 and 4 give 5.
    /// </summary>
    internal long GetNextRevisionIDForScanQueue(long sqID)
    {
      long nextRevisionNumber =
        Convert.ToInt64(_getNextRevisionIDForScanQueueQuery.Execute(NewDataOperation(), sqID)
        .GetSqlMax(scanprocessxsq.Columns.REVISIONNUM));
      return ++nextRevisionNumber;
    }

    internal void InsertCustomScanProcess(scanprocessxsq scanProcess)
    {
      _repositoryDataAccess.Insert(scanProcess);
    }

    /// <summary>
    /// Upsert on the (step, user group) pair: a missing row is inserted, and an existing row is
    /// written back unchanged through the same filter.
    /// </summary>
    internal void SaveStepToUserGroupLink(
                                     long statusStepID,
                                     long userGroupID,
                                     long linkType = (long) UserGroupLinkType.ScanNew)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(
        usergstatusstep.Columns.STATUSSTEPNUM.ColumnName,
        statusStepID);
      whereClause.Add(
        usergstatusstep.Columns.USERGROUPNUM.ColumnName,
        userGroupID);
      usergstatusstep data = access.Select<usergstatusstep>(whereClause);

      if (data == null)
      {
        data = new usergstatusstep();
        data.statusstepnum = statusStepID;
        data.usergroupnum = userGroupID;
        access.Insert(data);
      }
      else
      {
        access.Update(data, whereClause);
      }
    }

    /// <summary>
    /// Deletes only after a matching row is found for both keys; when no link exists, nothing is
    /// deleted.
    /// </summary>
    internal void RemoveStepToUserGroupLink(
                                       long statusStepID,
                                       long userGroupID,
                                       long linkType = (long) UserGroupLinkType.ScanNew)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(
        usergstatusstep.Columns.STATUSSTEPNUM.ColumnName,
        statusStepID);
      whereClause.Add(
        usergstatusstep.Columns.USERGROUPNUM.ColumnName,
        userGroupID);
      usergstatusstep data = access.Select<usergstatusstep>(whereClause);

      if (data != null)
      {
        access.Delete<usergstatusstep>(whereClause);
      }
    }

    /// <summary>
    /// Matches on the step alone, so this removes the step's links to every user group at once.
    /// </summary>
    internal void RemoveUserGroupLinkByStepID(long statusStepID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(
        usergstatusstep.Columns.STATUSSTEPNUM.ColumnName,
        statusStepID);
      access.Delete<usergstatusstep>(whereClause);
    }

    /// <summary>
    /// Select returns null when no row matches, which is how the other methods in this class detect
    /// a missing row.
    /// </summary>
    internal statusstep GetStatusStepByID(long stepID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(statusstep.Columns.STATUSSTEPNUM.ColumnName, stepID);

      return access.Select<statusstep>(whereClause);
    }

    internal scanprocessxsq GetScanProcessByID(long scanProcessID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(
        scanprocessxsq.Columns.SCANPROCESSXSQNUM.ColumnName,
        scanProcessID);

      return access.Select<scanprocessxsq>(whereClause);
    }

    internal statusevaluator GetEvaluatorByID(long evaluatorID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(
        statusevaluator.Columns.EVALUATORNUM.ColumnName,
        evaluatorID);

      return access.Select<statusevaluator>(whereClause);
    }

    /// <summary>
    /// Returns the ID of the new blob row, which callers can store in a step's obblobnum.
    /// </summary>
    internal long InsertSettings(Stream stream)
    {
      if (_transactionScope != null)
      {
        return
          BlobAccess<statusstepblob>.InsertBlob(_transactionScope, stream);
      }

      return
        BlobAccess<statusstepblob>.InsertBlob(DataSourceName, stream);
    }

    /// <summary>
    /// The transaction-scope overload is chosen whenever a scope was supplied, as for all blob
    /// writes here.
    /// </summary>
    internal void DeleteSettings(long blobID)
    {
      if (_transactionScope != null)
      {
        BlobAccess<statusstepblob>.DeleteBlob(_transactionScope, blobID);
      }
      else
      {
        BlobAccess<statusstepblob>.DeleteBlob(DataSourceName, blobID);
      }
    }

    internal void UpdateSettings(long blobID, Stream stream)
    {
      if (_transactionScope != null)
      {
        BlobAccess<statusstepblob>.UpdateBlob(_transactionScope, stream, blobID);
      }
      else
      {
        BlobAccess<statusstepblob>.UpdateBlob(DataSourceName, stream, blobID);
      }
    }

    /// <summary>
    /// A missing step is logged and reported as 0, not thrown, so callers get 0 as the blob ID.
    /// </summary>
    internal long GetStatusStepBlobID(long statusstepnum)
    {
      DataOperation selectOperation = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(statusstep.Columns.STATUSSTEPNUM.ColumnName, statusstepnum);
      var result = selectOperation.Select<statusstep>(whereClause);
      if (result == null)
      {
        DiagnosticsLogger.WriteWarning(String.Format("Unable to find StatusStep ID {0}.", statusstepnum));
        return 0;
      }

      return result.obblobnum;
    }

    /// <summary>
    /// Returns every sqbatchcustom row of the step, in whatever order the select yields.
    /// </summary>
    internal DataObjectList<sqbatchcustom> GetStepCustomProcessSettings(long stepID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(sqbatchcustom.Columns.STATUSSTEPNUM.ColumnName, stepID);

      return access.SelectList<DataObjectList<sqbatchcustom>>(whereClause);
    }

    internal void DeleteStepCustomProcessSettings(long statusStepID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(sqbatchcustom.Columns.STATUSSTEPNUM.ColumnName, statusStepID);
      access.Delete<sqbatchcustom>(whereClause);
    }

    /// <summary>
    /// All inserts run inside the block opened by ObtainSustainedConnection, which is disposed only
    /// after the loop ends.
    /// </summary>
    internal void InsertStepCustomProcessSettings(IEnumerable<sqbatchcustom> customProcessSettings)
    {
      using (ObtainSustainedConnection())
      {
        foreach (sqbatchcustom custom in customProcessSettings)
        {
          long id;
          // A failed TryParse, for example on null or non-numeric text, leaves id at 0, so in the
          // check below the validity flag rather than id >= 0 rejects it.
          bool isInProcessConfig1TypeValid = long.TryParse(
            custom.processconfig,
            out id);
          long id2;
          bool isInProcessConfigTypeValid = long.TryParse(
            custom.processconfig2,
            out id2);

          // A row is stored when its process type is not BatchProcess and processconfig parses to
          // a non-negative number, or its type is Search and processconfig2 does, or it names a
          // unity script. Example: type BatchProcess, processconfig "12", unityscriptnum 0 is
          // dropped; the same row with unityscriptnum 5 is kept.
          if ((custom.processtype != (long) BatchProcessType.BatchProcess && id >= 0 && isInProcessConfig1TypeValid)
            || (custom.processtype == (long) BatchProcessType.Search && id2 >= 0 && isInProcessConfigTypeValid)
            || custom.unityscriptnum > 0)
          {
            NewDataOperation().Insert(custom);
          }
        }
      }
    }

    /// <summary>
    /// Deletes every custom row of the step, then inserts the new set; rows are not checked to
    /// carry statusStepID, and rows failing the insert filter are dropped.
    /// </summary>
    internal void UpdateStepCustomProcessSettings(long statusStepID,
                                                  IEnumerable<sqbatchcustom> customProcessSettings)
    {
      DeleteStepCustomProcessSettings(statusStepID);

      InsertStepCustomProcessSettings(customProcessSettings);
    }

    /// <summary>
    /// Try-pattern lookup: stepLocation is null and the result false when the step has no
    /// scanprocessxss row.
    /// </summary>
    internal bool GetStepLocation(long stepID, out scanprocessxss stepLocation)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(scanprocessxss.Columns.STATUSSTEPNUM.ColumnName, stepID);
      stepLocation = access.Select<scanprocessxss>(whereClause);

      return (stepLocation != null);
    }

    /// <summary>
    /// The row to update is chosen by the object's own statusstepnum, so that field must already
    /// hold the target step's ID.
    /// </summary>
    internal void UpdateStatusStepPositionAndStyle(scanprocessxss linkDataObject)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(scanprocessxss.Columns.STATUSSTEPNUM.ColumnName,
        linkDataObject.statusstepnum);
      access.Update(linkDataObject, whereClause);
    }

    internal void DeleteLocation(long statusStepID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(scanprocessxss.Columns.STATUSSTEPNUM.ColumnName, statusStepID);
      access.Delete<scanprocessxss>(whereClause);
    }

    /// <summary>
    /// Returns scripted operations whose handler category lists the full type name of
    /// IScanQueueCustomProcessingScript as its interface name.
    /// </summary>
    public IEnumerable<AggregateDataObject> GetScanQueueCustomProcessingScripts()
    {
      return _getScanQueueCustomProcessingScriptsQuery.ExecuteList(
        NewDataOperation(),
        typeof(IScanQueueCustomProcessingScript).FullName);
    }

    /// <summary>
    /// Deferred: no query runs until the result is first enumerated, and an empty collection yields
    /// nothing.
    /// </summary>
    internal IEnumerable<StatusStepWithData>
    GetStepsData(ICollection<statusstep> steps)
    {
      if (steps.Count > 0)
      {
        var stepIDs = steps.Select(step => step.statusstepnum);

        IList<scanprocessxss> allGraphicalLocations = null;
        IList<sqbatchcustom> allCustomSettings = null;
        InClauseList inClause = null;
        // stepIDs is a lazy projection, so Count() walks the steps; above InClauseLimit the IDs
        // are queried in chunks so that no single IN clause exceeds the limit.
        if (stepIDs.Count() > BatchDataUtilities.InClauseLimit)
        {
          foreach (var chunk in stepIDs.Chunk())
          {
            inClause = new InClauseList(chunk);
            // The first chunk creates each list and later chunks append to it, so both lists end
            // up holding the rows of all chunks.
            if (allGraphicalLocations == null)
              allGraphicalLocations = _getGraphicalLocations.ExecuteList<scanprocessxss>(NewDataOperation(), inClause);
            else
              allGraphicalLocations.AddRange(_getGraphicalLocations.ExecuteList<scanprocessxss>(NewDataOperation(), inClause));
            if (allCustomSettings == null)
              allCustomSettings = _getCustomSettings.ExecuteList<sqbatchcustom>(NewDataOperation(), inClause);
            else
              allCustomSettings.AddRange(_getCustomSettings.ExecuteList<sqbatchcustom>(NewDataOperation(), inClause));
          }
        }
        else
        {
          inClause = new InClauseList(stepIDs);
          allGraphicalLocations = _getGraphicalLocations.ExecuteList<scanprocessxss>(NewDataOperation(), inClause);
          allCustomSettings = _getCustomSettings.ExecuteList<sqbatchcustom>(NewDataOperation(), inClause);
        }

        foreach (statusstep step in steps)
        {
          StatusStepWithData stepWithData = new StatusStepWithData();
          stepWithData.Step = step;
          // Settings are read one blob per step; a failure is logged with the step number, name
          // and message, Settings stays null, and the remaining steps are still yielded.
          try
          {
            stepWithData.Settings = StatusStepDataAccess.GetSettings(DataSourceName, step.obblobnum);
          }
          catch (Exception ex)
          {
            DiagnosticsLogger.WriteErrorMessage(string.Format(
            "{0} {1}: {2} {3}",
            stepWithData.Step.statusstepnum,
            stepWithData.Step.statusname,
            Environment.NewLine,
            ex.Message));
          }

          // Only the first location row found for the step is attached; GraphicalLocation stays
          // null when the step has none.
          if (allGraphicalLocations != null)
          {
            stepWithData.GraphicalLocation =
              allGraphicalLocations.FirstOrDefault(loc => loc.statusstepnum == step.statusstepnum);
          }

          // Every custom row of the step is attached; each step scans the full lists, so the work
          // grows with steps times rows.
          if (allCustomSettings != null)
          {
            stepWithData
              .CustomProcessSettings.AddRange(
                allCustomSettings.Where(custom => custom.statusstepnum == step.statusstepnum));
          }

          yield return stepWithData;
        }
      }
    }

    internal sptimeraction GetTimerActionByID(long timerActionID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(
        sptimeraction.Columns.SPTIMERACTIONNUM.ColumnName,
        timerActionID);

      return access.Select<sptimeraction>(whereClause);
    }

    /// <summary>
    /// Deferred like GetStepsData; each timer action reads and deserializes its own blob when
    /// reached, and ActionSettings can be null.
    /// </summary>
    internal IEnumerable<TimerActionWithData>
    GetTimerActionsData(ICollection<sptimeraction> timerActions)
    {
      if (timerActions.Count > 0)
      {
        foreach (sptimeraction timerAction in timerActions)
        {
          TimerActionWithData timerActionWithData = new TimerActionWithData();
          timerActionWithData.TimerAction = timerAction;

          timerActionWithData.ActionSettings =
            GetTimerActionSettings(timerAction.obblobnum);

          yield return timerActionWithData;
        }
      }
    }

    /// <summary>
    /// A missing timer action is logged and reported as 0, not thrown.
    /// </summary>
    internal long GetTimerActionBlobID(long timerActionID)
    {
      DataOperation selectOperation = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(sptimeraction.Columns.SPTIMERACTIONNUM.ColumnName, timerActionID);
      var result = selectOperation.Select<sptimeraction>(whereClause);
      if (result == null)
      {
        DiagnosticsLogger.WriteWarning(String.Format("Unable to find TimerAction ID {0}.", timerActionID));
        return 0;
      }

      return result.obblobnum;
    }

    /// <summary>
    /// Returns null for a blob ID of 0 or below, an empty blob, or content the
    /// DataContractSerializer rejects; exceptions other than SerializationException propagate. The
    /// using block disposes the stream on the early return as well.
    /// </summary>
    internal TimerActionSettings GetTimerActionSettings(long blobID)
    {
      TimerActionSettings timerActionSettings = null;
      if (blobID > 0)
      {
        using (Stream blob = BlobAccess<sptimeractionblob>.ReadBlob(DataSourceName, blobID))
        {
          if (blob.Length <= 0)
          {
            DiagnosticsLogger.WriteWarning(String.Format("sptimeractionblob {0} is empty or missing; timer action settings may be lost.", blobID));
            return timerActionSettings;
          }

          try
          {
            DataContractSerializer serializer = new DataContractSerializer(typeof(TimerActionSettings));
            timerActionSettings = (TimerActionSettings)serializer.ReadObject(blob);
          }
          catch (SerializationException)
          {
            DiagnosticsLogger.WriteWarning(String.Format("Failed to deserialize sptimeractionblob {0}; timer action settings may be lost.", blobID));
          }
        }
      }
      return timerActionSettings;
    }

    /// <summary>
    /// Returns the ID of the new sptimeractionblob row.
    /// </summary>
    internal long InsertTimerActionSettings(Stream stream)
    {
      if (_transactionScope != null)
      {
        return
          BlobAccess<sptimeractionblob>.InsertBlob(_transactionScope, stream);
      }

      return
        BlobAccess<sptimeractionblob>.InsertBlob(DataSourceName, stream);
    }

    /// <summary>
    /// Overwrites the content of an existing timer action blob in place; the blob ID stays the
    /// same.
    /// </summary>
    internal void UpdateTimerActionSettings(long blobID, Stream stream)
    {
      if (_transactionScope != null)
      {
        BlobAccess<sptimeractionblob>.UpdateBlob(_transactionScope, stream, blobID);
      }
      else
      {
        BlobAccess<sptimeractionblob>.UpdateBlob(DataSourceName, stream, blobID);
      }
    }

    /// <summary>
    /// Removes only the blob; the sptimeraction row's obblobnum is not changed here.
    /// </summary>
    internal void DeleteTimerActionSettings(long blobID)
    {
      if (_transactionScope != null)
      {
        BlobAccess<sptimeractionblob>.DeleteBlob(_transactionScope, blobID);
      }
      else
      {
        BlobAccess<sptimeractionblob>.DeleteBlob(DataSourceName, blobID);
      }
    }

    /// <summary>
    /// Returns null when no sptimer row has this ID.
    /// </summary>
    internal sptimer GetSPTimerByID(long spTimerID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(
        sptimer.Columns.SPTIMERNUM.ColumnName,
        spTimerID);

      return access.Select<sptimer>(whereClause);
    }

    /// <summary>
    /// Deferred; each timer's Settings comes from GetTimerSettings and is null when its blob is
    /// absent, empty or unreadable.
    /// </summary>
    internal IEnumerable<SPTimerWithData>
    GetSPTimersData(ICollection<sptimer> spTimers)
    {
      if (spTimers.Count > 0)
      {
        foreach (sptimer spTimer in spTimers)
        {
          SPTimerWithData spTimerWithData = new SPTimerWithData();
          spTimerWithData.SPTimer = spTimer;

          spTimerWithData.Settings =
            GetTimerSettings(spTimer.obblobnum);

          yield return spTimerWithData;
        }
      }
    }

    /// <summary>
    /// Deletes every scheduler task that references the timer.
    /// </summary>
    internal void RemoveSPSchedulerTasksBySPTimerNum(long spTimerID)
    {
      DataOperation access = NewDataOperation();
      WhereClause whereClause = new WhereClause();

      whereClause.Add(spschedulertask.Columns.SPTIMERNUM.ColumnName, spTimerID);

      access.Delete<spschedulertask>(whereClause);
    }

    /// <summary>
    /// A missing timer is logged and reported as 0, which GetTimerSettings treats as having no
    /// blob.
    /// </summary>
    internal long GetTimerBlobID(long timerID)
    {
      DataOperation selectOperation = NewDataOperation();
      WhereClause whereClause = new WhereClause();
      whereClause.Add(sptimer.Columns.SPTIMERNUM.ColumnName, timerID);
      var result = selectOperation.Select<sptimer>(whereClause);
      if (result == null)
      {
        DiagnosticsLogger.WriteWarning(String.Format("Unable to find Timer ID {0}.", timerID));
        return 0;
      }

      return result.obblobnum;
    }

    /// <summary>
    /// Same rules as GetTimerActionSettings, applied to sptimerblob and TimerSettings.
    /// </summary>
    internal TimerSettings GetTimerSettings(long blobID)
    {
      TimerSettings timerSettings = null;
      if (blobID > 0)
      {
        using (Stream blob = BlobAccess<sptimerblob>.ReadBlob(DataSourceName, blobID))
        {
          if (blob.Length <= 0)
          {
            DiagnosticsLogger.WriteWarning(String.Format("sptimerblob {0} is empty or missing; timer settings may be lost.", blobID));
            return timerSettings;
          }

          try
          {
            DataContractSerializer serializer = new DataContractSerializer(typeof(TimerSettings));
            timerSettings = (TimerSettings)serializer.ReadObject(blob);
          }
          catch (SerializationException)
          {
            DiagnosticsLogger.WriteWarning(String.Format("Failed to deserialize sptimerblob {0}; timer settings may be lost.", blobID));
          }
        }
      }
      return timerSettings;
    }

    /// <summary>
    /// Returns the ID of the new sptimerblob row.
    /// </summary>
    internal long InsertTimerSettings(Stream stream)
    {
      if (_transactionScope != null)
      {
        return
          BlobAccess<sptimerblob>.InsertBlob(_transactionScope, stream);
      }

      return
        BlobAccess<sptimerblob>.InsertBlob(DataSourceName, stream);
    }

    /// <summary>
    /// Overwrites the content of an existing timer blob in place; the blob ID stays the same.
    /// </summary>
    internal void UpdateTimerSettings(long blobID, Stream stream)
    {
      if (_transactionScope != null)
      {
        BlobAccess<sptimerblob>.UpdateBlob(_transactionScope, stream, blobID);
      }
      else
      {
        BlobAccess<sptimerblob>.UpdateBlob(DataSourceName, stream, blobID);
      }
    }

    /// <summary>
    /// Removes only the blob; the sptimer row's obblobnum is not changed here.
    /// </summary>
    internal void DeleteTimerSettings(long blobID)
    {
      if (_transactionScope != null)
      {
        BlobAccess<sptimerblob>.DeleteBlob(_transactionScope, blobID);
      }
      else
      {
        BlobAccess<sptimerblob>.DeleteBlob(DataSourceName, blobID);
      }
    }

    /// <summary>
    /// The single Value placeholder is bound to the scan queue ID passed to Execute.
    /// </summary>
    private static IQuery _getNextRevisionIDForScanQueueQuery =
      Select.Columns(scanprocessxsq.Columns.REVISIONNUM.SQLMaxOf())
        .From<scanprocessxsq>()
        .Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.EndQuery;

    /// <summary>
    /// The Value placeholder is bound to the interface name passed to ExecuteList.
    /// </summary>
    private static IQuery _getScanQueueCustomProcessingScriptsQuery =
      Select.From<unityscriptedoper>()
        .InnerJoin<unityhandlercat>()
        .On
        .Column(unityscriptedoper.Columns.UNITYHANDCATNUM)
        .Equals
        .Column(unityhandlercat.Columns.UNITYHANDCATNUM)
        .Where
        .Column(unityhandlercat.Columns.INTERFACENAME)
        .Equals
        .Value
        .EndQuery;

    /// <summary>
    /// In.Values is filled from the InClauseList built in GetStepsData, one list per chunk.
    /// </summary>
    private static readonly IQuery _getGraphicalLocations =
      Select.From<scanprocessxss>()
            .Where.Column(scanprocessxss.Columns.STATUSSTEPNUM)
            .In.Values
          .EndQuery;

    /// <summary>
    /// Shares its InClauseList with _getGraphicalLocations, so both lists cover the same steps.
    /// </summary>
    private static readonly IQuery _getCustomSettings =
      Select.From<sqbatchcustom>()
            .Where.Column(sqbatchcustom.Columns.STATUSSTEPNUM)
            .In.Values
          .EndQuery;

    #region DataObjects

    /// <summary>
    /// Result row of GetStepsData; Settings and GraphicalLocation are null when they could not be
    /// loaded or do not exist.
    /// </summary>
    internal class StatusStepWithData
    {
      public StatusStepWithData()
      {
        // Created up front so GetStepsData can AddRange into it; the private setter keeps the
        // instance fixed while its contents change.
        CustomProcessSettings = new List<sqbatchcustom>();
      }
      public statusstep Step { get; set; }
      public BatchDocumentStepSettings Settings { get; set; }
      public scanprocessxss GraphicalLocation { get; set; }
      public IList<sqbatchcustom> CustomProcessSettings { get; private set; }
    }

    /// <summary>
    /// Result row of GetSPTimersData pairing a timer with its deserialized settings.
    /// </summary>
    internal class SPTimerWithData
    {
      public SPTimerWithData()
      {
      }

      public sptimer SPTimer { get; set; }
      public TimerSettings Settings { get; set; }
    }

    /// <summary>
    /// Result row of GetTimerActionsData pairing a timer action with its deserialized settings.
    /// </summary>
    internal class TimerActionWithData
    {
      public TimerActionWithData()
      {
      }

      public sptimeraction TimerAction { get; set; }
      public TimerActionSettings ActionSettings { get; set; }
    }

    #endregion
  }
}
