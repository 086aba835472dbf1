/*
 * Sends each document of a batch document set into workflow, then records a send-to-workflow audit
 * entry for the set's batch. Configure stores a life cycle ID that ExecuteProcess passes to the
 * static AddDocumentsToWorkflow, so Configure must run first for a specific life cycle to be used;
 * without it the ID stays zero. A positive ID adds every document to that one life cycle, while
 * zero or less calls AddWorkItemToLifeCycles for each document with no life cycle chosen here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch.Audit;
using Meldanix.ServiceModel;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;

namespace Meldanix.Core.Batch.Routing.Processors
{
    public class AddDocsToWorkflowProcessor : ScanProcessorBase
    {
        private long _lifeCycleID;

        public AddDocsToWorkflowProcessor(IProcessorSettings settings)
            : base(settings)
        {
        }

        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            // Select is deferred, so each BatchDocument becomes a Document through Document.FromID
            // only when AddDocumentsToWorkflow enumerates it, which is after the life cycle lookup
            // has succeeded.
            AddDocumentsToWorkflow(documentSet.GetDocuments(session).Select((BatchDocument doc) => Document.FromID(session, doc.DocumentID)), _lifeCycleID, session);
            // The audit entry is written only after every document was handed to the workflow
            // service; an exception there skips it.
            LogBatchActionSendToWorkflow(session, documentSet);
        }

        public override void ValidateCurrentSettings()
        {
        }

        public void Configure(long lifeCycleID)
        {
            _lifeCycleID = lifeCycleID;
        }

        public static void AddDocumentsToWorkflow(IEnumerable<Document> docs, long lifeCycleID, Session session)
        {
            IWorkflowService workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
            // Example: Configure(12) looks up life cycle 12 once and adds each document to it,
            // while Configure(0), or no Configure call, takes the else branch.
            if (lifeCycleID > 0)
            {
                ILifeCycle lifeCycle = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycle(session.DataSourceName, lifeCycleID);
                // An unknown ID throws before any document is added, so no part of the set reaches
                // workflow.
                if (lifeCycle == null)
                {
                    throw new Exception($"Invalid life cycle ID: {lifeCycleID}");
                }
                foreach (Document doc in docs)
                {
                    workflowService.AddWorkItemToLifeCycle(session, doc, lifeCycle, null);
                }
            }
            else
            {
                foreach (Document doc2 in docs)
                {
                    workflowService.AddWorkItemToLifeCycles(session, doc2, null);
                }
            }
        }

        private static Assembly GetAssemblyInSameDirectory(string assemblyNameWithExtension)
        {
            return Assembly.LoadFrom(Path.Combine(Assembly.GetExecutingAssembly().FindAssemblyFile().Directory.FullName, assemblyNameWithExtension));
        }

        private static void LogBatchActionSendToWorkflow(Session session, BatchDocumentSet documentSet)
        {
            // Uses the batch already loaded on the set if there is one, otherwise loads it by
            // BatchID; a set with neither is not logged.
            if (documentSet.Batch != null)
            {
                ScanningLogAuditEntry.LogBatchAction(documentSet.Batch, ScanningLogAuditEntry.Actions.SendToWorkflow);
            }
            else if (documentSet.BatchID > 0)
            {
                ScanningLogAuditEntry.LogBatchAction(BatchScan.FromID(session, documentSet.BatchID), ScanningLogAuditEntry.Actions.SendToWorkflow);
            }
        }
    }
}
