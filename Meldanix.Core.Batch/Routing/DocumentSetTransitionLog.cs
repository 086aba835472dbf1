using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// A log of actions taken with a document set.
    /// </summary>
    internal static class DocumentSetTransitionLog
    {
        /// <summary>
        /// The indicated documents were fused together into a document set with IDs contained in some set with ID, 'targetSetID'
        /// </summary>
        /// <param name="session">The session with which to access the datasource.</param>
        /// <param name="documents">The list of documents that were fused.</param>
        /// <param name="sourceSet">The set from which the documents were fused</param>
        /// <param name="targetSet">The set to which the documents were fused</param>
        /// <param name="currentStep">The step in which the fusion action took place</param>
        public static void LogFusion(Session session, ICollection<BatchDocument> documents, BatchDocumentSet sourceSet, BatchDocumentSet targetSet, BatchDocumentStep currentStep)
        {
            // Fusion and mitosis happen inside one step, so the same step is logged as both source
            // and target, with evaluator ID 0.
            LogAction(session, documents, sourceSet, targetSet, currentStep, currentStep, 0, DocumentSetAction.Fusion);
        }

        /// <summary>
        /// The indicated documents were split off into a document set with IDs contained in some set with ID, 'targetSetID'
        /// </summary>
        /// <param name="session">The session with which to access the datasource.</param>
        /// <param name="documents">The list of documents that were split off.</param>
        /// <param name="sourceSet">The set from which the documents were split off</param>
        /// <param name="targetSet">The set to which the documents were split off</param>
        /// <param name="currentStep">The step in which the split action took place</param>
        public static void LogMitosis(Session session, ICollection<BatchDocument> documents, BatchDocumentSet sourceSet, BatchDocumentSet targetSet, BatchDocumentStep currentStep)
        {
            LogAction(session, documents, sourceSet, targetSet, currentStep, currentStep, 0, DocumentSetAction.Mitosis);
        }

        /// <summary>
        /// The indicated set moved from one step to another via this transition.
        /// </summary>
        /// <param name="session">The session with which to access the datasource.</param>
        /// <param name="set">The set that is being transitioned.</param>
        /// <param name="sourceStep">The step from which the set came.</param>
        /// <param name="targetStep">The step into which the set was sent.</param>
        /// <param name="evaluatorID">The ID of the evaluator that moved the set along.</param>
        public static void LogTransition(Session session, BatchDocumentSet set,  BatchDocumentStep sourceStep, BatchDocumentStep targetStep, long evaluatorID)
        {
            // Document list is read from the set at log time, so the logged count reflects the
            // set's current contents.
            LogAction(session, set.GetDocuments(session), set, set, sourceStep, targetStep, evaluatorID, DocumentSetAction.Transition);
        }

        /// <summary>
        /// The indicated set moved from one step to another via this transition.
        /// </summary>
        /// <param name="session">The session with which to access the datasource.</param>
        /// <param name="documents">The list of documents that are being transitioned along with this set.</param>
        /// <param name="set">The set that is being transitioned.</param>
        /// <param name="sourceStep">The step from which the set came.</param>
        /// <param name="targetStep">The step into which the set was sent.</param>
        /// <param name="evaluatorID">The ID of the evaluator that moved the set along.</param>
        public static void LogTransition(Session session, BatchDocumentList documents, BatchDocumentSet set, BatchDocumentStep sourceStep, BatchDocumentStep targetStep, long evaluatorID)
        {
            LogAction(session, documents, set, set, sourceStep, targetStep, evaluatorID, DocumentSetAction.Transition);
        }

        /// <summary>
        /// The indicated set moved from one step to another via this transition.
        /// </summary>
        /// <param name="session">The session with which to access the datasource.</param>
        /// <param name="set">The set that is being transitioned.</param>
        /// <param name="sourceStepID">The ID of the step from which the set came.</param>
        /// <param name="targetStepID">The ID of the step into which the set was sent.</param>
        /// <param name="evaluatorID">The ID of the evaluator that moved the set along.</param>
        public static void LogTransition(Session session, BatchDocumentSet set, long sourceStepID, long targetStepID, long evaluatorID)
        {
            // Raw step IDs bypass the step objects; the set serves as both source and target, so
            // source set and target set share one ID.
            LogAction(session, set.GetDocuments(session), set.DocumentSetID, set.BatchID,
                set.DocumentSetID, sourceStepID, targetStepID, evaluatorID, DocumentSetAction.Transition);
        }

        //Client method, see below.
        private static void LogAction(Session session, ICollection<BatchDocument> documents, BatchDocumentSet sourceSet,
           BatchDocumentSet targetSet, BatchDocumentStep sourceStep, BatchDocumentStep targetStep, long evaluatorID, DocumentSetAction action)
        {
            // A null step is logged as step ID 0 rather than throwing; sourceSet and targetSet
            // must not be null.
            LogAction(session, documents, sourceSet.DocumentSetID, targetSet.BatchID,
                targetSet.DocumentSetID, sourceStep?.ID ?? 0, targetStep?.ID ?? 0, evaluatorID, action);
        }

        //Wrapper method.
        private static void LogAction(Session session, ICollection<BatchDocument> documents, long sourceSetID, long targetSetBatchID,
            long targetSetID, long sourceStepID, long targetStepID, long evaluatorID, DocumentSetAction action)
        {
            //No logging is done for extracted documents.
            if (action == DocumentSetAction.Extraction)
            {
                // Extraction returns before anything is written, so neither an audit row nor
                // per-document rows exist for it.
                return;
            }

            var auditEntry = new DocumentSetTransitionLogAuditEntry
            {
                SessionObject = session,
                BatchID = targetSetBatchID,
                TargetSetID = targetSetID,
                SourceStepID = sourceStepID,
                TargetStepID = targetStepID,
                DocumentCount = documents.Count,
                EvaluatorID = evaluatorID,
                DocSetAction = action
            };

            // The audit entry must be saved before the loop, because each document row takes its
            // LogID as TransitionLogID.
            auditEntry.Save();

            foreach (var doc in documents)
            {
                var logEntryDoc = new DocumentTransitionLogEntry()
                {
                    DocumentID = doc.DocumentID,
                    TransitionLogID = auditEntry.LogID,
                    SourceSetID = sourceSetID
                };

                var document = Document.FromID(session, doc.DocumentID);
                // A document that cannot be found still gets a log row, with PageCount left at its
                // default.
                if(document != null)logEntryDoc.PageCount = document.DefaultRenditionOfLatestRevision.Pages.Count;
                logEntryDoc.Save(session);
            }
        }

        /// <summary>
        /// This is a log entry to document the repairs of a set of documents.
        /// </summary>
        /// <param name="session">The Datasource session to be used in database access.</param>
        /// <param name="documentIDs">The list of document IDs that were repaired.</param>
        /// <param name="batchDocumentSet">The document set of the documents being repaired.</param>
        /// <param name="stepID">The ID of the document step that was repaired- may be needed for hooks.</param>
        public static void LogRepairAction(Session session, IReadOnlyCollection<long> documentIDs, BatchDocumentSet batchDocumentSet, long stepID)
        {
            // Only the set is checked; a null documentIDs throws when counted below.
            Meldanix.Common.Guard.VerifyArgumentNotNull(batchDocumentSet, nameof(batchDocumentSet));

            var auditEntry = new DocumentSetTransitionLogAuditEntry
            {
                SessionObject = session,
                BatchID = batchDocumentSet.BatchID,
                TargetSetID = batchDocumentSet.DocumentSetID,
                SourceStepID = stepID,
                TargetStepID = stepID,
                DocumentCount = documentIDs.Count(),
                EvaluatorID = 0,
                DocSetAction = DocumentSetAction.Repair
            };

            // Saved first so LogID is available to link each repaired document's row.
            auditEntry.Save();

            foreach (var documentID in documentIDs)
            {
                var logEntryDoc = new DocumentTransitionLogEntry()
                {
                    DocumentID = documentID,
                    TransitionLogID = auditEntry.LogID,
                    SourceSetID = batchDocumentSet.DocumentSetID
                };

                var document = Document.FromID(session, documentID);
                // Missing documents are still logged, just without a page count.
                if (document != null) logEntryDoc.PageCount = document.DefaultRenditionOfLatestRevision.Pages.Count;
                logEntryDoc.Save(session);
            }
        }
    }
}
