/*
 * Adds the documents of one batch to workflow life cycles one at a time, pausing when a document
 * returns a suspended task and continuing from the next document on resume. Execute loads the
 * batch once through a document query, with keyword and document-query security checks overridden,
 * and then walks the results. The open DocumentResults cursor stays in a field between Execute and
 * Resume, so iteration picks up where it stopped. When a document suspends, the container wraps
 * that inner task and returns itself; Resume drives the inner task to completion, raises
 * DocumentProcessed and calls Execute again.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class SuspendedAddBatchToWorkflow : SuspendedTaskContainer, ITaskExecutor
    {
        /// <summary>
        /// Batch whose documents are queried; set once in the constructor.
        /// </summary>
        private long _batchID;
        /// <summary>
        /// Result cursor shared by Execute and Resume. Null means the batch has not been queried
        /// yet or has been fully processed. It is disposed when iteration ends or when this object
        /// is disposed.
        /// </summary>
        private DocumentResults _documents;
        /// <summary>
        /// Document whose addition is in progress; the failure path purges it from workflow.
        /// </summary>
        private Meldanix.Core.Document _currentDocument;
        /// <summary>
        /// Passed unchanged to AddWorkItemToLifeCycles; defaults to null.
        /// </summary>
        private IEnumerable<SuspendedTaskType> _allowedSuspendedTaskTypes;
        private bool _isDisposed;

        public SuspendedAddBatchToWorkflow(
            Meldanix.Core.Session session,
            long batchID,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes = null)
            : base(session)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify<long>(batchID);
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            this._batchID = batchID;
            this._allowedSuspendedTaskTypes = allowedSuspendedTaskTypes;
        }

        Guid ITaskExecutor.ID => throw new NotImplementedException();

        long ITaskExecutor.ProcessedItemCount => throw new NotImplementedException();

        long ITaskExecutor.TotalItemCount => throw new NotImplementedException();

        IEnumerable<WorkItemID> ITaskExecutor.LockedWorkItems => throw new NotImplementedException();

        IEnumerable<WorkItemID> ITaskExecutor.NotInQueueWorkItems => throw new NotImplementedException();

        IEnumerable<WorkItemID> ITaskExecutor.NotOwnedByUserWorkItems => throw new NotImplementedException();

        IQueue ITaskExecutor.Queue => throw new NotImplementedException();

        IApiTask ITaskExecutor.ApiTask => throw new NotImplementedException();

        IWorkItem ITaskExecutor.ApiTaskCreatedWorkItem => throw new NotImplementedException();

        ExecutionResult ITaskExecutor.Execute()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns this container when a document's life-cycle addition suspends, or null once
        /// every remaining document has been added. Example: with three documents where the second
        /// suspends, the first call raises DocumentProcessed for the first document and returns
        /// this. After Resume finishes the second document, Execute continues with the third.
        /// </summary>
        public SuspendedTask Execute()
        {
            IWorkflowService requiredService = ServiceProvider.GetRequiredService<IWorkflowService>();
            SuspendedTask suspendedTask = (SuspendedTask) null;
            // Queries only on the first call. Later calls from Resume reuse the cursor, so
            // documents already processed are not revisited.
            if (this._documents == null)
            {
                Meldanix.Core.Session session = (Meldanix.Core.Session) this.Session;
                // Both overrides are scoped by using blocks, so the relaxed checks apply only
                // while the query runs.
                using (session.Security.OverrideKeywordSecurityChecks())
                {
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        DocumentQuery documentQuery = new DocumentQuery(session);
                        documentQuery.AddBatch(this._batchID);
                        documentQuery.ConsumeQuery = false;
                        this._documents = documentQuery.Execute();
                    }
                }
            }
            while (this._documents.MoveNext())
            {
                this._currentDocument = this._documents.Current;
                try
                {
                    suspendedTask = (SuspendedTask) requiredService.AddWorkItemToLifeCycles((ISession) this.Session, (IWorkItem) this._currentDocument, this._allowedSuspendedTaskTypes);
                }
                catch
                {
                    ServiceProvider.GetRequiredService<IWorkflowService>().PurgeFromWorkflow((ISession) this.Session, (IWorkItem) this._currentDocument);
                    WorkflowTrace.GetWorkflowTrace(this.Session).Write(WorkflowTraceLevel.ErrorOccurred, 1, "Failed to add document to lifecycle");
                    throw;
                }
                // Leaves the loop without raising DocumentProcessed; for this document the event
                // fires from Resume once its inner task completes.
                if (suspendedTask != null)
                    break;
                this.OnDocumentProcessed(this._documents.Current);
            }
            if (suspendedTask != null)
            {
                this.SetInnerSuspendedTask(suspendedTask);
                return (SuspendedTask) this;
            }
            // All documents are done: release the cursor and clear it, so a later Execute would
            // query the batch afresh.
            this._documents.Dispose();
            this._documents = (DocumentResults) null;
            return (SuspendedTask) null;
        }

        /// <summary>
        /// If the inner task suspends again, it becomes the new inner task and this container is
        /// returned. Otherwise the current document counts as processed and Execute moves on to the
        /// next one.
        /// </summary>
        public override SuspendedTask Resume()
        {
            SuspendedTask suspendedTask = this.InnerSuspendedTask.Resume();
            if (suspendedTask != null)
            {
                this.SetInnerSuspendedTask(suspendedTask);
                return (SuspendedTask) this;
            }
            this.OnDocumentProcessed(this._documents.Current);
            return this.Execute();
        }

        /// <summary>
        /// The _isDisposed flag makes the cursor release happen once; the base Dispose still runs
        /// on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing && this._documents != null)
                {
                    this._documents.Dispose();
                    this._documents = (DocumentResults) null;
                }
                this._isDisposed = true;
            }
            base.Dispose(disposing);
        }

        public event EventHandler<SuspendedAddBatchToWorkflow.DocumentProcessedEventArgs> DocumentProcessed;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void OnDocumentProcessed(Meldanix.Core.Document document)
        {
            Guard.DoNotVerify(document);
            EventHandler<SuspendedAddBatchToWorkflow.DocumentProcessedEventArgs> documentProcessed = this.DocumentProcessed;
            if (documentProcessed == null)
                return;
            documentProcessed((object) this, new SuspendedAddBatchToWorkflow.DocumentProcessedEventArgs(document));
        }

        public ISuspendedTask CurrentSuspendedTask => (ISuspendedTask) this;

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsNotInQueue => throw new NotImplementedException();

        IEnumerable<Tuple<WorkItemID, long>> ITaskExecutor.WorkItemsLockedByOtherUsers => throw new NotImplementedException();

        IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsOwnedByOtherUsers => throw new NotImplementedException();

        /// <summary>
        /// Carries the document whose life-cycle addition has finished.
        /// </summary>
        public class DocumentProcessedEventArgs : EventArgs
        {
            private Meldanix.Core.Document _document;

            public DocumentProcessedEventArgs(Meldanix.Core.Document document)
            {
                Guard.DoNotVerify(document);
                this._document = document;
            }

            public Meldanix.Core.Document Document => this._document;
        }
    }
}
