/*
 * Wraps one suspended task inside another: every data member of SuspendedTask forwards to an inner
 * task, which can be swapped as the work moves on. Subclasses start empty through the protected
 * constructor and set an inner task when a step suspends, while the public constructor wraps an
 * existing one. The first inner task's executor is copied onto the container so that the base
 * Resume and Abort can use it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class SuspendedTaskContainer : SuspendedTask
    {
        protected SuspendedTaskContainer(Meldanix.Core.Session session) : base(session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Until SetInnerSuspendedTask receives a non-null task, the forwarding members below
            // have no inner task to read from.
            _innerSuspendedTask = null;
        }

        public SuspendedTaskContainer(Meldanix.Core.Session session, SuspendedTask innerSuspendedTask)
            : base(session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(innerSuspendedTask, nameof(innerSuspendedTask));

            SetInnerSuspendedTask(innerSuspendedTask);
        }

        /// <summary>
        /// The container keeps no task data of its own; even setting Type writes through to the
        /// inner task.
        /// </summary>
        public override SuspendedTaskType Type
        {
            get { return _innerSuspendedTask.Type; }
            internal set { _innerSuspendedTask.Type = value; }
        }

        public override IWorkItem Document
        {
            get { return _innerSuspendedTask.Document; }
        }

        public override IWorkItem PrimaryDocument
        {
            get { return _innerSuspendedTask.PrimaryDocument; }
        }

        public override SuspendedTaskResult Result
        {
            get { return _innerSuspendedTask.Result; }
            set { _innerSuspendedTask.Result = value; }
        }

        public override Dictionary<string, object> Properties
        {
            get { return _innerSuspendedTask.Properties; }
        }

        public override string Form
        {
            get { return _innerSuspendedTask.Form; }
            set { _innerSuspendedTask.Form = value; }
        }

        public override Meldanix.Common.Core.Keywords.KeywordList Keywords
        {
            get { return _innerSuspendedTask.Keywords; }
            set { _innerSuspendedTask.Keywords = value; }
        }

        public override KeywordRecordList KeywordRecords
        {
            get { return _innerSuspendedTask.KeywordRecords; }
            set { _innerSuspendedTask.KeywordRecords = value; }
        }

        public override List<IWorkItem> Documents
        {
            get { return _innerSuspendedTask.Documents; }
        }

        internal override SuspendedTask InnerSuspendedTask
        {
            get { return _innerSuspendedTask; }
        }

        /// <summary>
        /// A null argument clears the inner task, which is how subclasses mark a suspension as
        /// finished. Any non-null argument must derive from SuspendedTask, or the cast throws.
        /// </summary>
        protected override void SetInnerSuspendedTask(ISuspendedTask suspendedTask)
        {
            Guard.DoNotVerify(suspendedTask);
            _innerSuspendedTask = (SuspendedTask)suspendedTask;
            // The executor is adopted only while the container has none, so later inner tasks do
            // not replace it. SuspendedTask.Resume and Abort both call that executor, so a
            // container built with the public constructor depends on this copy.
            if (TaskExecutor == null && _innerSuspendedTask != null)
            {
                TaskExecutor = _innerSuspendedTask.TaskExecutor;
            }
        }

        private SuspendedTask _innerSuspendedTask;
    }
}
