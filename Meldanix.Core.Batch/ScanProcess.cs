/*
 * Defines ScanProcess, a cloneable list of StatusStep items, along with a static table that ties
 * each BatchStatus to a BatchDocumentAction, a display string, a pair of layout coordinates, an
 * optional sub-status and a trailing integer. The three static lookups walk that table in array
 * order and either return or collect matches, so when several entries share an action, the order
 * of entries decides the result. The table is built once by the static field initializer. Its
 * Localization and BatchStatusConverter strings are therefore resolved at type initialization and
 * keep those values for the life of the process. Clone builds a separate ScanProcess step by step,
 * so the copy's list can be edited without touching the original's list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// A list of StatusSteps for a particular ScanProcess
    /// </summary>
    public class ScanProcess : List<StatusStep>, ICloneable
    {
        #region StatusStep Constants

        // X Positions
        private const long FIRSTXPOSITION = 260;
        /// <summary>
        /// SECONDXPOSITION is the X coordinate of Redaction, Send, StepSend and FinalCheckReview,
        /// which places them in the column 2640 units to the right of FIRSTXPOSITION (2900 - 260).
        /// </summary>
        private const long SECONDXPOSITION = 2900;
        /// <summary>
        /// THIRDXPOSITION is the X coordinate of SendToArchive, Move and Workflow, 2900 units to
        /// the right of SECONDXPOSITION (5800 - 2900).
        /// </summary>
        private const long THIRDXPOSITION = 5800;
        /// <summary>
        /// FOURTHXPOSITION is the X coordinate of SendExternal, StepSendExternal and SendToImport,
        /// 1700 units to the right of THIRDXPOSITION (7500 - 5800).
        /// </summary>
        private const long FOURTHXPOSITION = 7500;
        /// <summary>
        /// This is written as an offset from the value of FIRSTXPOSITION, so 260 + 10140 gives
        /// 10400, which is used by InProcessExternal and MoveError. The literal 260 does not follow
        /// FIRSTXPOSITION if that constant is changed, so both must be edited together.
        /// </summary>
        private const long FIFTHXPOSITION = 260 + 10140;

        // Y Positions
        private const long FIRSTYPOSITION = 260;    // Default
        /// <summary>
        /// The gaps between consecutive Y rows run from 900 to 1100 units rather than a fixed step
        /// (260 to 1300 is 1040, 1300 to 2300 is 1000), so each row must be edited on its own.
        /// SECONDYPOSITION is shared by Index, StepSend and InProcessExternal, each in a different
        /// column. Import and WaitingForWork both sit at FIRSTXPOSITION, FIRSTYPOSITION.
        /// </summary>
        private const long SECONDYPOSITION = 1300;
        /// <summary>
        /// THIRDYPOSITION is used by Conversion in the first column and SendToImport in the fourth.
        /// </summary>
        private const long THIRDYPOSITION = 2300;
        /// <summary>
        /// FOURTHYPOSITION holds three columns in one row: DocQC at FIRSTXPOSITION, Redaction at
        /// SECONDXPOSITION and StepSendExternal at FOURTHXPOSITION.
        /// </summary>
        private const long FOURTHYPOSITION = 3400;
        /// <summary>
        /// FIFTHYPOSITION is used only by BarCode.
        /// </summary>
        private const long FIFTHYPOSITION = 4400;
        /// <summary>
        /// SIXTHYPOSITION is used by AnnotationApply, Send and SendExternal, each in a different
        /// column.
        /// </summary>
        private const long SIXTHYPOSITION = 5500;
        /// <summary>
        /// SEVENTHYPOSITION is used by PageRedaction and SendToArchive.
        /// </summary>
        private const long SEVENTHYPOSITION = 6500;
        /// <summary>
        /// EIGHTTHYPOSITION is used by Decrypt, Move and MoveError across the first, third and
        /// fifth columns.
        /// </summary>
        private const long EIGHTTHYPOSITION = 7500;
        /// <summary>
        /// NINETHYPOSITION is used by Exporting and Workflow.
        /// </summary>
        private const long NINETHYPOSITION = 8600;
        /// <summary>
        /// TENTHYPOSITION is used by InProcessSubProcess and FinalCheckReview.
        /// </summary>
        private const long TENTHYPOSITION = 9700;
        /// <summary>
        /// ELEVENTHYPOSITION is used only by InProcessFinalCheck.
        /// </summary>
        private const long ELEVENTHYPOSITION = 10600;
        /// <summary>
        /// TWELFTHYPOSITION is used only by ReadyToCommit.
        /// </summary>
        private const long TWELFTHYPOSITION = 11600;
        /// <summary>
        /// InProcessReview and Finalized both use FIRSTXPOSITION with this row, so the two land on
        /// the same point.
        /// </summary>
        private const long THIRTEENTHYPOSITION = 12500;
        /// <summary>
        /// InProcessRelativity and WebCaptureDocRetrieval both use FIRSTXPOSITION with this row, so
        /// the two land on the same point.
        /// </summary>
        private const long FOURTEENTHYPOSITION = 13400;
        /// <summary>
        /// FIFTHTEENTHYPOSITION is the lowest row and is used only by DocRetrieval, even though
        /// DocRetrieval sits between AnnotationApply and PageRedaction in the table.
        /// </summary>
        private const long FIFTHTEENTHYPOSITION = 14300;

        #endregion

        /// <summary>
        /// Mappings for each Batch Action (StatusRecord.cs).
        /// </summary>
        public static readonly StatusQueueActionMapping[] StatusQueueActionMappings =
        {
            // Mapping for Import, from Initial Scan.
            new StatusQueueActionMapping(BatchStatus.Unknown, 
                                         BatchDocumentAction.Import, 
                                         Localization.Strings.GetString("STR_RC_IMPORT"), 
                                         FIRSTXPOSITION, 
                                         FIRSTYPOSITION, 
                                         -1),

            new StatusQueueActionMapping(
                BatchStatus.NoGood, 
                BatchDocumentAction.None,
                BatchStatusConverter.GetStatusString(BatchStatus.NoGood),
                0, 
                0,
                BatchDocumentSubStatus.Subview,
                -2),

            new StatusQueueActionMapping(
                BatchStatus.Index,
                BatchDocumentAction.Index,
                BatchStatusConverter.GetStatusString(BatchStatus.Index),
                FIRSTXPOSITION, 
                SECONDYPOSITION,
                3),

            new StatusQueueActionMapping(
                BatchStatus.IndexGood,
                BatchDocumentAction.Index,
                BatchStatusConverter.GetStatusString(BatchStatus.IndexGood),
                0, 
                0,
                BatchDocumentSubStatus.Subview,
                3),

            new StatusQueueActionMapping(
                BatchStatus.Conversion,
                BatchDocumentAction.Convert,
                BatchStatusConverter.GetStatusString(BatchStatus.Conversion),
                FIRSTXPOSITION, 
                THIRDYPOSITION,
                4),

            new StatusQueueActionMapping(
                BatchStatus.Redaction,
                BatchDocumentAction.Redaction,
                BatchStatusConverter.GetStatusString(BatchStatus.Redaction),
                SECONDXPOSITION, 
                FOURTHYPOSITION,
                5),

            new StatusQueueActionMapping(
                BatchStatus.DocQC,
                BatchDocumentAction.QualityControl,
                BatchStatusConverter.GetStatusString(BatchStatus.DocQC),
                FIRSTXPOSITION,
                FOURTHYPOSITION,
                6),

            new StatusQueueActionMapping(
                BatchStatus.BarCode,
                BatchDocumentAction.Barcode,
                BatchStatusConverter.GetStatusString(BatchStatus.BarCode),
                FIRSTXPOSITION,
                FIFTHYPOSITION,
                7),

            new StatusQueueActionMapping(
                BatchStatus.AnnotationApply,
                BatchDocumentAction.AnnotationApply,
                BatchStatusConverter.GetStatusString(BatchStatus.AnnotationApply),
                FIRSTXPOSITION, 
                SIXTHYPOSITION,
                8),
            
            new StatusQueueActionMapping(
                BatchStatus.AnnotationApplyGood,
                BatchDocumentAction.AnnotationApply,
                BatchStatusConverter.GetStatusString(BatchStatus.AnnotationApplyGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                8),

            new StatusQueueActionMapping(
                BatchStatus.DocRetrieval,
                BatchDocumentAction.DocumentRetrieval,
                BatchStatusConverter.GetStatusString(BatchStatus.DocRetrieval),
                FIRSTXPOSITION,
                FIFTHTEENTHYPOSITION,
                9),

            new StatusQueueActionMapping(
                BatchStatus.DocRetrievalGood,
                BatchDocumentAction.DocumentRetrieval,
                BatchStatusConverter.GetStatusString(BatchStatus.DocRetrievalGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                9),

            new StatusQueueActionMapping(
                BatchStatus.PageRedaction,
                BatchDocumentAction.PageRedaction,
                BatchStatusConverter.GetStatusString(BatchStatus.PageRedaction),
                FIRSTXPOSITION,
                SEVENTHYPOSITION,
                10),

            new StatusQueueActionMapping(
                BatchStatus.PageRedactionGood,
                BatchDocumentAction.PageRedaction,
                BatchStatusConverter.GetStatusString(BatchStatus.PageRedactionGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                10),

            new StatusQueueActionMapping(
                BatchStatus.Decrypt,
                BatchDocumentAction.Decrypt,
                BatchStatusConverter.GetStatusString(BatchStatus.Decrypt),
                FIRSTXPOSITION,
                EIGHTTHYPOSITION,
                11),

            new StatusQueueActionMapping(
                BatchStatus.DecryptGood,
                BatchDocumentAction.Decrypt,
                BatchStatusConverter.GetStatusString(BatchStatus.DecryptGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                11),

            new StatusQueueActionMapping(
                BatchStatus.Exporting,
                BatchDocumentAction.Export,
                BatchStatusConverter.GetStatusString(BatchStatus.Exporting),
                FIRSTXPOSITION,
                NINETHYPOSITION,
                12),

            new StatusQueueActionMapping(
                BatchStatus.ExportingGood,
                BatchDocumentAction.Export,
                BatchStatusConverter.GetStatusString(BatchStatus.ExportingGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                12),

            new StatusQueueActionMapping(
                BatchStatus.WaitingForWork,
                BatchDocumentAction.Waiting,
                BatchStatusConverter.GetStatusString(BatchStatus.WaitingForWork),
                FIRSTXPOSITION,
                FIRSTYPOSITION,
                13),

            new StatusQueueActionMapping(
                BatchStatus.InProcessReview,
                BatchDocumentAction.InProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.InProcessReview),
                FIRSTXPOSITION,
                THIRTEENTHYPOSITION,
                19),

            new StatusQueueActionMapping(
                BatchStatus.InProcessSubProcess,
                BatchDocumentAction.InProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.InProcessSubProcess),
                FIRSTXPOSITION,
                TENTHYPOSITION,
                BatchDocumentSubStatus.None,
                19),

            new StatusQueueActionMapping(
                BatchStatus.Send,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.Send),
                SECONDXPOSITION,
                SIXTHYPOSITION,
                14),

            new StatusQueueActionMapping(
                BatchStatus.SendGood,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.SendGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                14),

            new StatusQueueActionMapping(
                BatchStatus.SendExternal,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.SendExternal),
                FOURTHXPOSITION,
                SIXTHYPOSITION,
                14),

            new StatusQueueActionMapping(
                BatchStatus.SendExternalGood,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.SendExternalGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                14),

            new StatusQueueActionMapping(
                BatchStatus.StepSend,
                BatchDocumentAction.SendToStep,
                BatchStatusConverter.GetStatusString(BatchStatus.StepSend),
                SECONDXPOSITION,
                SECONDYPOSITION,
                15),

            new StatusQueueActionMapping(
                BatchStatus.StepSendGood,
                BatchDocumentAction.SendToStep,
                BatchStatusConverter.GetStatusString(BatchStatus.StepSendGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                15),

            new StatusQueueActionMapping(
                BatchStatus.StepSendExternal,
                BatchDocumentAction.SendToStep,
                BatchStatusConverter.GetStatusString(BatchStatus.StepSendExternal),
                FOURTHXPOSITION,
                FOURTHYPOSITION,
                15),

            new StatusQueueActionMapping(
                BatchStatus.SendToImport,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.SendToImport),
                FOURTHXPOSITION,
                THIRDYPOSITION,
                14),

            new StatusQueueActionMapping(
                BatchStatus.SendToImportGood,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.SendToImportGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                14),

            new StatusQueueActionMapping(
                BatchStatus.InProcessExternal,
                BatchDocumentAction.InProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.InProcessExternal),
                FIFTHXPOSITION,
                SECONDYPOSITION,
                BatchDocumentSubStatus.None,
                19),

            new StatusQueueActionMapping(
                BatchStatus.SendToArchive,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.SendToArchive),
                THIRDXPOSITION,
                SEVENTHYPOSITION,
                14),

            new StatusQueueActionMapping(
                BatchStatus.SendToArchiveGood,
                BatchDocumentAction.SendToProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.SendToArchiveGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                14),

            new StatusQueueActionMapping(
                BatchStatus.InProcessRelativity,
                BatchDocumentAction.InProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.InProcessRelativity),
                FIRSTXPOSITION,
                FOURTEENTHYPOSITION,
                19),

            new StatusQueueActionMapping(
               BatchStatus.Move,
               BatchDocumentAction.Move,
               BatchStatusConverter.GetStatusString(BatchStatus.Move),
               THIRDXPOSITION,
               EIGHTTHYPOSITION,
               16),

            new StatusQueueActionMapping(
               BatchStatus.MoveGood,
               BatchDocumentAction.Move,
               BatchStatusConverter.GetStatusString(BatchStatus.MoveGood),
               0,
               0,
               BatchDocumentSubStatus.Subview,
               16),

            new StatusQueueActionMapping(
               BatchStatus.MoveError,
               BatchDocumentAction.None,
               BatchStatusConverter.GetStatusString(BatchStatus.MoveError),
               FIFTHXPOSITION,
               EIGHTTHYPOSITION,
               -2),

            new StatusQueueActionMapping(
                BatchStatus.Workflow,
                BatchDocumentAction.Workflow,
                BatchStatusConverter.GetStatusString(BatchStatus.Workflow),
                THIRDXPOSITION,
                NINETHYPOSITION,
                17),

            new StatusQueueActionMapping(
                BatchStatus.FinalCheckReview,
                BatchDocumentAction.FinalCheck,
                BatchStatusConverter.GetStatusString(BatchStatus.FinalCheckReview),
                SECONDXPOSITION,
                TENTHYPOSITION,
                18),

            new StatusQueueActionMapping(
                BatchStatus.FinalCheckReviewGood,
                BatchDocumentAction.FinalCheck,
                BatchStatusConverter.GetStatusString(BatchStatus.FinalCheckReviewGood),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                18),

            new StatusQueueActionMapping(
                BatchStatus.InProcessFinalCheck,
                BatchDocumentAction.InProcess,
                BatchStatusConverter.GetStatusString(BatchStatus.InProcessFinalCheck),
                FIRSTXPOSITION,
                ELEVENTHYPOSITION,
                BatchDocumentSubStatus.None,
                19),

            new StatusQueueActionMapping(
                BatchStatus.ReadyToCommit,
                BatchDocumentAction.Commit,
                BatchStatusConverter.GetStatusString(BatchStatus.ReadyToCommit),
                FIRSTXPOSITION,
                TWELFTHYPOSITION,
                20),

            new StatusQueueActionMapping(
                BatchStatus.Committed,
                BatchDocumentAction.None,
                Localization.Strings.GetString("STR_RC_COMMIT"),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                -2),

            new StatusQueueActionMapping(
                BatchStatus.Committing,
                BatchDocumentAction.None,
                Localization.Strings.GetString("STR_RC_COMMIT"),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                -2),

            new StatusQueueActionMapping(
                BatchStatus.CommitFailed,
                BatchDocumentAction.None,
                Localization.Strings.GetString("STR_RC_COMMIT"),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                -2),

            new StatusQueueActionMapping(
                BatchStatus.CommitPending,
                BatchDocumentAction.None,
                Localization.Strings.GetString("STR_RC_COMMIT"),
                0,
                0,
                BatchDocumentSubStatus.Subview,
                -2),

            new StatusQueueActionMapping(
               BatchStatus.Finalized,
               BatchDocumentAction.Unknown,
               BatchStatusConverter.GetStatusString(BatchStatus.Finalized),
               FIRSTXPOSITION,
               THIRTEENTHYPOSITION,
               BatchDocumentSubStatus.Subview,
               0),

            new StatusQueueActionMapping(BatchStatus.WebCaptureDocRetrieval,
                BatchDocumentAction.WebCaptureDocRetrieval,
                BatchStatusConverter.GetStatusString(BatchStatus.WebCaptureDocRetrieval),
                FIRSTXPOSITION,
                FOURTEENTHYPOSITION,
                BatchDocumentSubStatus.External,
                21)
        };

        /// <summary>Gets the batch action map.</summary>
        /// <param name="status">The status.</param>
        /// <returns>the mapping.</returns>
        public static StatusQueueActionMapping GetBatchDocumentActionMapping(BatchStatus status)
        {
            // This is a linear scan in array order. Each BatchStatus appears in only one entry of
            // the table, so the first match is also the only match. For example, MoveError returns
            // the entry with action None at FIFTHXPOSITION, EIGHTTHYPOSITION.
            foreach (StatusQueueActionMapping mapping in ScanProcess.StatusQueueActionMappings)
            {
                if (mapping.BatchStatus.Equals(status))
                {
                    return mapping;
                }
            }
            // This is reached only when the status has no entry in the table. Callers get null and
            // must check for it before reading any member of the mapping.
            return null;
        }
        /// <summary>
        /// Gets the BatchDocumentAction ActionOrder.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public static int GetBatchDocumentActionActionOrder(BatchDocumentAction action)
        {
            // Many statuses share an action, so the first entry in array order decides the result.
            // For SendToProcess, the Send entry is met before SendGood, SendExternal, SendToImport
            // and SendToArchive, so its ActionOrder is returned. For None, the NoGood entry is the
            // first match.
            foreach (StatusQueueActionMapping mapping in ScanProcess.StatusQueueActionMappings)
            {
                if (mapping.BatchDocumentAction.Equals(action))
                {
                    return mapping.ActionOrder;
                }
            }
            // A result of 0 comes back for an action with no entry, and it is also what a matching
            // entry with ActionOrder 0 would give, so the value alone does not tell the two cases
            // apart.
            return 0;
        }

        /// <summary>
        /// Gets the batch statuses mapped to the given BatchDocumentAction.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public static IEnumerable<BatchStatus> GetBatchStatusListByBatchDocumentAction(BatchDocumentAction action)
        {
            // A new list is built on each call, so callers can change the result without affecting
            // the static table.
            List<BatchStatus> batchStatusList = new List<BatchStatus>();
            foreach (StatusQueueActionMapping mapping in ScanProcess.StatusQueueActionMappings)
            {
                // The Contains check keeps each status in the result only once. With the table as
                // it stands each status is listed once, so the check only matters if a status is
                // added twice later.
                if (mapping.BatchDocumentAction.Equals(action) && !batchStatusList.Contains(mapping.BatchStatus))
                {
                    // Statuses are added in table order. For SendToProcess, the result is Send,
                    // SendGood, SendExternal, SendExternalGood, SendToImport, SendToImportGood,
                    // SendToArchive, SendToArchiveGood. For InProcess, it holds the five InProcess
                    // statuses. For an action with no entries, the list is empty rather than null.
                    batchStatusList.Add(mapping.BatchStatus);
                }
            }
            return batchStatusList;
        }

        /// <summary>
        /// The return type is object to satisfy ICloneable, so callers cast the result back to
        /// ScanProcess. The copy is a new list, so adding or removing steps on it leaves the
        /// original untouched.
        /// </summary>
        public object Clone()
        {
            ScanProcess cloneScanProcess = new ScanProcess();
            foreach (StatusStep statusStep in this)
            {
                // Each step is replaced by the result of its own Clone, and step order is kept. If
                // that result is not a StatusStep, the as cast yields null, and that null is
                // stored in the copy.
                cloneScanProcess.Add(statusStep.Clone() as StatusStep);
            }
            // Only the instance list is copied. StatusQueueActionMappings is static, so the
            // original and the clone share it.
            return cloneScanProcess;
        }
    }
}
