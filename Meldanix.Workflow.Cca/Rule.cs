/*
 * Wraps a rule row together with its On True and On False task lists, and creates, links and
 * deletes rules. CreateInSystemTask checks rights and validates the model and system task. It then
 * builds the rule row and two task-list rows and hands all three to the data access in one
 * CreateRule call, which returns the Rule. AddToTaskList loads the rule and the target task list,
 * requires the same scope and no existing link, then adds the link. The properties read straight
 * from the rows given to the constructor.
 */
using System;
using FenteLor;
using Meldanix.Workflow.Cca.Api.Models;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal sealed class Rule : IScopedItem
    {
        public const int MaxNameLength = 50;
        /// <summary>
        /// This limit applies to the On True and the On False help texts separately.
        /// </summary>
        public const int MaxOnTrueFalseHelpTextLength = 250;
        /// <summary>
        /// These fixed names are given to the two task lists that CreateInSystemTask builds with
        /// each rule; the model does not supply them.
        /// </summary>
        public const string OnTrueTaskListName = "On True";
        public const string OnFalseTaskListName = "On False";

        public long Id => _dataObject.rulenum;
        public string Name => _dataObject.rulename;

        /// <summary>
        /// A scope of 0 marks a system task scope, and subscope then holds its id; scope 0 with
        /// subscope 12 gives 12, while any other scope gives null.
        /// </summary>
        public long? InSystemTaskId =>
            _dataObject.scope == 0
                ? new long?(_dataObject.subscope)
                : null; // The rule is NOT in a system task scope

        /// <summary>
        /// Disabled is stored inverted: the rule counts as enabled when that bit is clear.
        /// </summary>
        public bool IsEnabled => !FlagUtils.IsFlagSet(_dataObject.flags, RuleTableFlags.Disabled);
        public bool IsDebugBreakpointEnabled => FlagUtils.IsFlagSet(_dataObject.flags, RuleTableFlags.Breakpoint);
        public bool IsLogExecutionEnabled => FlagUtils.IsFlagSet(_dataObject.flags, RuleTableFlags.LogExecution);

        public RuleOnTrueFalse OnTrueTaskList => _onTrueTaskList;
        public RuleOnTrueFalse OnFalseTaskList => _onFalseTaskList;

        long IScopedItem.Scope => _dataObject.scope;
        long IScopedItem.SubScope => _dataObject.subscope;

        private readonly ruletable _dataObject;
        private readonly RuleOnTrueFalse _onTrueTaskList;
        private readonly RuleOnTrueFalse _onFalseTaskList;

        /// <summary>
        /// Each task list row is wrapped once here, so OnTrueTaskList and OnFalseTaskList return
        /// the same wrapper on every read.
        /// </summary>
        public Rule(ruletable dataObject, tasklist dbOnTrue, tasklist dbOnFalse)
        {
            _dataObject = dataObject;
            _onTrueTaskList = new RuleOnTrueFalse(dbOnTrue);
            _onFalseTaskList = new RuleOnTrueFalse(dbOnFalse);
        }

        public static Rule CreateInSystemTask(
            IPermissionsService permissions,
            IOnBaseInformation onbaseInfo,
            ISystemTaskDataAccess systemTaskDataAccess,
            IRuleDataAccess dataAccess,
            long systemTaskId,
            CreateRuleModel model)
        {
            // This is the same check and message as VerifyCanConfigureWorkflow, and it runs before
            // validation, so a user without rights sees the rights error first.
            if (!permissions.CanConfigureWorkflow())
            {
                throw new Exception("You do not have rights to configure workflow");
            }

            var systemTask = ValidateAndGetSystemTask(dataAccess, systemTaskDataAccess, systemTaskId, model);

            // The rule's flags start from a fixed constant, and the model's three bits are layered
            // on below; wfcontenttype follows the system task's Routes only when it reports
            // IsUnity, otherwise 0.
            var createRuleDataObject = new ruletable
            {
                rulename = model.Name ?? string.Empty
                ,
                subscope = systemTaskId
                ,
                wfcontenttype = systemTask.IsUnity
                    ? (int)systemTask.Routes
                    : 0 // Non-Unity
                ,
                flags = 64L
                ,
                configversion = onbaseInfo.GetOnBaseVersionAsPackedInt32()
            };
            // Each SetFlag changes only its own bit, so the constant's other bits survive;
            // IsEnabled false sets Disabled, and IsEnabled true clears it.
            createRuleDataObject.flags = FlagUtils.SetFlag(createRuleDataObject.flags, RuleTableFlags.Disabled, !model.IsEnabled);
            createRuleDataObject.flags = FlagUtils.SetFlag(createRuleDataObject.flags, RuleTableFlags.Breakpoint, model.IsDebugBreakpointEnabled);
            createRuleDataObject.flags = FlagUtils.SetFlag(createRuleDataObject.flags, RuleTableFlags.LogExecution, model.IsLogExecutionEnabled);

            // Captures systemTaskId, systemTask and onbaseInfo, so both task lists share the
            // rule's system task, content type and config version.
            tasklist CreateInitialOnTrueFalseTaskList(string name, CreateRuleOnTrueFalseModel onTrueFalseModel, TaskListFlags additionalFlags)
            {
                // The base flags combine a fixed constant with additionalFlags, which gives each
                // row its RuleOnTrueTaskList or RuleOnFalseTaskList bit.
                var onTrueFalseDataObject = new tasklist
                {
                    tasklistname = name
                    ,
                    helptext = onTrueFalseModel.HelpText
                    ,
                    subscope = systemTaskId
                    ,
                    wfcontenttype = systemTask.IsUnity
                    ? (int)systemTask.Routes
                    : 0 // Non-Unity
                    ,
                    flags = 1073741824L | (long)additionalFlags
                    ,
                    configversion = onbaseInfo.GetOnBaseVersionAsPackedInt32()
                };
                // The base flags above hold no break bit, so the result decodes to the value in
                // the model.
                onTrueFalseDataObject.flags = BreakOnUtils.SetBreakOnFlags(onTrueFalseDataObject.flags, onTrueFalseModel.BreakOn);
                // As for the rule, enabled is stored as an inverted Disabled bit on each task
                // list.
                onTrueFalseDataObject.flags = FlagUtils.SetFlag(onTrueFalseDataObject.flags, TaskListFlags.Disabled, !onTrueFalseModel.IsEnabled);
                onTrueFalseDataObject.flags = FlagUtils.SetFlag(onTrueFalseDataObject.flags, TaskListFlags.Breakpoint, onTrueFalseModel.IsDebugBreakpointEnabled);
                onTrueFalseDataObject.flags = FlagUtils.SetFlag(onTrueFalseDataObject.flags, TaskListFlags.LogExecution, onTrueFalseModel.IsLogExecutionEnabled);

                return onTrueFalseDataObject;
            }
            // The two lists are built the same way from their own sub-models and differ only in
            // name and in the added On True or On False flag.
            var onTrueData = CreateInitialOnTrueFalseTaskList(Rule.OnTrueTaskListName, model.OnTrueTaskList, TaskListFlags.RuleOnTrueTaskList);
            var onFalseData = CreateInitialOnTrueFalseTaskList(Rule.OnFalseTaskListName, model.OnFalseTaskList, TaskListFlags.RuleOnFalseTaskList);

            // The rule and both task lists go to the data access in a single call, which returns
            // the resulting Rule.
            return dataAccess.CreateRule(createRuleDataObject, onTrueData, onFalseData);
        }

        public static void AddToTaskList(
            IPermissionsService permissions,
            IRuleDataAccess dataAccess,
            ITaskListDataAccess taskListDataAccess,
            long ruleId,
            long taskListId)
        {
            permissions.VerifyCanConfigureWorkflow();
            // Both rows must exist before IsSameScope can compare them, so each missing one throws
            // with a message naming its own id.
            var rule = dataAccess.GetRuleById(ruleId);
            if (rule == null)
            {
                throw new Exception($"Rule {ruleId} does not exist");
            }

            var taskList = taskListDataAccess.GetTaskListById(taskListId);
            if (taskList == null)
            {
                throw new Exception($"Task list {taskListId} does not exist");
            }

            // Two system-task items match when their subscopes are equal or either subscope is 0,
            // so subscopes 7 and 7, or 7 and 0, pass, while 7 and 9 throw.
            if (!ScopedItemUtils.IsSameScope(rule, taskList))
            {
                throw new Exception("Rule must be in the same scope");
            }
            // An existing link of this rule to this task list is rejected with an exception rather
            // than ignored.
            if (dataAccess.IsRuleInTaskList(ruleId, taskListId))
            {
                throw new Exception($"Rule {rule.Id} is already contained in {taskList.Id}");
            }

            dataAccess.AddRuleToTaskList(ruleId, taskList.Id);
        }

        /// <summary>
        /// The model checks run before the two lookups: the name must have 1 to 50 characters and
        /// each help text at most 250. After that the rule name only has to be unused within this
        /// system task.
        /// </summary>
        private static SystemTask ValidateAndGetSystemTask(
            IRuleDataAccess dataAccess,
            ISystemTaskDataAccess systemTaskDataAccess,
            long forSystemTaskId,
            CreateRuleModel model)
        {
            if (string.IsNullOrEmpty(model.Name))
            {
                throw new Exception("A name is required");
            }
            if (model.Name.Length > MaxNameLength)
            {
                throw new Exception($"The name cannot exceed {MaxNameLength} characters");
            }
            if (model.OnTrueTaskList.HelpText.Length > MaxOnTrueFalseHelpTextLength)
            {
                throw new Exception($"The On True help text cannot exceed {MaxOnTrueFalseHelpTextLength} characters");
            }
            if (model.OnFalseTaskList.HelpText.Length > MaxOnTrueFalseHelpTextLength)
            {
                throw new Exception($"The On False help text cannot exceed {MaxOnTrueFalseHelpTextLength} characters");
            }

            var systemTask = systemTaskDataAccess.GetSystemTaskById(forSystemTaskId);
            if (systemTask == null)
            {
                throw new Exception($"The system task id {forSystemTaskId} does not exist or is not a system task");
            }

            if (dataAccess.IsSystemTaskRuleNameInUse(forSystemTaskId, model.Name))
            {
                throw new Exception($"The name '{model.Name}' is already in use");
            }

            return systemTask;
        }

        public static void Delete(
            IRuleDataAccess dataAccess,
            long id)
        {
            dataAccess.Delete(id);
        }

        /// <summary>
        /// Passes the caller's transaction through with the id, so the delete runs inside it.
        /// </summary>
        public static void Delete(
            IRuleDataAccess dataAccess,
            System.Data.Common.DbTransaction transaction,
            long id)
        {
            dataAccess.Delete(transaction, id);
        }
    }
}
