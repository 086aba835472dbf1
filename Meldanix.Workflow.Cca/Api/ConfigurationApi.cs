/*
 * Creates system tasks and the actions, rules and task lists inside them, links those items into
 * task lists, and deletes workflow objects. Each method hands the work to a static method on a
 * domain type (SystemTask, Action, Rule, TaskList, Timer, LifeCycle, LifeCycleQueue, SystemEvent,
 * ApiTask) along with data-access objects from ApiBase. Create calls wrap the result in a model.
 * Deletes come in pairs: one runs on its own, the other takes a DbTransaction so the caller can
 * group several deletes. Objects used by several methods are built in the constructor; those used
 * by one operation are built per call.
 */
using System;
using System.Data.Common;
using Meldanix.Workflow.Cca.Api.Models;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.Api
{
    internal class ConfigurationApi : ApiBase, IConfigurationApi
    {
        /// <summary>
        /// The owning API, the source of the session and the data source name for every object
        /// built here.
        /// </summary>
        private readonly WorkflowApi _api;
        private readonly IPermissionsService _permissions;
        private readonly IOnBaseInformation _onbaseInfo;
        private readonly ISystemTaskDataAccess _systemTaskDataAccess;
        private readonly IActionDataAccess _actionDataAccess;
        private readonly IRuleDataAccess _ruleDataAccess;
        private readonly ITaskListDataAccess _taskListDataAccess;

        /// <summary>
        /// All six dependencies are built eagerly; WorkflowApi.Configuration returns a new instance
        /// on each read, so callers that keep the instance avoid rebuilding them.
        /// </summary>
        public ConfigurationApi(WorkflowApi api)
        {
            _api = api;
            _permissions = GetPermissionsService(_api.Session);
            _onbaseInfo = GetOnBaseInformation();
            _systemTaskDataAccess = GetSystemTaskDataAccess(_api.DataSourceName);
            _actionDataAccess = GetActionDataAccess(_api.DataSourceName);
            _ruleDataAccess = GetRuleDataAccess(_api.DataSourceName);
            _taskListDataAccess = GetTaskListDataAccess(_api.DataSourceName);
        }

        public SystemTaskModel CreateSystemTask(CreateSystemTaskModel model)
        {
            // The domain factory receives the permission service, the information object and the
            // system-task data access as arguments; its result is converted to the public
            // SystemTaskModel.
            return SystemTaskModel.Create(SystemTask.Create(_permissions, _onbaseInfo, _systemTaskDataAccess, model));
        }

        public ActionModel CreateActionInSystemTask(long systemTaskId, CreateActionModel model)
        {
            // systemTaskId names the parent system task, so both the system-task and the action
            // data access are passed; rules and task lists below follow the same shape with their
            // own data access.
            return ActionModel.Create(Action.CreateInSystemTask(_permissions, _onbaseInfo, _systemTaskDataAccess, _actionDataAccess, systemTaskId, model));
        }

        public RuleModel CreateRuleInSystemTask(long systemTaskId, CreateRuleModel model)
        {
            return RuleModel.Create(Rule.CreateInSystemTask(_permissions, _onbaseInfo, _systemTaskDataAccess, _ruleDataAccess, systemTaskId, model));
        }

        public TaskListModel CreateTaskListInSystemTask(long systemTaskId, CreateTaskListModel model)
        {
            return TaskListModel.Create(TaskList.CreateInSystemTask(_permissions, _onbaseInfo, _systemTaskDataAccess, _taskListDataAccess, systemTaskId, model));
        }

        /// <summary>
        /// Linking returns nothing; it needs the permission service and the data access for the two
        /// kinds of item involved.
        /// </summary>
        public void AddActionToTaskList(long actionId, long taskListId)
        {
            Action.AddToTaskList(_permissions, _actionDataAccess, _taskListDataAccess, actionId, taskListId);
        }

        public void AddRuleToTaskList(long ruleId, long taskListId)
        {
            Rule.AddToTaskList(_permissions, _ruleDataAccess, _taskListDataAccess, ruleId, taskListId);
        }

        public void AddTaskListToTaskList(long taskListId, long toTaskListId)
        {
            // Nests taskListId inside toTaskListId; since both are task lists, only the task-list
            // data access is needed.
            TaskList.AddToTaskList(_permissions, _taskListDataAccess, taskListId, toTaskListId);
        }

        public void DeleteAction(long id)
        {
            Action.Delete(_actionDataAccess, id);
        }

        public void DeleteAction(DbTransaction transaction, long id)
        {
            Action.Delete(_actionDataAccess, transaction, id);
        }

        public void DeleteRule(long id)
        {
            Rule.Delete(_ruleDataAccess, id);
        }

        public void DeleteRule(DbTransaction transaction, long id)
        {
            Rule.Delete(_ruleDataAccess, transaction, id);
        }

        /// <summary>
        /// The bool from TaskList.Delete is passed through unchanged; the other delete methods here
        /// return nothing.
        /// </summary>
        public bool DeleteTaskList(long id)
        {
            return TaskList.Delete(_taskListDataAccess, id);
        }

        public bool DeleteTaskList(DbTransaction transaction, long id)
        {
            return TaskList.Delete(_taskListDataAccess, transaction, id);
        }

        public void DeleteTimer(long id)
        {
            // Timer deletion also needs the scheduler administration object; neither it nor the
            // timer data access is a field, so both are built on every call.
            var timerDataAccess = GetTimerDataAccess(_api.DataSourceName);
            var unitySchedulerAdministration = GetUnitySchedulerAdministration(_api.Session);
            Timer.Delete(timerDataAccess, unitySchedulerAdministration, id);
        }

        public void DeleteTimer(DbTransaction transaction, long id)
        {
            var timerDataAccess = GetTimerDataAccess(_api.DataSourceName);
            var unitySchedulerAdministration = GetUnitySchedulerAdministration(_api.Session);
            Timer.Delete(timerDataAccess, transaction, unitySchedulerAdministration, id);
        }

        public void DeleteLifeCycle(long id)
        {
            // Passing null sends the call down the non-transactional branch of the overload below.
            DeleteLifeCycle(null, id);
        }

        public void DeleteLifeCycle(DbTransaction transaction, long id)
        {
            var lifeCycleDataAccess = GetLifeCycleDataAccess(_api.DataSourceName);
            var unitySchedulerAdministration = GetUnitySchedulerAdministration(_api.Session);
            var userId = _api.Session.User.ID;

            try
            {
                // The null check chooses between the two LifeCycle.Delete overloads; with a
                // transaction the delete runs inside it.
                if (transaction != null)
                {
                    LifeCycle.Delete(lifeCycleDataAccess, transaction, unitySchedulerAdministration, id, userId);
                }
                else
                {
                    LifeCycle.Delete(lifeCycleDataAccess, unitySchedulerAdministration, id, userId);
                }
            }
            catch (LifeCycleInUseException)
            {
                // The caught exception is replaced with a new one carrying the id and a fixed
                // message; for id 42 the message reads "The life cycle id 42 cannot be deleted
                // while it contains work items", and the caught instance is not attached to it.
                throw new LifeCycleInUseException(id, string.Format("The life cycle id {0} cannot be deleted while it contains work items", id));
            }
        }

        public void DeleteQueue(long id)
        {
            DeleteQueue(null, id);
        }

        public void DeleteQueue(DbTransaction transaction, long id)
        {
            // The queue data access is built from the session, so it carries the current user's ID
            // along with the data source name.
            var lifeCycleQueueDataAccess = GetLifeCycleQueueDataAccess(_api.Session);

            try
            {
                if (transaction != null)
                {
                    LifeCycleQueue.Delete(lifeCycleQueueDataAccess, transaction, id);
                }
                else
                {
                    LifeCycleQueue.Delete(lifeCycleQueueDataAccess, id);
                }
            }
            catch (QueueInUseException)
            {
                // Same replacement as for life cycles: the new QueueInUseException carries the
                // queue id and a fixed message.
                throw new QueueInUseException(id, string.Format("The queue id {0} cannot be deleted while it contains work items", id));
            }
        }

        public void DeleteSystemTask(long id)
        {
            SystemTask.Delete(_systemTaskDataAccess, id);
        }

        public void DeleteSystemTask(DbTransaction transaction, long id)
        {
            SystemTask.Delete(_systemTaskDataAccess, transaction, id);
        }

        public void DeleteSystemEvent(long id)
        {
            // The system-event data access, like the API-task one below, is created per call
            // because no field holds it.
            SystemEvent.Delete(GetSystemEventDataAccess(_api.DataSourceName), id);
        }

        public void DeleteSystemEvent(DbTransaction transaction, long id)
        {
            SystemEvent.Delete(GetSystemEventDataAccess(_api.DataSourceName), transaction, id);
        }

        public void DeleteApiTask(long id)
        {
            ApiTask.Delete(GetApiTaskDataAccess(_api.DataSourceName), id);
        }

        public void DeleteApiTask(DbTransaction transaction, long id)
        {
            ApiTask.Delete(GetApiTaskDataAccess(_api.DataSourceName), transaction, id);
        }
    }
}
