/*
 * Wraps an action row and creates, links and deletes action rows through the given data-access
 * interfaces. CreateInSystemTask checks workflow rights and validates the model against the target
 * system task. It then builds a new row whose flag bits come from the model and hands it to the
 * data access, which returns the Action. AddToTaskList loads both rows, requires the same scope
 * and no existing link, and only then adds the link. The read-only properties read straight from
 * the wrapped row, so an Action reflects the row it was built with.
 */
using System;
using FenteLor;
using Meldanix.Workflow.Cca.Api.Models;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal sealed class Action : IScopedItem
    {
        public const int MaxNameLength = 50;

        public long Id => _dataObject.actionnum;

        public string Name => _dataObject.actionname;

        /// <summary>
        /// A scope of 0 marks a system task scope, and subscope then holds the system task id; for
        /// example scope 0 with subscope 12 gives 12, while any other scope gives null.
        /// </summary>
        public long? InSystemTaskId =>
            _dataObject.scope == 0
                ? new long?(_dataObject.subscope)
                : null; // Action is not in a system task scope.

        /// <summary>
        /// Disabled is stored inverted: the action counts as enabled when that bit is clear.
        /// </summary>
        public bool IsEnabled => !FlagUtils.IsFlagSet(_dataObject.flags, ActionFlags.Disabled);
        public bool IsDebugBreakpointEnabled => FlagUtils.IsFlagSet(_dataObject.flags, ActionFlags.Breakpoint);
        public bool IsLogExecutionEnabled => FlagUtils.IsFlagSet(_dataObject.flags, ActionFlags.LogExecution);

        /// <summary>
        /// Scope and SubScope are exposed only through IScopedItem so that
        /// ScopedItemUtils.IsSameScope can compare an action with a task list.
        /// </summary>
        long IScopedItem.Scope => _dataObject.scope;
        long IScopedItem.SubScope => _dataObject.subscope;

        private readonly action _dataObject;

        public Action(action dataObject)
        {
            _dataObject = dataObject;
        }

        public static Action CreateInSystemTask(
            IPermissionsService permissions,
            IOnBaseInformation onbaseInfo,
            ISystemTaskDataAccess systemTaskDataAccess,
            IActionDataAccess dataAccess,
            long systemTaskId,
            CreateActionModel model)
        {
            // The rights check runs before any validation or data access, so a user without rights
            // gets the rights error even for an invalid model.
            permissions.VerifyCanConfigureWorkflow();
            var systemTask = ValidateAndGetSystemTask(dataAccess, systemTaskDataAccess, systemTaskId, model);

            // wfcontenttype takes the system task's Routes value only when the system task reports
            // IsUnity, otherwise 0; flags2 starts at a fixed constant.
            var dataObject = new action
            {
                actionname = model.Name ?? string.Empty
                ,
                subscope = systemTaskId
                ,
                wfcontenttype = systemTask.IsUnity
                    ? (int)systemTask.Routes
                    : 0 // Non-Unity
                ,
                flags2 = 64L
                ,
                configversion = onbaseInfo.GetOnBaseVersionAsPackedInt32()
            };
            // Each SetFlag changes only its own bit, so the three calls can run in any order; e.g.
            // IsEnabled false, breakpoint true and logging false sets Disabled and Breakpoint and
            // clears LogExecution.
            dataObject.flags = FlagUtils.SetFlag(dataObject.flags, ActionFlags.Disabled, !model.IsEnabled);
            dataObject.flags = FlagUtils.SetFlag(dataObject.flags, ActionFlags.Breakpoint, model.IsDebugBreakpointEnabled);
            dataObject.flags = FlagUtils.SetFlag(dataObject.flags, ActionFlags.LogExecution, model.IsLogExecutionEnabled);

            return dataAccess.CreateAction(dataObject);
        }

        public static void AddToTaskList(
            IPermissionsService permissions,
            IActionDataAccess dataAccess,
            ITaskListDataAccess taskListDataAccess,
            long actionId,
            long taskListId)
        {
            permissions.VerifyCanConfigureWorkflow();
            // Both rows must exist before IsSameScope can compare them, so each missing one fails
            // with a message naming its own id.
            var action = dataAccess.GetActionById(actionId);
            if (action == null)
            {
                throw new Exception($"Action {actionId} does not exist");
            }

            var taskList = taskListDataAccess.GetTaskListById(taskListId);
            if (taskList == null)
            {
                throw new Exception($"Task list {taskListId} does not exist");
            }

            // Two system-task items with scope 0 and subscopes 7 and 7 match, but 7 and 9 do not;
            // a subscope of 0 on either side also counts as a match.
            if (!ScopedItemUtils.IsSameScope(action, taskList))
            {
                throw new Exception("Action must be in the same scope");
            }
            // Linking the same pair a second time is rejected with an exception rather than
            // ignored.
            if (dataAccess.IsActionInTaskList(actionId, taskListId))
            {
                throw new Exception($"Action {action.Id} is already contained in {taskList.Id}");
            }

            dataAccess.AddActionToTaskList(actionId, taskList.Id);
        }

        /// <summary>
        /// The cheap checks on the name run before the two lookups, and names of 1 to 50 characters
        /// pass; the name only has to be unused within this system task.
        /// </summary>
        private static SystemTask ValidateAndGetSystemTask(
            IActionDataAccess dataAccess,
            ISystemTaskDataAccess systemTaskDataAccess,
            long forSystemTaskId,
            CreateActionModel model)
        {
            if (string.IsNullOrEmpty(model.Name))
            {
                throw new Exception("A name is required");
            }
            if (model.Name.Length > MaxNameLength)
            {
                throw new Exception($"The name cannot exceed {MaxNameLength} characters");
            }

            var systemTask = systemTaskDataAccess.GetSystemTaskById(forSystemTaskId);
            if (systemTask == null)
            {
                throw new Exception($"The system task id {forSystemTaskId} does not exist or is not a system task");
            }

            if (dataAccess.IsSystemTaskActionNameInUse(forSystemTaskId, model.Name))
            {
                throw new Exception($"The name '{model.Name}' is already in use");
            }

            return systemTask;
        }

        public static void Delete(
            IActionDataAccess dataAccess,
            long id)
        {
            dataAccess.Delete(id);
        }

        /// <summary>
        /// Passes the caller's transaction through with the id, so the delete runs inside it.
        /// </summary>
        public static void Delete(
            IActionDataAccess dataAccess,
            System.Data.Common.DbTransaction transaction,
            long id)
        {
            dataAccess.Delete(transaction, id);
        }
    }
}
