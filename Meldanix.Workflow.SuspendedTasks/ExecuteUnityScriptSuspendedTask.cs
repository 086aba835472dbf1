using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Runs a Unity script on the client.
    /// </summary>
    public class ExecuteUnityScriptSuspendedTask : ISuspendedTask, ISuspendedTaskSecurityClearances
    {
        public ExecuteUnityScriptSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.ExecuteUnityScript; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The related items still to be processed when the task suspended; the task resumes on the
        /// current one.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }

        public long UnityScriptID { get; set; }

        public long BatchItemsRemaining { get; set; }

        /// <summary>
        /// The queue the task runs in; 0 for none.
        /// </summary>
        public long QueueID { get; set; }

        /// <summary>
        /// The session property bag, as XML; the changed bag when the task resumes.
        /// </summary>
        public string SessionPropertyBag { get; set; }

        /// <summary>
        /// The scoped property bag, as XML; the changed bag when the task resumes.
        /// </summary>
        public string ScopedPropertyBag { get; set; }

        /// <summary>
        /// The persistent property bag of the item, as XML; null when the task has none.
        /// </summary>
        public string PersistentPropertyBag { get; set; }

        public IWorkItem PersistentPropertyBagWorkItem { get; set; }

        public long PersistentPropertyBagLifeCycleID { get; set; }

        /// <summary>
        /// What the script returned.
        /// </summary>
        public bool ScriptExecuteResult { get; set; }

        /// <summary>
        /// The clearances the client needs for the items the task hands it.
        /// </summary>
        public IEnumerable<IWorkflowSecurityClearanceBroker> SecurityClearances { get; set; } = Enumerable.Empty<IWorkflowSecurityClearanceBroker>();
    }
}
