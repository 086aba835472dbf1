using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    /// <summary>
    /// This class contains information about a suspended task.  It also provides access to the different kinds of 
    /// information held in the task (task properties, documents relevant to the task, etc.).
    /// </summary>
    /// <remarks>This class is <b>not</b> thread-safe.</remarks>
    public abstract class SuspendedTask : IDisposable, ISuspendedTask
    {
        /// <summary>The type of task that was suspended.</summary>
        public abstract SuspendedTaskType Type { get; internal set; }

        /// <summary>
        /// The session on which the suspended task was executed.
        /// This is not persisted e.g. its primarily a legacy API type item that
        /// only exists in memory as an object, so its fine to "store" this
        /// in the task execution as an object reference
        /// </summary>
        private readonly ISession _session;

        // This is not persisted as it's an object reference
        private TaskExecutor _executor;
        #region Getters and Setters

        /// <inheritdoc cref="ISuspendedTask.WorkItem" />
        IWorkItem ISuspendedTask.WorkItem => Document;

        /// <inheritdoc cref="ISuspendedTask.Type" />
        SuspendedTaskType ISuspendedTask.Type => Type;

        /// <summary>
        /// The work item of this suspended task.
        /// </summary>
        public abstract IWorkItem Document { get; }

        /// <summary>The document that was primarily responsible for causing a suspension.</summary> 
        public abstract IWorkItem PrimaryDocument { get; }

        /// <summary>The result of this suspension.</summary>
        public abstract SuspendedTaskResult Result { get; set; }

        /// <summary>This allows access to the collection of properties for this suspended task.</summary>
        public abstract Dictionary<string, object> Properties { get; }

        /// <summary>The form that will be displayed for this suspended task in the WorkView Client.</summary>
        public abstract string Form { get; set; }

        /// <summary>The keywords that will be displayed for this suspended task in the WorkView Client.</summary>
        [Obsolete("Keyword clients should use KeywordRecords as it supports all keyword types.")]
        public abstract Meldanix.Common.Core.Keywords.KeywordList Keywords { get; set; }

        /// <summary>The keywords that will be displayed for this suspended task in the WorkView Client.</summary>
        public abstract KeywordRecordList KeywordRecords { get; set; }

        /// <summary>Any additional documents related to this suspended task.</summary>
        public abstract List<IWorkItem> Documents { get; }

        /// <summary>
        /// For a container this is the task it wraps; a null value means nothing is currently
        /// suspended.
        /// </summary>
        internal abstract SuspendedTask InnerSuspendedTask { get; }

        /// <summary>
        /// Empty until a caller assigns an execution ID.
        /// </summary>
        public Guid TaskExecutionID { get; set; } = Guid.Empty;

        /// <summary>
        /// Security clearances that are to be enabled when resuming the suspended task.
        /// This field is not persistent.
        /// </summary>
        internal List<IWorkflowSecurityClearanceBroker> SecurityClearances { get; } = new List<IWorkflowSecurityClearanceBroker>();

        #endregion

        /// <summary>Initializes a new instance of the <see cref="SuspendedTask" /> class.</summary>
        /// <param name="session">The <see cref="ISession" /> the suspended task was executed on.</param>
        /// <exception cref="ArgumentNullException"><paramref name="session" /> is <see langword="null" /></exception>
        protected SuspendedTask(ISession session)
        {
            // The session is held only in memory for the task's lifetime and is never null
            // afterwards.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
        }

        /// <summary>The session on which the suspended task was executed.</summary>
        public ISession Session
        {
            get { return _session; }
        }


        #region Virtual Methods

        /// <summary>Resumes this suspended task.</summary>
        /// <returns>A suspended task if the execution was suspended again.</returns>
        public virtual SuspendedTask Resume()
        {
            // The base resume hands this task back to its executor, which must have been set first
            // or this throws.
            return (SuspendedTask)_executor.Resume(this).SuspendedTask;
        }


        /// <summary>Aborts this task.</summary>
        public virtual void Abort()
        {
            // Aborting also disposes any related document results still attached to the task.
            _executor.Abort();
            if (_relatedDocuments != null)
            {
                _relatedDocuments.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by this object and optionally releases
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged
        /// resources; otherwise, false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing) { }

        /// <summary>
        /// When no "PostData" property exists, an empty set of form fields is returned rather than
        /// null.
        /// </summary>
        public Meldanix.PostData GetPostData()
        {
            var rawPostData = Properties.ContainsKey("PostData")
                ? (Meldanix.PostData)Properties["PostData"]
                : new Meldanix.PostData();
            return new Meldanix.PostData(rawPostData.FormFields);
        }

        internal TaskExecutor TaskExecutor
        {
            get { return _executor; }
            set { _executor = value; }
        }

        private IRelatedWorkItemResults _relatedDocuments;

        private ISuspendedTask _typedSuspendedTask;

        public IRelatedWorkItemResults RelatedDocuments
        {
            get { return _relatedDocuments; }
            set { _relatedDocuments = value; }
        }

        public ISuspendedTask TypedSuspendedTask
        {
            get { return _typedSuspendedTask; }
            set { 
                _typedSuspendedTask = value; 
            }
        }

        protected abstract void SetInnerSuspendedTask(ISuspendedTask suspendedTask);

        /// <summary>
        /// T must have a constructor taking a session and a work item, or Activator throws at run
        /// time.
        /// </summary>
        internal static T Create<T>(ISession session, IWorkItem workItem) where T : SuspendedTaskImpl
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // The as cast gives null only if the created object is not a T.
            return Activator.CreateInstance(typeof(T), session, workItem) as T;
        }

        public static SuspendedTask Create(ISession session, IWorkItem workItem, SuspendedTaskType type)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return new SuspendedTaskImpl((Meldanix.Core.Session)session, workItem, type);
        }

        internal static SuspendedTask Create(ISession session, ISuspendedTask innerSuspendedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(innerSuspendedTask, nameof(innerSuspendedTask));

            // The inner task must be a SuspendedTask, as the cast throws for any other
            // ISuspendedTask.
            return new SuspendedTaskContainer((Meldanix.Core.Session)session, (SuspendedTask)innerSuspendedTask);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The finalizer is suppressed because all cleanup runs through Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
