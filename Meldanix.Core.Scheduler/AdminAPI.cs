using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Common.Core.Scheduler.ProgressInfo;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.Scheduler.Audit;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Core.Scheduler.Meta;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Core.Scheduler.Exceptions;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Meldanix.Common.Core.Workflow;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scheduler
{
  /// <summary>
  /// The Administration API for the Core Scheduler
  /// </summary>
  public class AdminAPI
  {
    private readonly Session _session;
    private readonly AdminDataAccess _dataAccess;
    private HashSet<SchedulerTaskType> _availableTaskTypeList;
    private object _lock = new object();
    /// <summary>
    /// Upper limit on the number of rows GetTaskHistory returns.
    /// </summary>
    private const long MAX_TASK_HISTORY_ENTRY_COUNT = 100;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="session"></param>
    public AdminAPI(Session session)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      _session = session;
      _dataAccess = new AdminDataAccess(_session);
    }

    /// <summary>
    /// Returns a list of the SchedulerTaskTypes that are available to the user based on feature licensing and permissions.
    /// </summary>
    public IEnumerable<SchedulerTaskType> GetSchedulerTaskTypesAvailableToUser()
    {
      // Double-checked lock. The task type set is built once per AdminAPI instance and then
      // reused, so later permission changes are not picked up by this instance.
      if (_availableTaskTypeList == null)
      {
        lock (_lock)
        {
          if (_availableTaskTypeList == null)
          {
            _availableTaskTypeList = new HashSet<SchedulerTaskType>(SchedulerTaskMetaController.GetTaskTypesAvailableToUser(_session));
          }
        }
      }
      return _availableTaskTypeList;
    }


    /// <summary>
    /// Generates saves a Task Configuration Report
    /// </summary>
    /// <param name="timeZoneInfoIdString"></param>
    /// <param name="taskGroupId"></param>
    /// <param name="taskIds"></param>
    /// <param name="includeUserGroups"></param>
    /// <param name="includeSchedules"></param>
    /// <param name="includeExecutionWindows"></param>
    /// <param name="includeLastNextExecution"></param>
    /// <param name="returnStream"></param>
    /// <param name="archive"></param>
    /// <param name="archiveDescription"></param>
    /// <param name="cancellation"></param>
    /// <param name="progress"></param>
    /// <returns></returns>
    public Stream CreateConfigurationReport(
      string timeZoneInfoIdString,
      long taskGroupId,
      IEnumerable<long> taskIds,
      bool includeUserGroups,
      bool includeSchedules,
      bool includeExecutionWindows,
      bool includeLastNextExecution,
      bool returnStream,
      bool archive,
      string archiveDescription,
      CancellationToken cancellation,
      IProgress<TaskReportProgressInfo> progress)

    {
      ConfigurationReport report = new ConfigurationReport(_session, timeZoneInfoIdString);
      IEnumerable<TaskInfo> taskInfoList;
      // A group ID of 0 selects every configurable task. A group ID of -1 is mapped to 0, and any
      // other value selects that group.
      if (taskGroupId == 0) //All tasks
      {
        taskInfoList = GetConfigurableTasksForUser();
      }
      else
      {
        // Example: taskGroupId -1 becomes 0 here, while GetConfigurableTasksForUser() with no
        // argument passes -1 down.
        taskInfoList = GetConfigurableTasksForUser(taskGroupId == -1 ? 0 : taskGroupId);
      }

      // An empty taskIds list means every task in the chosen group. Otherwise only IDs present in
      // both sets are reported.
      bool all = !taskIds.Any();
      foreach (TaskInfo t in taskInfoList)
      {
        if (all || taskIds.Contains(t.ID))
        {
          report.AddTask(t.ID);
        }
      }

      Stream generatedReport = report.CreateReport(includeUserGroups, includeSchedules, includeExecutionWindows, includeLastNextExecution, cancellation, progress);
      if (archive)
      {
        // The archive needs the text file type with ID 1. If it cannot be found, the method throws
        // before anything is stored.
        FileType fileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(1);//Text
        if (fileType == null)
        {
          throw new Exception(string.Concat("Unable to find Text (", 1, ") file type"));
        }

        ArchiveStream(_session, 59 /*System Configuration report*/, "txt", fileType, generatedReport, archiveDescription, returnStream);
      }

      if (returnStream)
      {
        generatedReport.Seek(0, SeekOrigin.Begin);
        return generatedReport;
      }
      else
      {
        generatedReport.Dispose();
        return null;
      }
    }

    /// <summary>
    /// Generates saves a Task Execution History Report
    /// </summary>
    /// <param name="timeZoneInfoIdString"></param>
    /// <param name="taskGroupId"></param>
    /// <param name="taskIds"></param>
    /// <param name="fromDateTime"></param>
    /// <param name="toDateTime"></param>
    /// <param name="returnStream"></param>
    /// <param name="archive"></param>
    /// <param name="archiveDescription"></param>
    /// <param name="cancellation"></param>
    /// <param name="progress"></param>
    /// <returns></returns>
    public Stream CreateExecutionHistoryReport(
      string timeZoneInfoIdString,
      long taskGroupId,
      IEnumerable<long> taskIds,
      DateTime fromDateTime,
      DateTime toDateTime,
      bool returnStream,
      bool archive,
      string archiveDescription,
      CancellationToken cancellation,
      IProgress<TaskReportProgressInfo> progress)
    {

      ExecutionHistoryReport report = new ExecutionHistoryReport(_session, timeZoneInfoIdString);
      HashSet<long> userConfigurableIDs = null;
      // Users who can configure all tasks pass a null set, so no per-task restriction is applied.
      // Everyone else only sees history for tasks they may configure in the group.
      if(!PermissionsManager.CanConfigureAllTasks(_session))
      {
        userConfigurableIDs = new HashSet<long>(GetConfigurableTasksForUser(taskGroupId).Select(o => o.ID));
      }
      Stream generatedReport = report.CreateReport(taskGroupId, taskIds, userConfigurableIDs, fromDateTime, toDateTime, cancellation, progress);
      if (archive)
      {
        FileType fileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(1);//Text
        if (fileType == null)
        {
          throw new Exception(string.Concat("Unable to find Text (", 1, ") file type"));
        }

        ArchiveStream(_session, 59 /*System Configuration report*/, "txt", fileType, generatedReport, archiveDescription, returnStream);
      }

      if (returnStream)
      {
        generatedReport.Seek(0, SeekOrigin.Begin);
        return generatedReport;
      }
      else
      {
        generatedReport.Dispose();
        return null;
      }
    }

    private static long ArchiveStream(Session session, long docTypeID, string fileExtension, FileType fileType, Stream stream, string description, bool leaveStreamOpen)
    {
      DocumentType docType = DocumentType.FromID(session, docTypeID);

      if (fileType == null)
      {
        fileType = docType.FileType;
      }

      // When the caller keeps the stream, a copy is stored instead, because PageData is disposed
      // after storing and would close the caller's stream.
      Stream streamToStore = stream;
      if (leaveStreamOpen)
      {
        streamToStore = new MemoryStream();
        stream.CopyTo(streamToStore);
        // The copy is rewound so that storage reads it from the start. The source stream is left
        // at its end, so the callers seek it back to 0 before returning it.
        streamToStore.Seek(0, SeekOrigin.Begin);
      }

      DocumentStorageProperties docProperties = new DocumentStorageProperties();
      docProperties.DocumentProperties.DocumentType = docType;
      docProperties.SystemProperties.FileType = fileType;

      Document doc;

      // The description keyword is only attached when the document type carries the Description
      // keyword type and the text is not blank. Otherwise the document is stored without keywords.
      if (docType.KeywordTypes.ContainsID((long)SystemKeywordTypes.Description) && !string.IsNullOrWhiteSpace(description))
      {
        KeywordType kt = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.Description);
        Guard.VerifyArgumentNotNull(kt, "Description KeywordType");

        Meldanix.Common.Core.Keywords.Keyword keyword = kt.CreateKeyword(session);

        keyword.SetValue(description);

        docProperties.KeywordProperties.Keywords = new KeywordList();
        docProperties.KeywordProperties.Keywords.Add(keyword);
      }

      using (PageData pageData = new PageData(streamToStore, fileExtension))
      {
        StorageProvider storageProvider = new StorageProvider(session);
        doc = storageProvider.StoreNewDocument(pageData, docProperties);
      }

      return doc.ID;
    }
    /// <summary>
    /// Purges the execution history of SchedulerTasks and builds a purge report that is stored in as a document
    /// </summary>
    /// <param name="timeZoneInfoIdString"></param>
    /// <param name="taskGroupID"></param>
    /// <param name="purgeAll"></param>
    /// <param name="fromDateTime"></param>
    /// <param name="toDateTime"></param>
    /// <param name="cancellation"></param>
    /// <param name="progress"></param>
    public bool PurgeExecutionHistory(
      string timeZoneInfoIdString,
      long taskGroupID,
      bool purgeAll,
      DateTime fromDateTime,
      DateTime toDateTime,
      CancellationToken cancellation,
      IProgress<TaskReportProgressInfo> progress = null)
    {

      PurgeHistoryReport report = new PurgeHistoryReport(_session, timeZoneInfoIdString);
      // The purge report is built and archived before any rows are deleted, so the log captures
      // the history that is about to be removed.
      Stream generatedReport = report.CreateReport(taskGroupID, purgeAll, fromDateTime, toDateTime, cancellation, progress);

      FileType fileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(1);//Text
      if (fileType == null)
      {
        throw new Exception(string.Concat("Unable to find Text (", 1, ") file type"));
      }

      ArchiveStream(_session, 3 /*Purge Log*/, "txt", fileType, generatedReport, Strings.GetString("STR_RC_PURGE_LOG_SC_TASK_EXEC_HISTORY"), false);
      // An unknown time zone ID throws here, after the report has been archived but before
      // anything is deleted.
      TimeZoneInfo tzInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZoneInfoIdString);
      if (purgeAll)
      {
        _dataAccess.DeleteAllTaskExecHistory(taskGroupID);
      }
      else
      {
        // A from-date with a year before 1900 is treated as open-ended, and everything before
        // toDateTime is deleted.
        if (fromDateTime.Year < 1900)
        {
          _dataAccess.DeleteTaskExecHistoryBefore(taskGroupID, tzInfo, toDateTime);
        }
        else
        {
          _dataAccess.DeleteTaskExecHistoryForDateRange(taskGroupID, tzInfo, fromDateTime, toDateTime);
        }
      }
      return true;
    }

    /// <summary>
    /// Requests the audit log for the given session and converts the dates using the given time zone
    /// </summary>
    /// <param name="filter"></param>
    /// <param name="timeZoneInfoIdString"></param>
    /// <param name="cancellation"></param>
    public AuditLogInfo GetAuditLog(AuditLogFilter filter, string timeZoneInfoIdString, CancellationToken cancellation)
    {
      if (!PermissionsManager.CanViewAuditLog(_session))
      {
        throw new Exception("User attempted to view scheduler audit log, but does not have the required permissions");
      }
      TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZoneInfoIdString);

      return _dataAccess.GetAuditLog(filter, timeZoneInfo, cancellation);
    }

    /// <summary>
    /// Requests the information needed to populate the task selection filter in the Scheduler tab audit log
    /// </summary>
    /// <returns></returns>
    public IEnumerable<IdNamePair> GetTaskSelectionForAuditLog()
    {
      PermissionsManager.VerifyCanViewAuditLog(_session);
      return _dataAccess.GetTaskSelectionForAuditLog();
    }
    /// <summary>
    /// Requests the information needed to populate the schedule selection filter in the Scheduler tab audit log
    /// </summary>
    /// <returns></returns>
    public IEnumerable<IdNamePair> GetScheduleSelectionForAuditLog()
    {
      PermissionsManager.VerifyCanViewAuditLog(_session);
      return _dataAccess.GetScheduleSelectionForAuditLog();
    }
    /// <summary>
    /// Requests the information needed to populate the execution window selection filter in the Scheduler tab audit log
    /// </summary>
    /// <returns></returns>
    public IEnumerable<IdNamePair> GetExecutionWindowsSelectionForAuditLog()
    {
      PermissionsManager.VerifyCanViewAuditLog(_session);
      return _dataAccess.GetExecutionWindowsSelectionForAuditLog();
    }

    /// <summary>
    /// Retrieves the scheduler tasks that use the given workflow timer ID
    /// </summary>
    /// <param name="workflowTimerId">ID of the workflow timer used by the Scheduler for backwards compatibility</param>
    /// <returns></returns>
    public IEnumerable<Meldanix.Common.Core.Workflow.WFTaskInfo> GetAllTasksUsingWorkflowTimer(long workflowTimerId)
    {
      // The task context is shared across the lazy loop. Results are produced only as the caller
      // enumerates, and each task is loaded with runtime info.
      List <long> scheduledTaskIds = _dataAccess.GetTaskIdsAssignedToWorkflowTimer(workflowTimerId);

      AdminDataAccess.TaskContext context = new AdminDataAccess.TaskContext(_dataAccess);
      foreach (long taskId in scheduledTaskIds)
      {
        TaskInfo task = _dataAccess.GetTaskByID(taskId, true, context);
        yield return new Meldanix.Common.Core.Workflow.WFTaskInfo(task);
      }
    }

    /// <summary>
    /// Retrieves and deletes the scheduled tasks that use the given workflow timer ID
    /// </summary>
    /// <param name="transactionScope">BEGIN transaction scope</param>
    /// <param name="workflowTimerId">ID of the workflow timer used by the Scheduler for backwards compatibility</param>
    [Obsolete("This function is deprecated.  Using other option to pass in DatabaseContext from Meldanix.Data for corresponding functionality.")]
    public void DeleteAllTasksUsingWorkflowTimer(TransactionScope transactionScope, long workflowTimerId)
    {
      // The IDs are read and the deletes run through the same transaction-scoped accessor.
      AdminDataAccess dataAccessDelete = (transactionScope == null) ? new AdminDataAccess(_session) : new AdminDataAccess(_session, transactionScope);
      List<long> scheduledTaskIds = dataAccessDelete.GetTaskIdsAssignedToWorkflowTimer(workflowTimerId);

      foreach (long taskId in scheduledTaskIds)
      {
        dataAccessDelete.DeleteTask(taskId, workflowTimerId);
      }
    }

    /// <summary>
    /// Retrieves and deletes the scheduled tasks that use the given workflow timer ID
    /// </summary>
    /// <param name="workflowTimerId">ID of the workflow timer used by the Scheduler for backwards compatibility</param>
    /// <param name="context">an optional database context</param>
    public void DeleteAllTasksUsingWorkflowTimer(long workflowTimerId, DatabaseContext context = null)
    {
      // Without a context a new DatabaseContext is created, and both the lookup and the deletes
      // run on the same accessor.
      AdminDataAccess dataAccessDelete = (context == null) ? new AdminDataAccess(new DatabaseContext(_session.DataSourceName), _session) : new AdminDataAccess(context, _session);
      List<long> scheduledTaskIds = dataAccessDelete.GetTaskIdsAssignedToWorkflowTimer(workflowTimerId);

      foreach (long taskId in scheduledTaskIds)
      {
        dataAccessDelete.DeleteTask(taskId, workflowTimerId);
      }
    }

    /// <summary>
    /// Retrieves legacy WK Timers
    /// </summary>
    /// <returns></returns>
    public ElementList GetAllSPTimers()
    {
      return _dataAccess.GetAllSPTimers();
    }

    /// <summary>
    /// Retrieves a legacy WK Timer or ServicePack Timer by its ID.
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public Element GetSPTimerByID(long taskId)
    {
      return _dataAccess.GetSPTimerByID(taskId);
    }

    /// <summary>
    /// Returns a collection of all available Scheduler Groups
    /// </summary>
    /// <returns></returns>
    public IEnumerable<TaskGroupInfo> GetAllTaskGroups()
    {
      return _dataAccess.GetAllTaskGroups();
    }

    /// <summary>
    /// Gets a specific Task Group by ID
    /// </summary>
    /// <param name="taskGroupID"></param>
    /// <returns></returns>
    public TaskGroupInfo GetTaskGroup(long taskGroupID)
    {
      return _dataAccess.GetTaskGroup(taskGroupID);
    }

    /// <summary>
    /// Determines if the Task Group exits, 0 is always valid and means the "Default" unassigned task group
    /// </summary>
    /// <param name="taskGroupId"></param>
    /// <returns></returns>
    public bool IsValidTaskGroupId(long taskGroupId)
    {
      // 0 is the default, unassigned group, so it is valid without a database lookup.
      if (taskGroupId == 0)
      {
        return true;
      }

      return _dataAccess.IsValidTaskGroupId(taskGroupId);
    }

    /// <summary>
    /// Used to determine if a the given name is already in use for a Task Group. The nameClash is true if the name is already in use and not by the desired Task Group. The objectInUse will be null if the name class is false and is non-null otherwise.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="ignoreID"></param>
    /// <returns></returns>
    public bool IsTaskGroupNameInUse(string name, long ignoreID)
    {
      Guard.StringIsNotNullOrEmpty(name, "name");

      return _dataAccess.IsTaskGroupNameInUse(name, ignoreID);
    }

    /// <summary>
    /// Creates a new Task Group for running tasks. After creating the task group the task group needs to be assigned to tasks through the SchedulerTask object.
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public long CreateTaskGroup(TaskGroupInfo info)
    {
      Guard.VerifyArgumentNotNull(info, "info");
      info.Validate();
      // Check to see if passed name is in use already
      if (_dataAccess.IsTaskGroupNameInUse(info.Name, 0))
      {
        throw new NameInUseException(info.Name);
      }

      return _dataAccess.CreateTaskGroup(info);
    }

    /// <summary>
    /// Updates and existing Task Group for running tasks. This allows for changing the name of the group.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="info"></param>
    public void UpdateTaskGroup(long id, TaskGroupInfo info)
    {
      Guard.VerifyArgumentNotZero(id, "id");
      Guard.VerifyArgumentNotNull(info, "info");

      // A group is shared by the tasks of every user, so changing it takes the right to
      // configure all tasks.
      if (!PermissionsManager.CanConfigureAllTasks(_session))
      {
        throw new PermissionsException("User does not have permissions to configure the task group");
      }

      info.Validate();
      // The clash check ignores info.ID, while the update itself targets id. The two are expected
      // to match.
      if (_dataAccess.IsTaskGroupNameInUse(info.Name, info.ID))
      {
        throw new NameInUseException(info.Name);
      }

      _dataAccess.UpdateTaskGroup(id, info);
    }

    /// <summary>
    /// Deletes an existing Task Group for running tasks. This only works if the Task Group is not being used by any tasks. If the group is being used by a task then the task will fail:
    /// </summary>
    /// <param name="id"></param>
    public void DeleteTaskGroup(long id)
    {
      // Only positive IDs are accepted, so the default group 0 cannot be deleted.
      Guard.VerifyArgumentGreaterThanZero(id, "id");
      _dataAccess.DeleteTaskGroup(id);
    }

    /// <summary>
    /// Returns a boolean value that corresponds to whether or not a task group is assoc
    ///iated with a task along with any instances of that task that are currently runni
    ///ng.
    /// </summary>
    /// <param name="taskGroupId"></param>
    public bool IsTaskGroupInUse(long taskGroupId)
    {
      Guard.VerifyArgumentNotZero(taskGroupId, "taskGroupId");
      return _dataAccess.IsTaskGroupInUse(taskGroupId);
    }

    /// <summary>
    /// Assigns the Task Group to the tasks with the matching id in the tasksIds list.  If tasks listed in the TaskIds are missing or untrusted, the operation will not cause a failure for existing tasks.
    /// </summary>
    /// <param name="taskGroupId"></param>
    /// <param name="taskIds"></param>
    /// <exception cref="ArgumentException">If taskGroupId is negative</exception>
    /// <exception cref="ArgumentNullException">If taskIds is null</exception>
    public void SetTaskGroupOnTasks(long taskGroupId, IEnumerable<long> taskIds)
    {
      // 0 is allowed here and assigns the tasks to the default group.
      Guard.VerifyArgumentGreaterThanEqualZero(taskGroupId, "taskGroupId");
      Guard.VerifyArgumentNotNull(taskIds, "taskIds");

      VerifyUserCanConfigureTasks(taskIds);

      _dataAccess.SetTaskGroupOnTasks(taskGroupId, taskIds);
    }

    /// <summary>
    /// Get the list of tasks a user can configure.  These are the tasks that the user has config access to and permission to view and use.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<TaskInfo> GetConfigurableTasksForUser()
    {
      // -1 is passed down to the data layer as the group ID for all tasks.
      return GetConfigurableTasksForUser(-1);
    }

    /// <summary>
    /// Get the list of tasks a user can configure.  These are the tasks that the user has config access to and permission to view and use.
    /// </summary>
    /// <param name="taskGroupId"></param>
    /// <returns></returns>
    public IEnumerable<TaskInfo> GetConfigurableTasksForUser(long taskGroupId)
    {
      // The available types are recomputed on every call rather than taken from the cached set in
      // GetSchedulerTaskTypesAvailableToUser.
      IEnumerable<SchedulerTaskType> availableTypes = new HashSet<SchedulerTaskType>(SchedulerTaskMetaController.GetTaskTypesAvailableToUser(_session));
      if (PermissionsManager.CanConfigureAllTasks(_session))
      {
        return _dataAccess.GetAllTasks(availableTypes, taskGroupId);
      }

      return _dataAccess.GetConfigurableTasksForUser(availableTypes, taskGroupId, _session.User.ID); ;
    }

    /// <summary>
    /// Get the list of tasks that are associated as preclient workflow timers for the given workflow and queue
    /// </summary>
    /// <param name="lcID"></param>
    /// <param name="queueID"></param>
    /// <returns></returns>
    public IEnumerable<TaskInfo> GetWorkflowTasksForUser(long lcID, long queueID)
    {
      if (PermissionsManager.CanConfigureAllTasks(_session))
      {
        return _dataAccess.GetWorkflowTasks(lcID, queueID);
      }

      return _dataAccess.GetWorkflowTasksForUser(lcID, queueID, _session.User.ID); ;
    }
    /// <summary>
    /// GetSchedulerTaskByID
    /// </summary>
    /// <param name="id"></param>
    /// <param name="includeruntimeinfo"></param>
    /// <returns></returns>
    public TaskInfo GetTaskByID(long id, bool includeruntimeinfo = false)
    {
      VerifyUserCanConfigureTask(id);

      return _dataAccess.GetTaskByID(id, includeruntimeinfo);
    }

    private void VerifyUserCanConfigureTask(long taskId)
    {
      if (!CanUserConfigureTask(taskId))
      {
        throw new PermissionsException("User does not have permissions to configure the task");
      }
    }

    private bool CanUserConfigureTask(long taskId)
    {
      if (PermissionsManager.CanConfigureAllTasks(_session))
      {
        return true;
      }

      return _dataAccess.CanUserConfigureTask(_session.User.ID, taskId);
    }

    private void VerifyUserCanConfigureTasks(IEnumerable<long> taskIds)
    {
      if (!CanUserConfigureTasks(taskIds))
      {
        throw new Exception(
          $"User [{_session.User.ID}] {_session.User.Name} does not have permissions to configure some of the tasks");
      }
    }

    private bool CanUserConfigureTasks(IEnumerable<long> taskIds)
    {
      if (PermissionsManager.CanConfigureAllTasks(_session))
      {
        return true;
      }

      return _dataAccess.CanUserConfigureTasks(_session.User.ID, taskIds);
    }
    /// <summary>
    /// Checks to see if the given name is already in use for a task. The nameClash is true if the name is already in use and not by the desired task. The objectInUse will be 0 if the name class is false and is non-null otherwise. The objectInUse value can be used to display the tasks that is using the same name.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="ignoreID"></param>
    /// <returns></returns>
    public bool IsTaskNameInUse(string name, long ignoreID)
    {
      Guard.StringIsNotNullOrEmpty(name, "name");

      return _dataAccess.IsTaskNameInUse(name, ignoreID);
    }
    /// <summary>
    /// Creates a task based on the given property bag. A task is identified by a unique number, the id, is auto generated by the scheduler.
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public long CreateTask(TaskInfo info)
    {
      return InternalCreateTask(info, 0);
    }

    /// <summary>
    /// Creates a task based on the given property bag. A task is identified by a unique number, the id, is auto generated by the scheduler.
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public long CreateTaskForWFTimerConversion(TaskInfo info, long workflowTimerId)
    {
      return InternalCreateTask(info, workflowTimerId);
    }

    /// <summary>
    /// The workflowTimerId is for backwards compatibility and the methods calling this function should be removed once public versions of these functions are removed.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="workflowTimerId"></param>
    /// <returns></returns>
    private long InternalCreateTask(TaskInfo info, long workflowTimerId)
    {
      Guard.VerifyArgumentNotNull(info, "info");
      info.Validate();
    
      // The group is re-checked because it may have been deleted after the caller loaded it.
      if (!IsValidTaskGroupId(info.TaskGroupID))
      {
        throw new TaskValidationException("The task group no longer exists");
      }

      // Feature licensing and permissions decide which task types this user may create.
      if (!SchedulerTaskMetaController.IsTaskTypeAvailableToUser(info.TaskType, _session))
      {
        throw new Exception("User does not have the privileges to create tasks of this type");
      }

      // Check to see if passed name is in use already
      if (_dataAccess.IsTaskNameInUse(info.Name, 0))
      {
        throw new NameInUseException(info.Name);
      }

      // A non-zero workflowTimerId links the new task to a workflow timer during conversion. 0
      // means no link.
      return _dataAccess.CreateTask(info, workflowTimerId);
    }

    /// <summary>
    /// Updates and existing task for running the scheduled action.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="info"></param>
    public void UpdateTask(long id, TaskInfo info)
    {
      Guard.VerifyArgumentNotZero(id, "id");
      Guard.VerifyArgumentNotNull(info, "info");

      VerifyUserCanConfigureTask(id);

      info.Validate();
      if (!IsValidTaskGroupId(info.TaskGroupID))
      {
        throw new TaskValidationException("The task group no longer exists");
      }
      if (!SchedulerTaskMetaController.IsTaskTypeAvailableToUser(info.TaskType, _session))
      {
        throw new Exception("User does not have the privileges to update tasks of this type");
      }
      if (_dataAccess.IsTaskNameInUse(info.Name, info.ID))
      {
        throw new NameInUseException(info.Name);
      }

      _dataAccess.UpdateTask(id, info);
    }

    /// <summary>
    /// Deletes an existing task for running the scheduled action.
    /// </summary>
    /// <param name="idList"></param>
    /// <param name="cancellation"></param>
    /// <param name="progress"></param>
    public void DeleteTasks(List<long> idList, CancellationToken cancellation, IProgress<NameAndCountProgressInfo> progress)
    {
      // An empty list returns at once. A null list throws, because Any() is called on it.
      if (!idList.Any())
        return;

      //Check they have permission for each id
      foreach (long id in idList)
      {
        VerifyUserCanConfigureTask(id);
      }

      HashSet<SchedulerTaskType> availableTypes = new HashSet<SchedulerTaskType>(SchedulerTaskMetaController.GetTaskTypesAvailableToUser(_session));
      for (int i = 0; i < idList.Count; i++)
      {
        long taskId = idList[i];

        // IDs that no longer resolve are skipped without reporting progress.
        if (!_dataAccess.TryGetTaskNameAndTypeAndGroup(taskId, out string name, out SchedulerTaskType taskType, out long taskGroupId))
        {
          continue;
        }

        // Tasks in group -2 are system-wide tasks. Meeting one throws partway through, and tasks
        // earlier in the list stay deleted.
        if (taskGroupId == -2)
        {
          throw new Exception("System wide tasks cannot be deleted");
        }
        if (!availableTypes.Contains(taskType))
        {
          throw new Exception("User does not have the privileges to delete tasks of this type");
        }

        if (progress != null)
        {
          progress.Report(new NameAndCountProgressInfo(name, i + 1, idList.Count));
        }

        // Cancellation is checked after progress is reported but before each delete, so tasks
        // already deleted stay deleted.
        cancellation.ThrowIfCancellationRequested();

        _dataAccess.DeleteTask(taskId);
      }
    }

    /// <summary>
    /// Manually executes a task
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="cancellation"></param>
    /// <param name="progress"></param>
    public void ExecuteTask(long taskId, CancellationToken cancellation, IProgress<ExecuteTaskProgressInfo> progress)
    {
      Utilities.Log(LogLevel.Trace, "ExecuteTask In: Datasource '{0}' Task ID {1}", _session.DataSourceName, taskId);
      SchedulerTask task = SchedulerTask.FromID(_session.DataSourceName, taskId);
      if (task == null)
      {
        Utilities.Log(LogLevel.Error, "Datasource '{0}': Task ID {1} not Found", _session.DataSourceName, taskId);
        throw new Exception("Task does not exist");
      }

      if (!CanUserConfigureTask(taskId))
      {
        Utilities.Log(LogLevel.Error, "Datasource '{0}': User {1} has insufficient privileges to configure the task and execute it, Task {2}", _session.DataSourceName, _session.User.ID, task.ToString());
        throw new Exception("User does not have the privileges to configure this task and cannot execute it");
      }

      if (!SchedulerTaskMetaController.IsTaskTypeAvailableToUser(task.SchedulerTaskType, _session))
      {
        Utilities.Log(LogLevel.Error, "Datasource '{0}': User {1} has insufficient privileges to execute Task {2}", _session.DataSourceName, _session.User.ID, task.ToString());
        throw new Exception("User does not have the privileges to execute tasks of this type");
      }

      // The audit entry is written before the job runs, so a manual run is recorded even if it
      // later fails or is cancelled.
      SchedulerAuditLog.CreateTaskManualExecutionLogEntry(_session, taskId);

      Utilities.Log(LogLevel.Information, "Datasource '{0}': Will Execute Task {1}", _session.DataSourceName, task.ToString());
      SchedulerJob job = SchedulerJob.CreateManualSchedulerJobForTask(_session.DataSourceName, task);
      // Cancelling the token aborts the running job. A cancelled job is then rethrown as
      // OperationCanceledException carrying the token.
      cancellation.Register(job.Abort);

      // -3 is passed to Execute for manual runs.
      job.Execute(_session, -3, progress);
      if (job.Cancelled)
      {
        Utilities.Log(LogLevel.Information, "Datasource '{0}': Task {1} Aborted", _session.DataSourceName, task.ToString());
        throw new OperationCanceledException(cancellation);
      }

      Utilities.Log(LogLevel.Trace, "ExecuteTask Out: Datasource '{0}' Task ID {1}", _session.DataSourceName, taskId);
    }

    /// <summary>
    /// Gets the configuration of a task by providerType
    /// </summary>
    /// <param name="session"></param>
    /// <param name="providerType"></param>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public static ISchedulerTaskConfiguration GetProviderTypeTaskConfiguration(Session session, SchedulerTaskType providerType, long taskId)
    {
      ISchedulerTaskMeta meta = SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(providerType);
      // An unknown provider type returns null. The setters and deleters do nothing for it.
      if (meta != null)
      {
        return meta.GetTaskConfiguration(session, taskId);
      }

      return null;
    }

    /// <summary>
    /// Sets the configuration of a task by providerType using an element.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="providerType"></param>
    /// <param name="taskId"></param>
    /// <param name="configurationElement"></param>
    /// <remarks>This is problematic if to and from a page generates an Element of a different type as it will overwrite the config in the wrong node.</remarks>
    public static void SetProviderTypeTaskConfiguration(Session session, SchedulerTaskType providerType, long taskId, Element configurationElement)
    {
      ISchedulerTaskMeta meta = SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(providerType);
      if (meta != null)
      {
        // The element is converted by this provider's meta, so an element built for another type
        // would be written into this task's configuration.
        ISchedulerTaskConfiguration configuration = meta.GetTaskConfiguration(session, configurationElement);
        meta.SetTaskConfiguration(session, taskId, configuration);
      }
    }

    /// <summary>
    /// Sets the configuration of a task by task ID using a configuration class.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="providerType"></param>
    /// <param name="taskId"></param>
    /// <param name="configuration"></param>
    public static void SetProviderTypeTaskConfiguration(Session session, SchedulerTaskType providerType, long taskId, ISchedulerTaskConfiguration configuration)
    {
      ISchedulerTaskMeta meta = SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(providerType);
      if (meta != null)
      {
        meta.SetTaskConfiguration(session, taskId, configuration);
      }
    }

    /// <summary>
    /// Deletes the configuration of a task by providerType
    /// </summary>
    /// <param name="session"></param>
    /// <param name="providerType"></param>
    /// <param name="taskId"></param>
    public static void DeleteProviderTypeTaskConfiguration(Session session, SchedulerTaskType providerType, long taskId)
    {
      ISchedulerTaskMeta meta = SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(providerType);
      if (meta != null)
      {
        meta.DeleteTaskConfiguration(session, taskId);
      }
    }

    /// <summary>
    /// Deletes the configuration of a task by providerType within the given database context
    /// </summary>
    /// <param name="session"></param>
    /// <param name="ctx"></param>
    /// <param name="providerType"></param>
    /// <param name="taskId"></param>
    public static void DeleteProviderTypeTaskConfiguration(Session session, DatabaseContext ctx, SchedulerTaskType providerType, long taskId)
    {
      // Providers that implement ISchedulerTaskMeta2 delete within the given context. Others fall
      // back to the version without a context, which ignores ctx.
      if (SchedulerTaskMetaController.GetSchedulerTaskMetaForTaskType(providerType) is ISchedulerTaskMeta2 meta2)
      {
        meta2.DeleteTaskConfiguration(session, ctx, taskId);
      }
      else
      {
        DeleteProviderTypeTaskConfiguration(session, providerType, taskId);
      }

    }

    /// <summary>
    /// Gets the list of past task history records. Only the last MAX_TASK_HISTORY_ENTRY_COUNT rows are returned.
    /// </summary>
    /// <param name="taskID"></param>
    /// <returns></returns>
    public IEnumerable<TaskHistoryInfo> GetTaskHistory(long taskID)
    {
      if (!CanUserConfigureTask(taskID))
      {
        throw new Exception("User does not have rights to configure task: " + taskID);
      }

      // At most 100 history rows are returned.
      return _dataAccess.GetTaskHistory(taskID, MAX_TASK_HISTORY_ENTRY_COUNT);
    }

    /// <summary>
    /// Clears the error fields from the given task.
    /// </summary>
    /// <param name="taskID"></param>
    public void ClearTaskErrorState(long taskID)
    {
      if (!CanUserConfigureTask(taskID))
      {
        throw new Exception("User does not have rights to configure task: " + taskID);
      }

      _dataAccess.ClearTaskErrorState(taskID);
    }

    /// <summary>
    /// Enables or disables the given task
    /// </summary>
    /// <param name="taskID"></param>
    /// <param name="enable"></param>
    public void EnableOrDisableTask(long taskID, bool enable)
    {
      if (!CanUserConfigureTask(taskID))
      {
        throw new Exception("User does not have rights to configure task: " + taskID);
      }

      _dataAccess.EnableOrDisableTask(taskID, enable);
    }

    /// <summary>
    /// Cancels the currently running instance of the given task if it exists
    /// </summary>
    /// <param name="taskID"></param>
    public void CancelTask(long taskID)
    {
      if (!CanUserConfigureTask(taskID))
      {
        throw new Exception("User does not have rights to configure task: " + taskID);
      }

      _dataAccess.CancelTask(taskID);
    }

    /// <summary>
    /// Used with altering the configuration of a task to update the newly assigned schedules with the current time
    /// </summary>
    /// <param name="taskId"></param>
    public void CreateJobsForTask(long taskId)
    {
      _dataAccess.CreateOrUpdateJobsForTask(taskId);
    }
    /// <summary>
    /// Used with altering the configuration of a schedule to update all the tasks that use that schedule with the current time
    /// </summary>
    /// <param name="scheduleId"></param>
    public void UpdateJobsForSchedule(long scheduleId)
    {
      _dataAccess.CreateOrUpdateJobsForSchedule(scheduleId, 0, null);
    }
    /// <summary>
    /// Used with altering the configuration of a schedule to update all the tasks that use that execution window with the current time
    /// </summary>
    /// <param name="execWndid"></param>
    public void UpdateJobsForExecutionWindow(long execWndid)
    {
      _dataAccess.CreateOrUpdateJobsForTasksAssociatedWithExecWnd(execWndid);
    }
    /// <summary>
    /// Returns the session's Timezone info.
    /// </summary>
    /// <returns></returns>
    public string GetSessionTimeZoneId()
    {
      object resultString;
      string results;
      // Falls back to the server's local time zone when no override is cached for the session.
      if (_session.Cache.TryGetItem(CacheKey.ClientSessionKeywordTimeZoneOverride, out resultString))
      {
        results = System.Convert.ToString(resultString);
      }
      else
      {
        results = TimeZoneInfo.Local.Id;
      }
      return results;
    }

    /// <summary>
    /// Sets the session's Timezone info.
    /// </summary>
    /// <returns></returns>
    public void SetSessionTimeZoneId(string timezoneinfoidstring)
    {
      //Clear any cached values to ensure the latest retrieval
      _session.Cache.RemoveItem(CacheKey.ClientSessionKeywordTimeZoneOverride, true);

      object resultString;
      _session.Cache.TryAddItem(CacheKey.ClientSessionKeywordTimeZoneOverride, timezoneinfoidstring, out resultString);
    }


    /// <summary>
    /// Database time in UTC is used instead of the local clock so that timestamps taken on
    /// different machines agree with each other.
    /// </summary>
    public DateTime GetItemImportedTimestamp()
    {
      //Don't use a Now, that would use the system, on multiple machines times won't be in agreement.  Use DB time and convert to UTC
      return _dataAccess.GetUTCDatabaseTime();
    }

    public void SetImportedTimestampsOnTask(IEGenericDataObject rowToImport, ImportAction actionForRow, long mapTargetId)
    { 
      SetUserAndTimestampsOnImportedItem(rowToImport,
                                         actionForRow,
                                         mapTargetId,
                                         schedulertask.Columns.CREATEDUSER,
                                         schedulertask.Columns.CREATEDDATE,
                                         schedulertask.Columns.UPDATEDUSER,
                                         schedulertask.Columns.UPDATEDDATE,
                                         (id, timestamp) => 
                                           {
                                             // If the existing task cannot be read, the error is
                                             // logged and the session user with the import
                                             // timestamp is used instead, so the import still goes
                                             // ahead.
                                             if (!_dataAccess.TryGetCreatedUserIdAndTimestampOfTask(id, out long createdUserId, out DateTime createTimestamp))
                                             {
                                               ErrorViewerWriter.Write(0, $"Failed to get the created user id and timestamp for task id {id}", LogLevel.Error);
                                               createdUserId = _session.User.ID;
                                               createTimestamp = timestamp;
                                             }
                                             return new Tuple<long,DateTime>(createdUserId, createTimestamp);
                                           });
    }

    public void SetImportedTimestampsOnSchedule(IEGenericDataObject rowToImport, ImportAction actionForRow, long mapTargetId)
    {
      SetUserAndTimestampsOnImportedItem(rowToImport,
                                         actionForRow,
                                         mapTargetId,
                                         schedulerschedule.Columns.CREATEDUSER,
                                         schedulerschedule.Columns.CREATEDDATE,
                                         schedulerschedule.Columns.UPDATEDUSER,
                                         schedulerschedule.Columns.UPDATEDDATE,
                                         (id, timestamp) =>
                                         {
                                           if (!_dataAccess.TryGetCreatedUserIdAndTimestampOfSchedule(id, out long createdUserId, out DateTime createTimestamp))
                                           {
                                             ErrorViewerWriter.Write(0, $"Failed to get the created user id and timestamp for schedule id {id}", LogLevel.Error);
                                             createdUserId = _session.User.ID;
                                             createTimestamp = timestamp;
                                           }
                                           return new Tuple<long, DateTime>(createdUserId, createTimestamp);
                                         });
    }

    public void SetImportedTimestampOnExecutionWindow(IEGenericDataObject rowToImport, ImportAction actionForRow, long mapTargetId)
    {
      SetUserAndTimestampsOnImportedItem(rowToImport,
                                         actionForRow,
                                         mapTargetId,
                                         schedexecwindtemplate.Columns.CREATEDUSER,
                                         schedexecwindtemplate.Columns.CREATEDDATE,
                                         schedexecwindtemplate.Columns.UPDATEDUSER,
                                         schedexecwindtemplate.Columns.UPDATEDDATE,
                                         (id, timestamp) =>
                                         {
                                           // This lookup reads the created user and timestamp
                                           // through the schedule accessor, using the execution
                                           // window ID as the key.
                                           if (!_dataAccess.TryGetCreatedUserIdAndTimestampOfSchedule(id, out long createdUserId, out DateTime createTimestamp))
                                           {
                                             ErrorViewerWriter.Write(0, $"Failed to get the created user id and timestamp for execution window id {id}", LogLevel.Error);
                                             createdUserId = _session.User.ID;
                                             createTimestamp = timestamp;
                                           }
                                           return new Tuple<long, DateTime>(createdUserId, createTimestamp);
                                         }); 
    }

    /// <summary>
    /// NewObject stamps the session user and the database time as both creator and last updater.
    /// Overwrite keeps the creator from the target item and stamps the updater. Any other action
    /// leaves the row untouched.
    /// </summary>
    private void SetUserAndTimestampsOnImportedItem(IEGenericDataObject row, 
                                                    ImportAction actionForRow, 
                                                    long mapTargetId, 
                                                    string createdUserColumnName, 
                                                    string createdTimeStampColumn, 
                                                    string lastUpdatedUserColumnName, 
                                                    string lastUpdatedTimeStampColumn,
                                                    Func<long, DateTime, Tuple<long, DateTime>> fnGetCreatedUserAndTimestamp)
    {
      // A second AdminAPI on the same session is created only to read the database time.
      AdminAPI api = new AdminAPI(_session);

      //Don't use a Now, that would use the system, on multiple machines times won't be in agreement.  Use DB time and convert to UTC
      DateTime timestamp = api.GetItemImportedTimestamp();

      if (actionForRow == ImportAction.NewObject)
      {
        row[createdUserColumnName] = _session.User.ID; 
        row[createdTimeStampColumn] = timestamp;
      }
      else if (actionForRow == ImportAction.Overwrite)
      {
        // On Overwrite the created user and created date are taken from the existing item with
        // this ID, so an import keeps the original creator and creation time.
        long targetId = mapTargetId; //ID of the item being overwritten
        Tuple<long, DateTime> createdIdAndTimestamp = fnGetCreatedUserAndTimestamp.Invoke(targetId, timestamp);

        row[createdUserColumnName] = createdIdAndTimestamp.Item1;
        row[createdTimeStampColumn] = createdIdAndTimestamp.Item2;
      }

      if (actionForRow == ImportAction.NewObject || actionForRow == ImportAction.Overwrite)
      {
        row[lastUpdatedUserColumnName] = _session.User.ID;
        row[lastUpdatedTimeStampColumn] = timestamp;
      }
    }

    /// <summary>
    /// Get User Group Name's and IDs along with an indicator per task if the user group is associated with the task
    /// </summary>
    /// <param name="taskIDs"></param>
    /// <returns></returns>
    public IEnumerable<NameIdAndAssignmentsInfo> GetUserGroupAssignmentsForTasks(IEnumerable<long> taskIDs)
    {
      VerifyUserCanConfigureTasks(taskIDs);

      return _dataAccess.GetUserGroupAssignmentsForTasks(taskIDs);
    }

    /// <summary>
    /// Get Schedule Name's and IDs along with an indicator per task if the schedule is associated with the task
    /// </summary>
    /// <param name="taskIDs"></param>
    /// <returns></returns>
    public IEnumerable<NameIdAndAssignmentsInfo> GetNamedSchedulesForTasks(IEnumerable<long> taskIDs)
    {
      VerifyUserCanConfigureTasks(taskIDs);

      return _dataAccess.GetNamedSchedulesForTasks(taskIDs);
    }

    /// <summary>
    /// Update the User Group association with the list of tasks
    /// </summary>
    /// <param name="taskIDs"></param>
    /// <param name="addedGroupIDs"></param>
    /// <param name="removedGroupIDs"></param>
    public void UpdateUserGroupsForTasks(IEnumerable<long> taskIDs, IEnumerable<long> addedGroupIDs, IEnumerable<long> removedGroupIDs)
    {
      Guard.VerifyArgumentNotNull(taskIDs, "taskIDs");
      Guard.VerifyArgumentNotNull(addedGroupIDs, "addedGroupIDs");
      Guard.VerifyArgumentNotNull(removedGroupIDs, "removedGroupIDs");

      VerifyUserCanConfigureTasks(taskIDs);

      //Note it doesn't make sense as well as being non-performant to have one method AB UG1, UG2 add what I want and remove what I don't
      if (EnumerableUtils.HasItems(addedGroupIDs))
      {
        _dataAccess.AssignUserGroupsToTasks(taskIDs, addedGroupIDs);
      }
      if (EnumerableUtils.HasItems(removedGroupIDs))
      {
        _dataAccess.RemoveUserGroupsFromTasks(taskIDs, removedGroupIDs);
      }
    }

    /// <summary>
    /// Update the Schedule association with the list of tasks
    /// </summary>
    /// <param name="taskIDs"></param>
    /// <param name="addedScheduleIDs"></param>
    /// <param name="removedScheduleIDs"></param>
    public void UpdateSchedulesForTasks(IEnumerable<long> taskIDs, IEnumerable<long> addedScheduleIDs, IEnumerable<long> removedScheduleIDs)
    {
      Guard.VerifyArgumentNotNull(taskIDs, "taskIDs");
      Guard.VerifyArgumentNotNull(addedScheduleIDs, "addedScheduleIDs");
      Guard.VerifyArgumentNotNull(removedScheduleIDs, "removedScheduleIDs");

      VerifyUserCanConfigureTasks(taskIDs);

      //Note it doesn't make sense as well as being non-performant to have one method AB S1, S2 add what I want and remove what I don't
      if (EnumerableUtils.HasItems(addedScheduleIDs))
      {
        _dataAccess.AssignSchedulesToTasks(taskIDs, addedScheduleIDs);
      }
      if (EnumerableUtils.HasItems(removedScheduleIDs))
      {
        _dataAccess.RemoveSchedulesFromTasks(taskIDs, removedScheduleIDs);
      }
    }

    /// <summary>
    /// Returns a list of schedules the Scheduler Service uses to execute tasks
    /// </summary>
    /// <returns></returns>
    public IEnumerable<ScheduleInfo> GetAllSchedules()
    {
      return _dataAccess.GetAllSchedules(false);
    }

    public ScheduleInfo GetScheduleByID(long id)
    {
      return _dataAccess.GetScheduleByID(id);
    }

    /// <summary>
    /// Checks to see if the given name is already in use for a schedule. The nameClash is true if the name is already in use and not by the desired schedule. The objectInUse will be null if the name class is false and is non-null otherwise. The objectInUse value can be used to display the objects that is using the same name.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="ignoreID"></param>
    /// <returns></returns>
    public bool IsScheduleNameInUse(string name, long ignoreID)
    {
      Guard.StringIsNotNullOrEmpty(name, "name");
      return _dataAccess.IsScheduleNameInUse(name, ignoreID);
    }

    /// <summary>
    /// Determines if any of the schedulers in the list (a list of schedule IDs) is in use by a task.
    /// </summary>
    /// <param name="idList"></param>
    /// <returns></returns>
    public bool IsAnyScheduleInUse(IEnumerable<long> idList)
    {
      Guard.VerifyArgumentNotNull(idList, "idList");
      // An empty list returns false without querying the database.
      if (!idList.Any())
        return false;

      return _dataAccess.IsAnyScheduleInUse(idList);
    }

    public long CreateSchedule(ScheduleInfo info)
    {
      Guard.VerifyArgumentNotNull(info, "info");
      info.Validate();
      // Check to see if passed name is in use already
      if (_dataAccess.IsScheduleNameInUse(info.Name, 0))
      {
        throw new NameInUseException(info.Name);
      }

      return _dataAccess.CreateSchedule(info);
    }

    public void UpdateSchedule(long id, ScheduleInfo info)
    {
      Guard.VerifyArgumentNotZero(id, "id");
      Guard.VerifyArgumentNotNull(info, "info");
      info.Validate();

      if (_dataAccess.IsScheduleNameInUse(info.Name, info.ID))
      {
        throw new NameInUseException(info.Name);
      }

      _dataAccess.UpdateSchedule(id, info);
    }
    /// <summary>
    /// Removes a list of schedules the Scheduler Service uses to execute tasks. This uses forcedelete mode.
    /// </summary>
    /// <param name="idList"></param>
    public void DeleteSchedules(List<long> idList, CancellationToken cancellation, IProgress<NameAndCountProgressInfo> progress)
    {
      if (!idList.Any())
        return;

      for (var i = 0; i < idList.Count; i++)
      {
        var curId = idList[i];
        
        if (progress != null)
        {
          // The name is only looked up when progress is wanted. An ID without a name is then
          // skipped and not deleted, although it would be deleted when progress is null.
          if(!_dataAccess.TryGetScheduleName(curId, out string name))
          {
            continue;
          }

          progress.Report(new NameAndCountProgressInfo(name, i + 1, idList.Count));
        }

        cancellation.ThrowIfCancellationRequested();
        // true requests force delete, so schedules still assigned to tasks are removed as well.
        _dataAccess.DeleteSchedule(curId, true);
      }
    }

    public IEnumerable<ScheduleInfo> GetSchedulesForTaskID(long taskID)
    {
      List<ScheduleInfo> schedules = new List<ScheduleInfo>();
      // Schedules are loaded with GetAllSchedules(true) and filtered down to the IDs assigned to
      // the task. GetAllSchedules uses false for the public list.
      HashSet<long> assignedSchedules = _dataAccess.GetAssignedScheduleIdsForTask(taskID);
      foreach (ScheduleInfo info in _dataAccess.GetAllSchedules(true))
      {
        if(assignedSchedules.Contains(info.ID))
        {
          schedules.Add(info);
        }
      }
      return schedules;
    }


    public IEnumerable<ExecutionWindowInfo> GetAllExecutionWindows()
    {
      return _dataAccess.GetAllExecutionWindows();
    }

    public ExecutionWindowInfo GetExecutionWindowByID(long id)
    {
      return _dataAccess.GetExecutionWindowByID(id);
    }

    /// <summary>
    /// Checks to see if the given name is already in use for a execution window. The nameClash is true if the name is already in use and not by the desired execution window. The objectInUse will be null if the name class is false and is non-null otherwise. The objectInUse value can be used to display the objects that is using the same name.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="ignoreID"></param>
    /// <returns></returns>
    public bool IsExecutionWindowNameInUse(string name, long ignoreID)
    {
      Guard.StringIsNotNullOrEmpty(name, "name");

      return _dataAccess.IsExecutionWindowNameInUse(name, ignoreID);
    }

    /// <summary>
    /// Determines if any of the execution windows in the list (a list of execution window IDs) is in use by a task.
    /// </summary>
    /// <param name="idList"></param>
    /// <returns></returns>
    public bool IsAnyExecutionWindowInUse(IEnumerable<long> idList)
    {
      Guard.VerifyArgumentNotNull(idList, "idList");
      // An empty list returns false without querying the database.
      if(!idList.Any())
      {
        return false;
      }

      return _dataAccess.IsAnyExecutionWindowInUse(idList);
    }


    public long CreateExecutionWindow(ExecutionWindowInfo info)
    {
      Guard.VerifyArgumentNotNull(info, "info");
      info.Validate();
      // Check to see if passed name is in use already
      if (_dataAccess.IsExecutionWindowNameInUse(info.Name, 0))
      {
        throw new NameInUseException(info.Name);
      }

      return _dataAccess.CreateExecutionWindow(info);
    }

    public void UpdateExecutionWindow(long id, ExecutionWindowInfo info)
    {
      Guard.VerifyArgumentNotZero(id, "id");
      Guard.VerifyArgumentNotNull(info, "info");
      info.Validate();

      if (_dataAccess.IsExecutionWindowNameInUse(info.Name, info.ID))
      {
        throw new NameInUseException(info.Name);
      }

      _dataAccess.UpdateExecutionWindow(id, info);
    }
    /// <summary>
    /// Removes a list of execution windows the Scheduler Service uses to execute tasks. This uses forcedelete mode.
    /// </summary>
    /// <param name="idList"></param>
    public void DeleteExecutionWindows(List<long> idList, CancellationToken cancellation, IProgress<NameAndCountProgressInfo> progress)
    {
      if (!idList.Any())
        return;

      for (var i = 0; i < idList.Count; i++)
      {
        var curId = idList[i];

        if (progress != null)
        {
          // As with schedules, a missing name skips the delete only when progress is reported.
          if(!_dataAccess.TryGetExecutionWindowName(curId, out string name))
          {
            continue;
          }

          progress.Report(new NameAndCountProgressInfo(name, i + 1, idList.Count));
        }

        cancellation.ThrowIfCancellationRequested();
        // true requests force delete, so windows still in use are removed as well.
        _dataAccess.DeleteExecutionWindow(curId, true);
      }
    }

  }
}
