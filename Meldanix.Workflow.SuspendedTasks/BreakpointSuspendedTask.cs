using System;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Pauses the execution at a task marked as a breakpoint. With debug information the user can change the keywords of the item and the property bags before it resumes.
    /// </summary>
    public class BreakpointSuspendedTask : ISuspendedTask
    {
        /// <summary>
        /// The kind of task the breakpoint stopped at.
        /// </summary>
        public enum TaskTypeEnum
        {
            Standard,
            Pull,
            SubFlow,
            Action,
            Rule,
            TaskList,
        }

        public BreakpointSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.Breakpoint; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The task the breakpoint stopped at, and the life cycle and queue it belongs to.
        /// </summary>
        public long TaskID { get; set; }

        public string TaskName { get; set; }

        public long LifeCycleID { get; set; }

        public string LifeCycleName { get; set; }

        public long QueueID { get; set; }

        public string QueueName { get; set; }

        public TaskTypeEnum TaskType { get; set; }

        /// <summary>
        /// The localized name of the kind of task (action, rule, task list) shown to the user.
        /// </summary>
        public string TaskTypeName { get; set; }

        /// <summary>
        /// Set when the user may see and edit the keywords of the item and the property bags at
        /// the breakpoint (a workflow administrator on a client that shows them).
        /// </summary>
        public bool HasDebugInformation { get; set; }

        public bool AreKeywordsReadOnly { get; set; }

        /// <summary>
        /// The session, scoped and persistent property bags as XML, shown to the user.
        /// </summary>
        public string SessionPropertyBagXml { get; set; }

        public string ScopedPropertyBagXml { get; set; }

        public string PersistentPropertyBagXml { get; set; }

        /// <summary>
        /// The keyword records the user returned; null when none were returned.
        /// </summary>
        public Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordRecord> KeywordRecords { get; set; }

        /// <summary>
        /// The changes of the user to the session, scoped and persistent property bags, applied
        /// when the execution resumes; null or empty when there are none.
        /// </summary>
        public string SessionPropertyBagChanges { get; set; }

        public string ScopedPropertyBagChanges { get; set; }

        public string PersistentPropertyBagChanges { get; set; }
    }
}
