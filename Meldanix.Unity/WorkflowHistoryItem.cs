/*
 * Records one stay of a document in a workflow queue: who entered it and when, and who left it and
 * when. Users and the queue are kept as IDs and resolved through the application on every property
 * read.
 */
#pragma warning disable 1591

namespace Meldanix.Unity
{
    using System;

    using Meldanix.Unity.Workflow;

    /// <summary>
    /// Workflow history item represents tie between entering
    /// queue and time when workflow left that queue.
    /// </summary>
    public abstract class WorkflowHistoryItem: UnityObject
    {
        public DateTime EntryDate { get; internal set; }

        public User EntryUser { get { return Application.Core.GetUser(EntryUserID, true); } }

        /// <summary>
        /// Nullable, unlike EntryDate.
        /// </summary>
        public DateTime? ExitDate { get; internal set; }

        public User ExitUser { get { return Application.Core.GetUser(ExitUserID, true); } }

        public Queue Queue { get { return Application.Workflow.Queues.Find(QueueID); } }

        internal long EntryUserID { get; set; }

        internal long ExitUserID { get; set; }

        internal long QueueID { get; set; }

        internal WorkflowHistoryItem(Application app) :
            base(app)
        {
        }
    }
}
#pragma warning restore 1591
