using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user pick one or more instances of a keyword set (autofill) that match the primary
    /// keyword value.
    /// </summary>
    public class SelectKeysetSuspendedTask : ISuspendedTask
    {
        public SelectKeysetSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.SelectKeyset; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        public long KeysetID { get; set; }

        public string PrimaryKeywordValue { get; set; }

        /// <summary>
        /// The instances the user picks from.
        /// </summary>
        public IEnumerable<KeywordSetInstance> KeysetInstances { get; set; }

        /// <summary>
        /// The keyword types shown as columns.
        /// </summary>
        public ICoreObjectList<Meldanix.Keywords.IKeywordType> DisplayColumns { get; set; }

        public bool AllowMultipleSelect { get; set; }

        /// <summary>
        /// The instances the user picked.
        /// </summary>
        public IEnumerable<string> KeysetInstanceIDs { get; set; }
    }
}
