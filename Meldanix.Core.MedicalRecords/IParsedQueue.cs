using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;using System.Collections.Generic;using System.Text;using Meldanix.Common.MedicalRecords;using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Epic;using Meldanix.Localization;using Microsoft.Extensions.Logging;namespace Meldanix.Core.MedicalRecords {

    #region enums
    /// <summary>
    /// enumeration used to describe the Parsed Queue Flags
    /// </summary>
    [Flags]
    internal enum ParsedQueueFlags : long {
        /// <summary>
        /// Bit flags for the parsed queue; values must match other consumers of the stored flags.
        /// </summary>
        PQPF_INPLACEDIP = 0x00000001,
        PQPF_IMPORTDIP = 0x00000002,
        /// <summary>
        /// FAILURE and SUCCESS are separate bits, so a row can have neither set while processing is
        /// still under way.
        /// </summary>
        PQPF_FAILURE = 0x00000004, // One or more items failed
        PQPF_SUCCESS = 0x00000008, // All items succeeded
        PQPF_APPENDPAGES = 0x00000010, // Whether new document files should be appended to existing document file parts
        /// <summary>
        /// Aliases share a bit: IMAGE_ONLY equals INPLACEDIP and NO_POSTING equals IMPORTDIP, so
        /// testing one also matches the other.
        /// </summary>
        PQPF_IMAGE_ONLY = PQPF_INPLACEDIP,
        PQPF_NO_POSTING = PQPF_IMPORTDIP,
        PQPF_WARNINGS = 0x00000020, // One or more items had warnings
        PQPF_REQUESTREPROCESS
            = 0x00000040, // When set in PQ_MoveToQueue, causes logic to recall all X.DLLs (x=queue) and request reprocessing by building a COMMIT.ARG file
        PQPF_ALLOW_AUTOCOMMIT_ON_FAILURE = 0x00000080, // Causes a failure return on queue item processing to be treated as a success r the purposes of auto-commit
        PQPF_RCM_BATCH_HEADER = 0x00000100, // Parsed queue has an RCMImageInfo header (tBATCHHEADERV4)
        PQPF_CONVERSIONDIP = 0x00000200,
        PQPF_ASYNC_ATTACHMENT = 0x00000400,
        PQPF_ASYNC_ATTACHMENT_COMPLETE = 0x00000800
    }

    /// <summary>
    /// enumeration used to describe the Parsed Queue queue status, shouldn't be modified without also modifying Other/Lightning/Archive/ARCENUMS.INI's
    /// </summary>
    internal enum ParsedQueueStatus : long {
        ///
        /// Document statuses/Folder statuses
        /// ====
        ///
        ARCHIVE_UNARCHIVED = 0, // Document/Folder has never been archived
        /// <summary>
        /// Unnumbered members take the previous value plus one: INPROGRESS is 1 and UNCOMMITTED 2.
        /// </summary>
        ARCHIVE_INPROGRESS, // Document/Folder is in progress to the server
        /// 
        /// Parsed queue statuses
        /// ====
        /// 
        ARCHIVE_UNCOMMITTED,
        /// <summary>
        /// RECOVERB to RECOVERE take 3 to 6; COMMITTED is fixed at 8, so 7 is unnamed.
        /// </summary>
        ARCHIVE_RECOVERB,
        ARCHIVE_RECOVERC,
        ARCHIVE_RECOVERD,
        ARCHIVE_RECOVERE,
        ARCHIVE_COMMITTED = 8, // Document/Folder was committed on server
        /// <summary>
        /// Numbering resumes from 8, so this is 9; any insertion above shifts every later stored
        /// status.
        /// </summary>
        ARCHIVE_PURGEINPROGRESS, // Document page files are being deleted - Don't use any longer (PS70)
        ARCHIVE_FORMATS, // Arc.Formats.dll
        ARCHIVE_JOBS, // Arc.XXXJob.dll
        ARCHIVE_SCANQUEUES, // ScanQueue configuration data queue
        ARCHIVE_UNMATCHED, // Image doesn't match an Arc.format
        ARCHIVE_AWAITINGOCR, // Waiting for another component to OCR this archive
        ARCHIVE_AWAITINGFTINDEX, // Waiting for another component to index this archive
        ARCHIVE_AWAITINGCLEANUP, // Waiting for another component to cleanup this archive
        ARCHIVE_DS_CHECKEDOUT, // Checked out by someone
        ARCHIVE_DS_INCOMPLETE, // Needs more data to be complete
        ARCHIVE_INCOMPLETEARCHIVE, // Doesn't come complete within a certain cutoff
        ARCHIVE_AWAITINGINDEX2, // Waiting for another component to index this archive
        ARCHIVE_INPROGRESS2, // Waiting for another component to index this archive
        ARCHIVE_FAILEDOCR, // FTIndex Processor was unable to OCR the document
        ARCHIVE_DOCUMENTSLICER, // Waiting a document slicer to complete...
        ARCHIVE_EOBQUEUE, // This is a EOB Matching Queue
        ARCHIVE_ADFERRORQUEUE, // This is a ADF Error Queue
        ARCHIVE_REINDEX, // Being re-indexed
        ARCHIVE_REINDEXINPROGRESS, // Doc's are incomplete, and waiting to receive rest of images
        ARCHIVE_CHECKERRORQUEUE, // This is a Check Error Queue
        ARCHIVE_ADFDECISIONINGQUEUE, // This is the queue where the ADF Restore Component will sit and wait.
        //New for V5.0 for new data processing engines and Manager functionality
        ARCHIVE_ADMINISTRATIVEREPAIR, // Item is unable to be processed administratively due to some known combination of circumstances.
        ARCHIVE_QAIMAGEQUALITY, // Item has failed administrative processing and is restored initiating a
        ARCHIVE_QAREVIEW, // Item was approved at the Scanner Review step and needs to be reviewed by QA 
        ARCHIVE_QANEEDSRESCAN, // Item was rejected at QA and needs to be rescanned
        ARCHIVE_MANAGERRESOLUTION, // Item has unknown processing error, needs manager review to determine next step.
        ARCHIVE_QAREINDEX, // Item was approved for reindex step and needs to be reviewed by QA 
        ARCHIVE_QAREINDEXINPROGRESS, // Item was rejected at QA and needs reindexed
        ARCHIVE_INPROCESS, // Newly committed
        ARCHIVE_PDFCONVERSION, // DigitalDocument Converting Pdf
        ARCHIVE_SCHEDULEDPROCESSES, // Scheduled Processes
        ARCHIVE_ERRORCORRECTIONQUEUE, // Generalized Queue for Processing Steps Waiting For An Error Correction
        ARCHIVE_AWAITINGARCHIVELINK, // Waiting to be sent to an external ArchInt for archiving
        ARCHIVE_AWAITINGADHOCOCR, // Waiting to be OCR'd on an external ArchInt for archiving
        ARCHIVE_EXTERNALINDEX, // Waiting to be indexed into an external ArchInt for archiving
        ARCHIVE_AWAITING_BARCODE, // Waiting to be process as a barcode image.
        ARCHIVE_ADFDECISIONERRORQUEUE, // This is a ADF Decisioning Engine Error Queue
        ARCHIVE_AWAITING_IMAGE_PROCESS, // Waiting on the Image Processor to validate images on the scanner review queue
        ARCHIVE_AWAITING_CUSTOMPROCESS, // Waiting on a custom process
        /// <summary>
        /// The members from here on have no explicit values; their numbers come only from position,
        /// so add new ones at the end.
        /// </summary>
        ARCHIVE_ADHOCRESCAN,
        ARCHIVE_BRANCHCAPTUREBALANCINGQUEUE,
        ARCHIVE_BRANCHCAPTUREINPROCESSQUEUE,
        ARCHIVE_AWAITING_ZONALOCR,
        ARCHIVE_AWAITINGADHOCZONALOCR,
        ARCHIVE_PULLSLIPS,
        ARCHIVE_AWAITING_ADHOC_VERIFY,
        ARCHIVE_QAREVIEWINPROGRESS,
        ARCHIVE_SYNCH_PENDING,
        ARCHIVE_SYNCH_COMPLETE,
        ARCHIVE_SYNCH_FAILED,
        ARCHIVE_SYNCH_QUEUED,
        ARCHIVE_SYNCH_PROCESSED,
        ARCHIVE_DT_EXPORT_AWAITINGTRANS,
        ARCHIVE_DT_EXPORT_PENDINGVERIFY,
        ARCHIVE_DT_EXPORT_COMPLETE,
        ARCHIVE_DT_EXPORT_ERRORS,
        ARCHIVE_SYNCH_HISTORY,
        ARCHIVE_DT_EXPORT_HISTORY,
        ARCHIVE_AWAIT_INTELLIGENT_AP,
        ARCHIVE_AWAIT_QUEUESORTING,
        ARCHIVE_INDEXTRANSITITEMSQUEUE,
        ARCHIVE_PREINDEX_EIS,
        ARCHIVE_POSTINDEX_EIS,
        ARCHIVE_PRECOMMIT_EIS,
        ARCHIVE_AWAIT_QUEUESORTING2,
        ARCHIVE_FULLPAGEOCR_INPROGRESS,
        ARCHIVE_INTELLIGENT_AP_INPROGRESS,
        ARCHIVE_ZONALOCR_INPROGRESS,
        ARCHIVE_AWAIT_DOC_CLASSIFY,
        ARCHIVE_DOC_CLASSIFY_INPROGRESS,
        ARCHIVE_AWAIT_INTELLIGENT_EOB,
        ARCHIVE_INTELLIGENT_EOB_INPROGRESS,
        ARCHIVE_IMAGEPROCESS_INPROGRESS,
        ARCHIVE_CUSTOMPROCESS_INPROGRESS,
        ARCHIVE_AWAIT_CLASS_VERIFICATION,
        ARCHIVE_INPROG_CLASS_VERIFICATION,
        ARCHIVE_ICAP_VERIFICATION,
        /// <summary>
        /// Last member; append new statuses after it.
        /// </summary>
        ARCHIVE_ARCHIVELINK_COMPLETE
    }



    #endregion

    /// <summary>
    /// Represents a row in the Archive.ParsedQueue_List table. In addition, defines any related methods
    /// to create, edit, and delete a row.
    /// </summary>
    internal interface IParsedQueue {
        long BatchID { get; }
        long ParseFileID { get; }
        DateTime DateStarted { get; }
        DateTime DateEnded { get; }
        /// <summary>
        /// Presumably derived from the status and flag values below, which return the raw stored
        /// longs.
        /// </summary>
        bool IsComplete { get; }
        bool IsUncommited { get; }
        bool IsAsyncAttachmentLoadingComplete { get; }

        #region Functions To Access Enums
        /// <summary>
        /// Returns the raw long rather than ParsedQueueFlags, so callers cast and test bits
        /// themselves.
        /// </summary>
        long GetFlagValue();
        long GetStatusValue();
        #endregion Functions To Access Enums
    }





}
