/*
 * Reads scheduler tasks from the database and turns them into TaskInfo objects, checks which tasks
 * a user may configure, and inserts new tasks together with their schedules, user groups and jobs.
 * Each read runs a static query, takes the schedulertask row, localizes the name of system tasks,
 * looks up the display names of the creating and updating users in a cached provider, and attaches
 * runtime info, schedules and the provider-type configuration. The list methods are iterators, so
 * their queries and per-task lookups run only as the caller enumerates them, and one TaskContext
 * is reused for every task in a single enumeration. All three CreateTask entry points go through
 * createTask, which inserts the task row first because the audit entries, configuration, group
 * links, schedules and jobs that follow all need the new task number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Scheduler.Audit;
using FenteLor;
using Meldanix.Logging;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.Workflow;

namespace Meldanix.Core.Scheduler.Data
{
   public partial class AdminDataAccess
   {
      #region public methods

      public void SetTaskGroupOnTasks( long taskGroupId, IEnumerable<long> taskIds )
      {
         // Pairs each id with its position and groups by position / 512, so 1300 ids become chunks
         // of 512, 512 and 276, each sent as its own IN clause list; an empty taskIds produces no
         // chunks and runs no query.
         foreach(IEnumerable<long> chunkedIds in taskIds.Select((x, i) => new {Index = i, Value = x}).GroupBy(x => x.Index / 512).Select(x => x.Select(v => v.Value)))
         {
            var chunkedIdList = new InClauseList(chunkedIds);
            _dbContext.Execute( _updateTaskGroupOnTasksQuery, taskGroupId, chunkedIdList );
            // Each chunk updates both the task rows and the scheduler job rows, so the task and
            // its jobs carry the same group number.
            _dbContext.Execute( _updateTaskGroupOnSchedulerJobQuery, taskGroupId, chunkedIdList );
         }
      }

      public bool TryGetTaskName(long taskId, out string name)
      {
         // With no matching row FirstOrDefault yields null, the null-conditional skips
         // GetDataObject, and the method returns false with an empty name.
         var dbTask = _dbContext.Execute( AdminDataAccess._getTaskNameByIdQuery, taskId ).FirstOrDefault()?.GetDataObject<schedulertask>();
         if( dbTask != null )
         {
            updateSystemSchedulerTaskNameAndDescription( dbTask );
            name = dbTask.schedtaskname;
            return true;
         }

         name = string.Empty;
         return false;
      }

      /// <param name="taskGroupId">-1 is all groups</param>
      public IEnumerable<TaskInfo> GetAllTasks(IEnumerable<SchedulerTaskType> taskTypeList, long taskGroupId)
      {
         // The user cache is keyed by the session's data source and is used only to turn
         // created/updated user ids into display names.
         var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo( _session.DataSourceName );
         // The enum values are cast to long to build the IN clause that restricts the query to the
         // requested task types.
         var list = new InClauseList( taskTypeList.Convert( x => (long)x ) );

         IEnumerable<schedulertask> dbTasks;
         // -1 selects the query with no group filter; any other value is passed to the query as
         // the group to filter on.
         if (taskGroupId == -1)
         {
            dbTasks = _dbContext.Execute( _getAllTasksOfTypesQuery, list ).Select( dbObj => dbObj.GetDataObject<schedulertask>() );
         }
         else
         {
            dbTasks = _dbContext.Execute( _getAllTasksInGroupOfTypesQuery, list, taskGroupId ).Select( dbObj => dbObj.GetDataObject<schedulertask>() );
         }

         // One context is shared by every task in this enumeration for the job, service, schedule
         // and task group lookups done in GetTaskRuntimeInfo.
         var context = new TaskContext( this );
         foreach( schedulertask dbTask in dbTasks )
         {
            updateSystemSchedulerTaskNameAndDescription( dbTask );

            TaskInfo taskInfo = null;
            // A failure while building one task is logged and that task is skipped, so the
            // enumeration continues. C# does not allow yield return inside a try block that has a
            // catch, which is why the result is stored in taskInfo and yielded after the block.
            try
            {
               var createdUser = userInfoProvider.Find( dbTask.createduser );
               var updatedUser = userInfoProvider.Find( dbTask.updateduser );
               // GetTaskRuntimeInfo is an iterator, so nothing here runs its queries; they run
               // only when the returned sequence is enumerated, which can happen outside this try
               // block.
               var taskRuntimeInfoList = GetTaskRuntimeInfo( context, dbTask.schedtasknum );
               taskInfo = new TaskInfo( dbTask, taskRuntimeInfoList, createdUser == null ? String.Empty : createdUser.DisplayName, updatedUser == null ? String.Empty : updatedUser.DisplayName );

               ISchedulerTaskConfiguration providerTypeTaskConfiguration = AdminAPI.GetProviderTypeTaskConfiguration( _session, taskInfo.TaskType, taskInfo.ID );
               if( providerTypeTaskConfiguration != null )
                  taskInfo.ProviderTypeConfiguration = providerTypeTaskConfiguration.ToElement();

               AddScheduleInfosToTaskInfo( dbTask.schedtasknum, taskInfo );
            }
            catch( Exception ex )
            {
               taskInfo = null;

               // Note: provider crashes when logging DBTask object, so just log the task num and name instead
               ErrorViewerWriter.Write( ex, null, Microsoft.Extensions.Logging.LogLevel.Error );
               // The exception and the task's number and name are written as two separate entries.
               ErrorViewerWriter.Write( 0, string.Format( "Failed to retrieve the information about task [{0}] {1}", dbTask.schedtasknum, dbTask.schedtaskname ), Microsoft.Extensions.Logging.LogLevel.Error );
            }
            // taskInfo is null only when the catch block ran.
            if( taskInfo != null )
               yield return taskInfo;
         }
      }

      private IEnumerable<TaskRuntimeInfo> GetTaskRuntimeInfo( TaskContext context, long taskId)
      {
         // Database time, taken once when enumeration starts, so every job of the task is measured
         // against the same instant and the same clock as lastheartbeat.
         var dateTime = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
         // Without this permission dbService stays null for every job, so service details are not
         // exposed.
         var canViewServiceInformation = PermissionsManager.CanUserViewServiceAndDataSourceNames( _session );

         foreach( schedulerjob dbSchedulerjob in context.GetJobsForTask( taskId ) )
         {
            schedulerservice dbService = null;
            if (canViewServiceInformation)
            {
               dbService = context.GetService( dbSchedulerjob.execservicenum );
            }
            var dbSchedule = context.GetSchedule( dbSchedulerjob.schedulenum );
            var dbWorkerPool = context.GetTaskGroup( dbSchedulerjob.workerpoolnum );
            
            // The difference is a TimeSpan. A job counts as monitored only while its heartbeat age
            // in minutes is strictly below the limit, so a heartbeat exactly at the limit counts
            // as not monitored.
            var notMonitoredLimitSeconds = dateTime - dbSchedulerjob.lastheartbeat;

            yield return new TaskRuntimeInfo( dbService, dbSchedule, dbWorkerPool, dbSchedulerjob, ( notMonitoredLimitSeconds.TotalMinutes < MINUTES_UNTIL_TASK_CONSIDERED_NOT_MONITORED ) );
         }
      }

      /// <summary>
      /// Gets the tasks for user ID that have Action Items (on the Scheduler Tasks tab)
      /// </summary>
      /// <param name="taskGroupId">-1 is all groups</param>
      public IEnumerable<TaskInfo> GetConfigurableTasksForUser(IEnumerable<SchedulerTaskType> taskTypeList, long taskGroupId, long userId)
      {
         // Unlike GetAllTasks there is no try/catch here, so an exception while building one task
         // ends the whole enumeration.
         var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo( _session.DataSourceName );
         var list = new InClauseList( taskTypeList.Convert( x => (long)x ) );

         IEnumerable<AggregateDataObject> dbTasks;
         if (taskGroupId == -1)
         {
            // The user id is passed to the query as well, so only tasks this user may configure
            // are returned.
            dbTasks = _dbContext.Execute( _getAllTasksOfTypeForUserQuery, list, userId );
         }
         else
         {
            dbTasks = _dbContext.Execute( _getAllTasksInGroupForUserQuery, list, taskGroupId, userId );
         }

         var context = new TaskContext( this );         
         foreach( var aggDataObj in dbTasks )
         {
            // Each row is an aggregate and only its schedulertask part is used here.
            var dbTask = aggDataObj.GetDataObject<schedulertask>();
            updateSystemSchedulerTaskNameAndDescription( dbTask );

            UserInfo createdUser = userInfoProvider.Find( dbTask.createduser );
            UserInfo updatedUser = userInfoProvider.Find( dbTask.updateduser );

            var taskRuntimeInfoList = GetTaskRuntimeInfo( context, dbTask.schedtasknum );
            var info = new TaskInfo( dbTask, taskRuntimeInfoList, createdUser == null ? String.Empty : createdUser.DisplayName, updatedUser == null ? String.Empty : updatedUser.DisplayName );

            AddScheduleInfosToTaskInfo( dbTask.schedtasknum, info );

            ISchedulerTaskConfiguration providerTypeTaskConfiguration = AdminAPI.GetProviderTypeTaskConfiguration( _session, info.TaskType, info.ID );
            if( providerTypeTaskConfiguration != null )
               info.ProviderTypeConfiguration = providerTypeTaskConfiguration.ToElement();

            yield return info;
         }
      }
      

      public IEnumerable<TaskInfo> GetWorkflowTasksForUser( long lifeCycleId, long queueId, long userId )
      {
         var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo( _session.DataSourceName );
         IEnumerable<AggregateDataObject> dbTasks; 
         // queueId takes precedence over lifeCycleId, and when both are 0 every workflow task for
         // the user is returned.
         if(queueId != 0)
         {
            dbTasks = _dbContext.Execute( _getWFTasksForQueueForUserQuery, (int)SchedulerTaskType.Workflow, queueId, userId );
         }
         else if( lifeCycleId != 0 )
         {
            dbTasks = _dbContext.Execute( _getWFTasksForLCForUserQuery, (int)SchedulerTaskType.Workflow, lifeCycleId, userId );
         }
         else
         {
            dbTasks = _dbContext.Execute( _getWFTasksForUserQuery, (int)SchedulerTaskType.Workflow, userId );
         } 

         var context = new TaskContext( this );
         foreach( var aggDataObj in dbTasks )
         {
            // Names are not passed through the system-task localization in this method.
            var dbTask = aggDataObj.GetDataObject<schedulertask>();
            UserInfo createdUser = userInfoProvider.Find( dbTask.createduser );
            UserInfo updatedUser = userInfoProvider.Find( dbTask.updateduser );

            var taskRuntimeInfoList = GetTaskRuntimeInfo( context, dbTask.schedtasknum );
            var info = new TaskInfo( dbTask, taskRuntimeInfoList, createdUser == null ? String.Empty : createdUser.DisplayName, updatedUser == null ? String.Empty : updatedUser.DisplayName ); 

            AddScheduleInfosToTaskInfo( dbTask.schedtasknum, info );

            ISchedulerTaskConfiguration providerTypeTaskConfiguration = AdminAPI.GetProviderTypeTaskConfiguration( _session, info.TaskType, info.ID );
            if( providerTypeTaskConfiguration != null )
               info.ProviderTypeConfiguration = providerTypeTaskConfiguration.ToElement();

            yield return info;
         }
      }

      public IEnumerable<TaskInfo> GetWorkflowTasks( long lifeCycleId, long queueId )
      {
         var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo( _session.DataSourceName );
         IEnumerable<AggregateDataObject> dbTasks; 
         if(queueId != 0)
         {
            // The task type and queue id are each passed twice, once for each place the query uses
            // them.
            dbTasks = _dbContext.Execute( _getWorkflowTasksForQueueQuery, (int)SchedulerTaskType.Workflow, queueId, (int)SchedulerTaskType.Workflow, queueId );
         }
         else if( lifeCycleId != 0 )
         {
            dbTasks = _dbContext.Execute( _getWorkflowTasksForLCQuery, (int)SchedulerTaskType.Workflow, lifeCycleId, (int)SchedulerTaskType.Workflow, lifeCycleId );
         }
         else
         {
            dbTasks = _dbContext.Execute( _getWorkflowTasksQuery, (int)SchedulerTaskType.Workflow );
         } 
         var context = new TaskContext( this );
         foreach( var aggDataObj in dbTasks )
         {
            schedulertask dbTask = aggDataObj.GetDataObject<schedulertask>();
            UserInfo createdUser = userInfoProvider.Find( dbTask.createduser );
            UserInfo updatedUser = userInfoProvider.Find( dbTask.updateduser );

            var taskRuntimeInfoList = GetTaskRuntimeInfo( context, dbTask.schedtasknum );
            var info = new TaskInfo( dbTask, taskRuntimeInfoList, createdUser == null ? String.Empty : createdUser.DisplayName, updatedUser == null ? String.Empty : updatedUser.DisplayName );

            AddScheduleInfosToTaskInfo( dbTask.schedtasknum, info );

            // The aggregate row may carry the workflow task part; when it is missing, the generic
            // provider configuration lookup in the else branch is used instead.
            wfschedulertask wftask = aggDataObj.GetDataObject<wfschedulertask>();
            if( wftask != null )
            {                                
               var wfConfig = new WFSchedulerTaskConfiguration( wftask );               
               lcstatextimer dbTimer = aggDataObj.GetDataObject<lcstatextimer>();
               
               // While extending the state's timer, the state number is cleared, so we need to expose the original state
               // num during this time.
               if (wftask.statenum == 0 && dbTimer != null) //  ... because we still don't know what state we belong to yet
               {
                  info.ProviderTypeConfiguration = wfConfig.CreateElementUpdateQueueID(dbTimer.statenum);
               }
               else 
               {
                  info.ProviderTypeConfiguration = wfConfig.ToElement();
               }
            }
            else
            {
               ISchedulerTaskConfiguration providerTypeTaskConfiguration = AdminAPI.GetProviderTypeTaskConfiguration( _session, info.TaskType, info.ID );
               if( providerTypeTaskConfiguration != null )
                  info.ProviderTypeConfiguration = providerTypeTaskConfiguration.ToElement();
            }

            yield return info;
         }
      }

      private void updateSystemSchedulerTaskNameAndDescription(schedulertask dbTask)
      {
         // Only task numbers of zero or below are treated as system tasks.
         if (dbTask.schedtasknum <= 0) // never localize user tasks
         {
            // The localized name and description overwrite the in-memory row only; nothing is
            // written back here.
            SchedulerSystemTasks.GetLocalizedNameAndDescription(dbTask.schedtasknum, out string name, out string description);
            dbTask.schedtaskname = name;
            dbTask.schedtaskdesc = description;
         }
      }

      public bool CanUserConfigureTask(long userId, long taskId)
      {
         // Any returned row is treated as permission; no rows means false.
         return _dbContext.Execute( AdminDataAccess._canUserConfigureTaskQuery, userId, taskId ).Any();
      }

      public bool CanUserConfigureTasks(long userId, IEnumerable<long> taskIds)
      {
         // Collects every task number the user may configure, then checks the requested ids
         // against that set.
         HashSet<long> configurableTasks = new HashSet<long>();
         var dbTasks = _dbContext.Execute( AdminDataAccess._getAllTasksForUserQuery, userId );
         foreach( AggregateDataObject obj in dbTasks )
         {
            var dbTask = obj.GetDataObject<schedulertask>();
            if (!configurableTasks.Contains( dbTask.schedtasknum ))
            {
               configurableTasks.Add( dbTask.schedtasknum );
            }
         }

         // Returns false at the first id not in the set; an empty taskIds returns true.
         foreach( long taskId in taskIds )
         {
            if (!configurableTasks.Contains(taskId))
            {
               return false;
            }
         }
         return true;
      }

      public TaskInfo GetTaskByID( long id, bool includeruntimeinfo = false )
      {
         // Passing a null context makes the other overload create a fresh TaskContext if runtime
         // info is requested.
         return GetTaskByID( id, includeruntimeinfo, null );
      }

      public TaskInfo GetTaskByID( long id, bool includeRuntimeInfo, TaskContext context )
      {
         TaskInfo result = null;         
         var dbTask = _dbContext.Execute( _getTaskByIdQuery, id ).FirstOrDefault()?.GetDataObject<schedulertask>();
         if( dbTask != null )
         {
            updateSystemSchedulerTaskNameAndDescription( dbTask );

            var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo( _session.DataSourceName );
            UserInfo createdUser = userInfoProvider.Find( dbTask.createduser );
            UserInfo updatedUser = userInfoProvider.Find( dbTask.updateduser );
            
            // When runtime info is not requested, TaskInfo receives null rather than an empty
            // sequence.
            IEnumerable<TaskRuntimeInfo> runtimeInfo = null;
            if( includeRuntimeInfo )
            {
               if (context == null)
               {
                  runtimeInfo = GetTaskRuntimeInfo(new TaskContext(this), dbTask.schedtasknum);
               }
               else
               {
                  runtimeInfo = GetTaskRuntimeInfo(context, dbTask.schedtasknum);
               }
            }
            result = new TaskInfo( dbTask, runtimeInfo, createdUser == null ? string.Empty : createdUser.DisplayName, updatedUser == null ? string.Empty : updatedUser.DisplayName );

            // Assigned user groups are filled in only by this method and not by the list methods
            // above.
            result.AsignedUserGroupIDs.AddRange( GetUserGroupIdAssignedToTask( id ) );
            AddScheduleInfosToTaskInfo( id, result );

            // 0 means the task has no execution window.
            if (dbTask.execwindtemplnum != 0)
            {
               ExecutionWindowInfo neww = GetExecutionWindowByID(dbTask.execwindtemplnum);
               if (neww == null)
               {
                  // This windowTime no longer exists, so get rid of it
                  dbTask.execwindtemplnum = 0;
               }
               else if (neww.IsAdHoc)
               {
                  // An ad hoc window is attached as a whole object, while a named window is
                  // recorded only by its id.
                  result.AdhocExecutionWindow = neww;
               }
               else
               {
                  result.NamedExecutionWindowID = dbTask.execwindtemplnum;
               }
            }

            ISchedulerTaskConfiguration providerTypeTaskConfiguration = AdminAPI.GetProviderTypeTaskConfiguration( _session, result.TaskType, result.ID );
            if( providerTypeTaskConfiguration != null )
               result.ProviderTypeConfiguration = providerTypeTaskConfiguration.ToElement();
         }
         return result;
      }

      private void AddScheduleInfosToTaskInfo( long taskId, TaskInfo taskInfo )
      {
         var namedSchedules = new List<ScheduleInfo>();
         // The schedule ids are read into an array before GetScheduleByID is called for each of
         // them.
         var allowedScheduleIds = _dbContext.Execute( _getScheduleIdsUsedByTaskIdQuery, taskId ).Select( o => o.GetDataObject<schedulertaskxschedule>().schedulenum ).ToArray();

         foreach( long scheduleNum in allowedScheduleIds )
         {
            ScheduleInfo sched = GetScheduleByID( scheduleNum );
            // Ids for which GetScheduleByID returns null are skipped.
            if( sched != null )
            {
               if( sched.IsAdHoc )
               {
                  taskInfo.AdhocSchedules.Add( sched );
               }
               else
               {
                  namedSchedules.Add( sched );
               }
            }
         }
         // Ad hoc schedules are appended one by one above, while the named ones are set in a
         // single call.
         taskInfo.SetNamedSchedules( namedSchedules );
      }

      private IEnumerable<long> GetUserGroupIdAssignedToTask( long taskId )
      {
         // Deferred query that runs when the caller enumerates it, here inside AddRange in
         // GetTaskByID.
         return _dbContext.Execute( _getUserGroupIdsForTaskQuery, taskId )
               .Select( o => o.GetDataObject<usergschedulertask>().usergroupnum );
      }

      public bool IsTaskNameInUse( string name, long ignoreID )
      {
         // A nonzero ignoreID excludes that task from the check, so a task being edited does not
         // match its own name; 0 checks all tasks.
         if( ignoreID != 0 )
         {
            return _dbContext.Execute( _taskNameInUse_IgnoreIDQuery, name, ignoreID ).Any();
         }
         else
         {
            return _dbContext.Execute( _taskNameInUseQuery, name ).Any();
         }
      }

      public bool IsAnyScheduleInUse( IEnumerable<long> idList )
      {
         var insUsedByTasks = new InClauseList( idList );
         // True when the query returns at least one link row for any of the ids.
         return ( _dbContext.Execute( _isSchedulesInUseByTaskQuery, insUsedByTasks ).FirstOrDefault()?.GetDataObject<schedulertaskxschedule>() != null );
      }

      public bool TryGetTaskNameAndTypeAndGroup( long id, out string name, out SchedulerTaskType type, out long taskGroupID )
      {
         var dbTask = _dbContext.Execute( _getTaskNameAndTypeAndGroupQuery, id ).FirstOrDefault()?.GetDataObject<schedulertask>();
         if( dbTask != null )
         {
            updateSystemSchedulerTaskNameAndDescription( dbTask );

            name = dbTask.schedtaskname;
            // The stored type number is cast straight to the enum.
            type = (SchedulerTaskType)dbTask.schedtasktype;
            taskGroupID = dbTask.workerpoolnum;
            return true;
         }

         name = String.Empty;
         // On a miss all out values are set to defaults along with the false result.
         type = default(SchedulerTaskType);
         taskGroupID = 0;
         return false;
      }

      public long CreateTask( TaskInfo taskInfo )
      {
         // 0 means no workflow timer; the value is only passed on to the creation audit entry.
         return createTask( taskInfo, 0, isSystemSchedulerTask: false );
      }

      public long CreateTask( TaskInfo taskInfo, long workflowTimerId )
      {
         return createTask( taskInfo, workflowTimerId, isSystemSchedulerTask: false );
      }

      public long CreateSystemSchedulerTask( TaskInfo taskInfo )
      {
         return createTask( taskInfo, workflowTimerId: 0, isSystemSchedulerTask: true );
      }

      private long createTask( TaskInfo taskInfo, long workflowTimerId, bool isSystemSchedulerTask )
      {
         long adHocExecutionWindowId = 0;
         if( taskInfo.AdhocExecutionWindow != null )
         {
            // The ad hoc window is created before the task so its id can be stored in
            // execwindtemplnum.
            adHocExecutionWindowId = CreateAdHocExecutionWindow( taskInfo.AdhocExecutionWindow );
         }

         schedulertask dbTask = taskInfo.DataObject;
         // System tasks keep the number they were given; other tasks are set to 0, and the number
         // read back from dbTask after Insert becomes the new task id.
         if( !isSystemSchedulerTask )
         {
            // Always start new tasks as unsaved
            dbTask.schedtasknum = 0;
         }
         // Every new task starts Idle, whatever status the caller set.
         dbTask.schedtaskstatus = (long)SchedulerTaskStatus.Idle;

         if( taskInfo.AdhocExecutionWindow != null )
         {
            dbTask.execwindtemplnum = adHocExecutionWindowId;
         }

         var dbTime = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
         // System tasks are attributed to the special System user, others to the session's user,
         // with database time for both the created and updated dates.
         dbTask.createduser = isSystemSchedulerTask ? (long)Meldanix.Common.Core.Enumerations.SpecialUserID.System : _session.User.ID;
         dbTask.createddate = dbTime;
         dbTask.updateduser = isSystemSchedulerTask ? (long)Meldanix.Common.Core.Enumerations.SpecialUserID.System : _session.User.ID;
         dbTask.updateddate = dbTime;
         _dbContext.Insert( dbTask, false );

         var taskId = dbTask.schedtasknum;

         SchedulerAuditLog.CreateTaskCreatedEntry( _session, taskId, workflowTimerId );

         // The group assignment is audited only when the task starts in a group, and it is
         // recorded as coming from group 0.
         if( dbTask.workerpoolnum != 0 )
         {
            SchedulerAuditLog.CreateTaskAssignedToTaskGroupLogEntry( _session, taskId, dbTask.workerpoolnum, fromTaskGroupId: 0 );
         }

         // Runs after the insert because it needs the new task id.
         AdminAPI.SetProviderTypeTaskConfiguration( _session, taskInfo.TaskType, taskId, taskInfo.ProviderTypeConfiguration );

         // deleteExisting is false because a task that was just inserted has no existing links to
         // remove.
         SetAssignedUserGroupIdsForTask( taskId, taskInfo.AsignedUserGroupIDs, deleteExisting: false );
         var adhocScheduleIds = CreateAdHocSchedulesForTask( taskId, taskInfo.AdhocSchedules, false );
         // Named schedule ids come first, followed by the ids of the ad hoc schedules just created
         // for this task.
         var allScheduleIds = taskInfo.NamedScheduleIDs.Concat( adhocScheduleIds );
         SetAssignedScheduleIdsForTask( taskId, allScheduleIds, deleteExisting: false );
         foreach (var scheduleId in allScheduleIds)
         {
            // Each assigned schedule, named or ad hoc, gets its jobs created or updated for the
            // new task.
            CreateOrUpdateJobsForSchedule(scheduleId, taskId, null);
         }

         return taskId;
      }

      #endregion
   }
}
