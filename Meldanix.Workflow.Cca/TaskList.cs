/*
 * Wraps a tasklist row as a task list that may belong to a system task, and creates, nests and
 * deletes task lists through ITaskListDataAccess. Creation checks workflow rights, validates the
 * model against the owning system task and copies that task's unity routing into the new row.
 * Nesting requires both lists to exist, share a scope and not already be linked.
 */
using System;
using FenteLor;
using Meldanix.Workflow.Cca.Api.Models;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal sealed class TaskList : IScopedItem
    {
        public const int MaxNameLength = 50;
        public const int MaxDisplayNameLength = 250;
        public const int MaxHelpTextLength = 250;

        private readonly tasklist _dataObject;

        public TaskList(tasklist dataObject)
        {
            _dataObject = dataObject;
        }

        public long Id => _dataObject.tasklistnum;

        public string Name => _dataObject.tasklistname;

        public string HelpText => _dataObject.helptext;

        public BreakOn BreakOn => BreakOnUtils.GetBreakOnFromFlags(_dataObject.flags);

        /// <summary>
        /// A scope of 0 means the row belongs to the system task whose id is in subscope; any other
        /// scope gives null.
        /// </summary>
        public long? InSystemTaskId => (_dataObject.scope == 0) ? _dataObject.subscope : default(long?);

        public bool IsEnabled => !FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.Disabled);

        public bool IsDebugBreakpointEnabled => FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.Breakpoint);

        public bool IsLogExecutionEnabled => FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.LogExecution);

        /// <summary>
        /// Scope and SubScope are exposed only through the IScopedItem interface.
        /// </summary>
        long IScopedItem.Scope => _dataObject.scope;

        long IScopedItem.SubScope => _dataObject.subscope;

        public static TaskList CreateInSystemTask(IPermissionsService permissions, IOnBaseInformation onbaseInfo,
            ISystemTaskDataAccess systemTaskDataAccess, ITaskListDataAccess dataAccess, long systemTaskId, CreateTaskListModel model)
        {
            if (!permissions.CanConfigureWorkflow())
            {
                throw new Exception("You do not have rights to configure workflow");
            }

            var systemTask = ValidateAndGetSystemTask(dataAccess, systemTaskDataAccess, systemTaskId, model);
            var flags = 1073741824L;
            // subscope carries the owning system task id. The content type is copied from the
            // system task when it is unity, otherwise it is 0. Unlike the name, a null help text
            // is stored as null.
            var dataObject = new tasklist
            {
                tasklistname = model.Name ?? string.Empty,
                helptext = model.HelpText,
                subscope = systemTaskId,
                wfcontenttype = (systemTask.IsUnity) ? (long)systemTask.Routes : 0L,
                flags = flags,
                configversion = onbaseInfo.GetOnBaseVersionAsPackedInt32(),
            };
            // Each call returns the updated flags value, so it is assigned back every time.
            dataObject.flags = BreakOnUtils.SetBreakOnFlags(dataObject.flags, model.BreakOn);
            dataObject.flags = FlagUtils.SetFlag(dataObject.flags, TaskListFlags.Disabled, !model.IsEnabled);
            dataObject.flags = FlagUtils.SetFlag(dataObject.flags, TaskListFlags.Breakpoint, model.IsDebugBreakpointEnabled);
            dataObject.flags = FlagUtils.SetFlag(dataObject.flags, TaskListFlags.LogExecution, model.IsLogExecutionEnabled);

            return dataAccess.CreateTaskList(dataObject);
        }

        /// <summary>
        /// Adds the list taskListId into toTaskListId. Both lookups happen before the scope check,
        /// so a missing list is reported by its id. The containment check stops the same link from
        /// being added twice.
        /// </summary>
        public static void AddToTaskList(IPermissionsService permissions, ITaskListDataAccess dataAccess, long taskListId, long toTaskListId)
        {
            permissions.VerifyCanConfigureWorkflow();

            var taskList = dataAccess.GetTaskListById(taskListId);
            if (taskList == null)
            {
                throw new Exception(string.Format("Task list {0} does not exist", taskListId));
            }

            var toTaskList = dataAccess.GetTaskListById(toTaskListId);
            if (toTaskList == null)
            {
                throw new Exception(string.Format("Task list {0} does not exist", toTaskListId));
            }

            if (!ScopedItemUtils.IsSameScope(taskList, toTaskList))
            {
                throw new Exception("Task list must be in the same scope");
            }

            if (dataAccess.IsTaskListInTaskList(taskListId, toTaskListId))
            {
                throw new Exception(string.Format("Task list {0} is already contained in {1}", taskList.Id, toTaskList.Id));
            }

            dataAccess.AddTaskListToTaskList(taskListId, toTaskList.Id);
        }

        /// <summary>
        /// Checks that the name is present, the name length and the help text length before any
        /// data access. It then loads the system task and checks that the name is unique within
        /// that system task only, so two system tasks may each hold a list with the same name. It
        /// returns the loaded system task so the caller can read its routing.
        /// </summary>
        private static SystemTask ValidateAndGetSystemTask(ITaskListDataAccess dataAccess, ISystemTaskDataAccess systemTaskDataAccess,
                                                           long forSystemTaskId, CreateTaskListModel model)
        {
            if (string.IsNullOrEmpty(model.Name))
            {
                throw new Exception("A name is required");
            }

            if (model.Name.Length > MaxNameLength)
            {
                throw new Exception(string.Format("The name cannot exceed {0} characters", MaxNameLength));
            }

            // HelpText is optional; only its length is limited.
            if (model.HelpText != null && model.HelpText.Length > TaskList.MaxHelpTextLength)
            {
                throw new Exception(string.Format("The help text cannot exceed {0} characters", TaskList.MaxHelpTextLength));
            }

            var systemTask = systemTaskDataAccess.GetSystemTaskById(forSystemTaskId);
            if (systemTask == null)
            {
                throw new Exception(string.Format("The system task id {0} does not exist or is not a system task", forSystemTaskId));
            }

            if (dataAccess.IsSystemTaskTaskListNameInUse(forSystemTaskId, model.Name))
            {
                throw new Exception("The name '" + model.Name + "' is already in use");
            }

            return systemTask;
        }

        /// <summary>
        /// Returns false and deletes nothing when IsInUsePreDefinedTaskList reports the list in
        /// use; otherwise it deletes the list and returns true.
        /// </summary>
        public static bool Delete(ITaskListDataAccess dataAccess, long id)
        {
            if (dataAccess.IsInUsePreDefinedTaskList(id))
            {
                return false;
            }

            dataAccess.Delete(id);
            return true;
        }

        /// <summary>
        /// Same as the overload above, with both the check and the delete run on the caller's
        /// transaction.
        /// </summary>
        public static bool Delete(ITaskListDataAccess dataAccess, System.Data.Common.DbTransaction transaction, long id)
        {
            if (dataAccess.IsInUsePreDefinedTaskList(transaction, id))
            {
                return false;
            }

            dataAccess.Delete(transaction, id);
            return true;
        }
    }
}
