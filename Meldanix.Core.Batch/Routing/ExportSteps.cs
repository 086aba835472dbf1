using System;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Data;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// EIS export step for batches that have completed preindexing.
    /// </summary>
    public sealed class ArchivePreindexEIS : EISExportStep
    {
        /// <summary>
        /// <see cref="Routing.BatchStatus"/> of this step.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            // The status value is also written to each queued EIS record and used to count
            // outstanding records, so it must differ between the three export steps.
            get { return BatchStatus.ArchivePreindexEIS; }
        }

        /// <summary>
        /// The message that will be logged alongside any audited documents.
        /// </summary>
        protected override string LogMessage
        {
            // Audit text for documents queued after preindexing.
            get { return Strings.GetString("STR_PREINDEX_EIS"); }
        }

        /// <summary>
        /// The optional audit log action to use at the batch level, if any.
        /// </summary>
        protected override ScanningLogAuditEntry.Actions? BatchLoggingAction
        {
            // Null means no batch-level audit entry is written for this step, only the document
            // entries.
            get { return null; } //we are not logging a batch state change for this step
        }
    }

    /// <summary>
    /// EIS export step for batches that have completed postindexing.
    /// </summary>
    public sealed class ArchivePostindexEIS : EISExportStep
    {
        /// <summary>
        /// <see cref="Routing.BatchStatus"/> of this step.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            // Distinct status so postindex records are counted separately from the other export
            // steps.
            get { return BatchStatus.ArchivePostindexEIS; }
        }

        /// <summary>
        /// The message that will be logged alongside any audited documents.
        /// </summary>
        protected override string LogMessage
        {
            // Audit text for documents queued after postindexing.
            get { return Strings.GetString("STR_POSTINDEX_EIS"); }
        }

        /// <summary>
        /// The optional audit log action to use at the batch level, if any.
        /// </summary>
        protected override ScanningLogAuditEntry.Actions? BatchLoggingAction
        {
            // A batch-level PostindexEIS action is logged when at least one document was queued.
            get { return ScanningLogAuditEntry.Actions.PostindexEIS; }
        }
    }

    /// <summary>
    /// EIS export step for batches that have completed precommit.
    /// </summary>
    public sealed class ArchivePrecommitEIS : EISExportStep
    {
        /// <summary>
        /// <see cref="Routing.BatchStatus"/> of this step.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            // Distinct status so precommit records are counted separately from the other export
            // steps.
            get { return BatchStatus.ArchivePrecommitEIS; }
        }

        /// <summary>
        /// The message that will be logged alongside any audited documents.
        /// </summary>
        protected override string LogMessage
        {
            // Audit text for documents queued after precommit.
            get { return Strings.GetString("STR_PRECOMMIT_EIS"); }
        }

        /// <summary>
        /// The optional audit log action to use at the batch level, if any.
        /// </summary>
        protected override ScanningLogAuditEntry.Actions? BatchLoggingAction
        {
            // A batch-level PrecommitEIS action is logged when at least one document was queued.
            get { return ScanningLogAuditEntry.Actions.PrecommitEIS; }
        }
    }

    /// <summary>
    /// The base class that all ProcessSteps regarding EIS scanning operations will use
    /// </summary>
    public abstract class EISExportStep : ScanStepBase
    {
        #region Overrides of ScanStepBase

        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public sealed override BatchStatusCategory StatusCategory
        {
            // Sealed so every EIS export step stays in the Work category.
            get
            {
                return BatchStatusCategory.Work;
            }
        }

        /// <summary>
        /// The message that will be logged alongside any audited documents.
        /// </summary>
        protected virtual string LogMessage
        {
            // Default message used by subclasses that do not override it.
            get { return Strings.GetString("STR_EIS_SPACE_OPERATIONS"); }
        }
        /// <summary>
        /// The optional audit log action to use at the batch level, if any.
        /// Not all base-level batch statuses have matching actions.
        /// </summary>
        protected virtual ScanningLogAuditEntry.Actions? BatchLoggingAction
        {
            // Default is no batch-level action; subclasses opt in by overriding.
            get { return null; }
        }

        /// <summary>
        /// Entry conditions for the EIS Export ProcessSteps
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Tracks whether any document was queued; this decides both the return value and the
            // batch-level audit.
            bool found = false;
            // Document audit entries are collected and saved together after the loop.
            var audit = new TransactionLogAuditEntryList();
            // The document results are disposed when the loop ends, even if an insert throws.
            using (DocumentResults documentResults = batch.Documents)
            {
                // One data-access object is reused for every insert in the batch.
                var batchAccess = new BatchDataAccess(session);
                foreach (Document doc in documentResults)
                {
                    // Documents with DocumentTypeGroupID 1 are skipped and get no EIS record and
                    // no audit entry.
                    if (doc.DocumentTypeGroupID != 1)
                    {
                        // One EIS record is queued per qualifying document.
                        blaqitems eisRecord = new blaqitems();
                        // Process number is always 1 for every record queued here.
                        eisRecord.blaqprocessnum = 1;
                        eisRecord.batchnum = doc.BatchID;
                        eisRecord.itemnum = doc.ID;
                        eisRecord.itemname = doc.Name;
                        // The record carries this step's status, which ExecutePostProcessing later
                        // counts to decide when export is finished.
                        eisRecord.status = Convert.ToInt64(BatchStatus);
                        // Flags start at 0 for every queued record.
                        eisRecord.flags = 0;
                        // Records are inserted as they are found, before any audit is saved; a
                        // failure partway leaves earlier records queued.
                        batchAccess.InsertEISRecord(eisRecord);
                        // At least one document was queued, so the batch may enter this step.
                        found = true;

                        // A document audit entry is created in the same pass as its EIS record.
                        LogTransactionItem.ScanStepEISExport audited = AuditEntry.NewEntry<LogTransactionItem.ScanStepEISExport>(session);
                        audited.Document = doc;
                        audited.CustomMessage = LogMessage;
                        audit.Add(audited);
                    }
                }
            }
            // Saved even when the list is empty, and whether or not any document qualified.
            audit.Save(session.DataSourceName);
            // The batch-level action is logged only if something was queued; an empty or
            // all-skipped batch writes none.
            if (found)
            {
                // Steps whose action is null, such as ArchivePreindexEIS, log no batch-level
                // entry.
                if (BatchLoggingAction != null)
                {
                    ScanningLogAuditEntry.LogBatchAction(batch, BatchLoggingAction.Value);
                }
            }

            // False when no document qualified, so the batch is refused entry, though TransitionTo
            // then writes no transition audit.
            return found;
        }

        /// <summary>
        /// Processing for the EIS Export ProcessSteps
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself; external processing consumes the queued
            // records.
            return;
        }

        /// <summary>
        /// Exit conditions for the EIS Export ProcessSteps
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Defaults to complete; only outstanding records with this step's status make it
            // false.
            bool eisCompleted = true;
            // New data-access object per exit check.
            var batchAccess = new BatchDataAccess(session);
            //Check for any remaining EIS records using the current status for this batch
            if (batchAccess.GetBatchEISRecordCountByStatusBatchID(Convert.ToInt64(BatchStatus), batch.ID) > 0)
            {
                // Any remaining record for this batch and status keeps the batch in this step.
                eisCompleted = false;
            }
            // True once the external process has cleared every record queued under this status.
            return eisCompleted;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
