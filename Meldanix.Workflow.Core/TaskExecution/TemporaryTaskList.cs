/*
 * Presents one rule as a task list whose Tasks hold just that rule. Data source and life cycle
 * come from the rule, while most other properties are constants: ID 0, a fixed internal name, no
 * images, no filter rules, and every flag false except IsUnitySystemTask. LastRuleResult is the
 * only mutable state, a plain stored ExecutionResult. The Execute overloads funnel into the
 * four-argument one, either by wrapping a single item in a sequence or by passing no allowed
 * suspended task types.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.TaskExecution
{
    internal class TemporaryTaskList : ITaskList
    {
        /// <summary>
        /// Holds only the rule added in the constructor; nothing here changes it afterwards.
        /// </summary>
        private readonly List<ITask> _tasks = new List<ITask>();
        private readonly IRule _rule;
        private readonly WorkItemType _workItemType;
        private readonly bool _isUnityLifeCycle;
        private ExecutionResult _lastRuleResult;

        public TemporaryTaskList(IRule rule, WorkItemType workItemType, bool isUnityLifeCycle)
        {
            Guard.VerifyArgumentNotNull(rule, nameof (rule));
            this._rule = rule;
            // The rule becomes the list's single task.
            this._tasks.Add((ITask) this._rule);
            this._workItemType = workItemType;
            this._isUnityLifeCycle = isUnityLifeCycle;
        }

        public string DataSourceName => this._rule.DataSourceName;

        /// <summary>
        /// Every instance reports ID 0, so instances are told apart only through Equals, which
        /// compares the wrapped rules' IDs.
        /// </summary>
        public long ID => 0;

        public string Name => "Internal: Temporary Task List";

        public TaskType TaskType => TaskType.TaskList;

        public string NameLocalized => this.Name;

        public bool IsSystemTask => false;

        /// <summary>
        /// The only flag that varies, taken from the constructor argument.
        /// </summary>
        public bool IsUnitySystemTask => this._isUnityLifeCycle;

        public bool IsAvailableInOutlook => false;

        public bool IsMobileTask => false;

        public bool IsDisabled => false;

        public string HelpText => string.Empty;

        public string TaskDisplayName => string.Empty;

        public long LargeImageID => 0;

        public long SmallImageID => 0;

        public bool IsFilterable => false;

        public bool LogExecution => false;

        public IReadOnlyList<ITask> Tasks => (IReadOnlyList<ITask>) this._tasks;

        public bool IsEventTask => false;

        public long LifeCycleID => this._rule.LifeCycleID;

        public bool TakesOwnership => false;

        public bool AllowExecutionFromRelatedItems => false;

        /// <summary>
        /// A new empty list is built on every read, so items added to it are not kept.
        /// </summary>
        public ICoreObjectList<IRule> FilterRules => (ICoreObjectList<IRule>) new CoreObjectList<IRule>();

        public bool IsPasswordTaskList => false;

        public bool IsPasswordDocument => false;

        public ITaskList OnAbortTaskList => (ITaskList) null;

        public bool Breakpoint => false;

        public bool ContinueAfterTransition => false;

        public bool BreakOnSuccess => false;

        public bool BreakOnFailure => false;

        public long Flags => 0;

        public string TaskShortcut => string.Empty;

        /// <summary>
        /// Plain storage with no logic; nothing in this class sets it.
        /// </summary>
        public ExecutionResult LastRuleResult
        {
            get => this._lastRuleResult;
            set => this._lastRuleResult = value;
        }

        public WorkItemType WorkItemType => this._workItemType;

        public bool IsApiTaskOnFoundTaskList => false;

        public bool IsApiTaskOnNotFoundTaskList => false;

        /// <summary>
        /// Does nothing, so no execution is logged, in line with LogExecution returning false.
        /// </summary>
        public void LogTaskListExecution(ISession session, IWorkItem item, long queueIDToLog)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(item);
            Guard.DoNotVerify(queueIDToLog);
        }

        public void Execute(ISession session, IQueue queue, IWorkItem item)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(item);
            // Wraps the single item in a sequence and forwards to the multi-item overload.
            this.Execute(session, queue, item.AsEnumerable<IWorkItem>());
        }

        public void Execute(
            ISession session,
            IQueue queue,
            IEnumerable<IWorkItem> items)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(items);
            // Forwards with an empty set of allowed suspended task types and discards the returned
            // suspended task.
            this.Execute(session, queue, items, Enumerable.Empty<SuspendedTaskType>());
        }

        public ISuspendedTask Execute(
            ISession session,
            IQueue queue,
            IWorkItem item,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(item);
            Guard.DoNotVerify((object) allowedSuspendedTaskTypes);
            // Forwards one item the same way, keeping the caller's allowed types and returning the
            // result.
            return this.Execute(session, queue, item.AsEnumerable<IWorkItem>(), allowedSuspendedTaskTypes);
        }

        public ISuspendedTask Execute(
            ISession session,
            IQueue queue,
            IEnumerable<IWorkItem> items,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(items);
            Guard.DoNotVerify((object) allowedSuspendedTaskTypes);
            throw new System.NotImplementedException();
        }

        public System.Guid ExecuteAdHocTask(
            ISession session,
            IQueue queue,
            IEnumerable<IWorkItem> workItems,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(workItems);
            Guard.DoNotVerify((object) allowedSuspendedTaskTypes);
            throw new System.NotImplementedException();
        }

        public System.Guid ExecuteSystemTask(
            ISession session,
            IEnumerable<IWorkItem> workItems,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(workItems);
            Guard.DoNotVerify((object) allowedSuspendedTaskTypes);
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Two temporary lists are equal when both wrap rules with the same ID. Any other ITask,
        /// including the wrapped rule itself, and null compare unequal.
        /// </summary>
        public bool Equals(ITask other)
        {
            Guard.DoNotVerify(other);
            if (!(other is TemporaryTaskList temporaryTaskList) || temporaryTaskList._rule.ID != this._rule.ID)
                return false;
            return true;
        }
    }
}
