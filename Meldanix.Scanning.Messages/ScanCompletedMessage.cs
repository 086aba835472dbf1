/*
 * Defines the data-contract messages a scanning run raises to report progress and outcomes: page
 * counts, uploaded pages, swept, deleted and stored files, batch start, completion, purge and
 * limits, and why a document was started or a page dropped. Types deriving from Message carry raw
 * data for the code that consumes them. Types deriving from UserVisibleMessage also override Text
 * with a localized line, built by Strings.GetString from a resource key and the message's own
 * fields. The warning kinds (skipped files, empty sweeps, read-only files, missing folders, the
 * batch limit) override IsWarning to return true. Properties have private setters unless a public
 * one is declared, so most messages cannot change once built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;
using Meldanix.Scanning.OnBase;
using Meldanix.Localization;

namespace Meldanix.Scanning.Messages
{
    /// <summary>
    /// Outcome of one finished scan run, filled in through public setters after construction rather
    /// than through a constructor. Unlike the user-visible messages, Text here is a plain property,
    /// not an override, and it returns the same completed-status string whatever ScanWasSuccessful
    /// holds.
    /// </summary>
    [DataContract]
    public sealed class ScanCompletedMessage : Message
    {
        #region Properties

        public String Text
        {
            get { return Strings.GetString("STR_STATUSCOMPLETED"); }
        }

        [DataMember(IsRequired = true)]
        public bool ScanWasSuccessful { get; set; }

        /// <summary>
        /// Marked IsRequired = false, so DataContractSerializer still accepts a stream that lacks
        /// it and leaves it false. Members marked IsRequired = true make deserialization fail when
        /// they are absent.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DocumentInfoUpdated { get; set; }
        
        [DataMember(IsRequired = true)]
        public long BatchID { get; set; }

        [DataMember(IsRequired = true)]
        public String BatchName { get; set; }

        [DataMember(IsRequired = true)]
        public long BatchStatus { get; set; }

        [DataMember(IsRequired = true)]
        public long StatusStepID { get; set; }

        /// <summary>
        /// Required on the wire even though its default is false; the sender sets it alongside the
        /// batch fields.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool FindMatchingDocuments { get; set; }

        [DataMember(IsRequired = true)]
        public Guid PipelineID { get; set; }

        [DataMember(IsRequired = true)]
        public AcquisitionMode AcquisitionMode { get; set; }

        [DataMember(IsRequired = true)]
        public ScanOperation ScanOperation { get; set; }

        /// <summary>
        /// Optional like DocumentInfoUpdated, so an older or partial stream deserializes with 0
        /// here.
        /// </summary>
        [DataMember(IsRequired = false)]
        public long TotalScannedPages { get; set; }

        /// <summary>
        /// Maps a document ID to the ID of the batch it was stored under. The private setter means
        /// callers add entries to this instance instead of replacing it. The initializer runs only
        /// for instances created with new. DataContractSerializer skips constructors and
        /// initializers, so after deserialization this holds only what the stream supplied.
        /// </summary>
        [DataMember]
        public Dictionary<long, long> StoredBatchIDsByDocID
        {
            get;
            private set;
        } = new Dictionary<long, long>();

        /// <summary>
        /// Maps a document ID to the file paths stored for it, one list per document. The same
        /// initializer caveat as StoredBatchIDsByDocID applies when the message is deserialized.
        /// </summary>
        [DataMember]
        public Dictionary<long, List<String>> StoredFilePathsByDocID
        {
            get;
            private set;
        } = new Dictionary<long, List<String>>();

        #endregion
    }

    /// <summary>
    /// Running page count for the current batch or multibatch group. The constructor rejects
    /// anything below 1 with ArgumentOutOfRangeException, so 0 or a negative count can never be
    /// carried.
    /// </summary>
    [DataContract]
    public sealed class PageScannedMessage : Message
    {
        #region Constructor

        public PageScannedMessage(long totalPagesScanned)
        {
            if (totalPagesScanned < 1)
                throw new ArgumentOutOfRangeException(nameof(totalPagesScanned));

            TotalPagesScanned = totalPagesScanned;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The total number of pages scanned in the current batch or current multibatch group 
        /// without a blank page or hard document separator
        /// </summary>
        [DataMember(IsRequired = true)]
        public long TotalPagesScanned { get; private set; }

        #endregion
    }

    /// <summary>
    /// Carries the ScannedFile that has just been uploaded. The argument goes through
    /// RContract.RequiresNotNull before it is stored in Page.
    /// </summary>
    [DataContract]
    public sealed class PageUploadedMessage : Message
    {
        #region Constructor

        public PageUploadedMessage(ScannedFile page)
        {
            RContract.RequiresNotNull(page, nameof(page));
            Page = page;
        }

        #endregion

        #region Properties

        [DataMember]
        public ScannedFile Page { get; private set; }

        #endregion
    }

    /// <summary>
    /// Reports one file picked up by a sweep. File is fixed at construction after
    /// RContract.RequiresNotNull. PercentComplete has a public setter, so the sender fills in
    /// progress after creating the message.
    /// </summary>
    [DataContract]
    public sealed class FileSweptMessage : Message
    {
        #region Constructor

        public FileSweptMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));

            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }
        [DataMember]
        public double PercentComplete { get; set; }

        /// <summary>
        /// Builds the line from File.FullName, the absolute path, so Text depends on File being
        /// set.
        /// </summary>
        public string Text => Strings.GetString("STR_UC_SWEEPPROCESSFILE", File.FullName);

        #endregion
    }

    /// <summary>
    /// Reports a file being deleted. The constructor stores the checked FileInfo, and Text hands
    /// that FileInfo object itself to Strings.GetString as the argument.
    /// </summary>
    [DataContract]
    public sealed class DeletedFileMessage : Message
    {
        #region Constructor

        public DeletedFileMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));

            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }

        public string Text => Strings.GetString("STR_UC_DELETING_FILE", File);

        #endregion
    }

    /// <summary>
    /// Reports a folder being deleted. Directory is IsRequired = true on the wire, and Text passes
    /// the DirectoryInfo object itself to the resource lookup.
    /// </summary>
    [DataContract]
    public sealed class DeletedFolderMessage : Message
    {
        #region Constructor

        public DeletedFolderMessage(DirectoryInfo directory)
        {
            RContract.RequiresNotNull(directory, nameof(directory));
            Directory = directory;
        }

        #endregion

        #region Properties

        [DataMember(IsRequired = true)]
        public DirectoryInfo Directory { get; private set; }

        public string Text => Strings.GetString("STR_UC_DELETING_FOLDER", Directory);

        #endregion
    }

    /// <summary>
    /// Carries only the ID of an existing document that was deleted. Any long is accepted,
    /// including 0 and negative values.
    /// </summary>
    [DataContract]
    public sealed class ExistingDocumentDeletedMessage : Message
    {
        #region Constructor

        public ExistingDocumentDeletedMessage(long documentID)
        {
            DocumentID = documentID;
        }

        #endregion

        #region Properties

        [DataMember(IsRequired = true)]
        public long DocumentID { get; private set; }

        #endregion
    }

    /// <summary>
    /// Reports a purged batch and the documents it held. A batchID of 0 is allowed, a negative one
    /// throws ArgumentOutOfRangeException, and a null documentIDs throws ArgumentNullException.
    /// </summary>
    [DataContract]
    public sealed class BatchPurgedMessage : Message
    {
        #region Constructor

        public BatchPurgedMessage(long batchID, IEnumerable<long> documentIDs)
        {
            if (batchID < 0)
                throw new ArgumentOutOfRangeException(nameof(batchID));
            if (documentIDs == null)
                throw new ArgumentNullException(nameof(documentIDs));

            BatchID = batchID;
            // ToList enumerates the sequence once, here, into a new list. A lazy query therefore
            // runs at construction, and later changes to the source are not reflected.
            DocumentIDs = documentIDs.ToList();
        }

        #endregion

        #region Properties

        [DataMember(IsRequired = true)]
        public long BatchID { get; private set; }
        [DataMember(IsRequired = true)]
        public List<long> DocumentIDs { get; private set; }

        #endregion
    }

    #region User Visible Messages
    /// <summary>
    /// Reports a page the user deleted. The page number goes into the inherited PageNumber, and
    /// Text is a fixed localized string that does not include that number.
    /// </summary>
    [DataContract]
    public sealed class PageDeletedByUserMessage : UserVisibleMessage
    {
        #region Constructor
        public PageDeletedByUserMessage(long pageNumber)
        {
            this.PageNumber = pageNumber;
        }
        #endregion

        #region Properties
        public override String Text => Strings.GetString("STR_RC_DELETEDPAGE");
        #endregion
    }

    /// <summary>
    /// Reports a page dropped by blank-page separation. It has the same shape as
    /// PageDeletedByUserMessage but uses its own resource key.
    /// </summary>
    [DataContract]
    public sealed class PageDeletedByBlankPageSeparationMessage : UserVisibleMessage
    {
        #region Constructor
        public PageDeletedByBlankPageSeparationMessage(long pageNumber)
        {
            this.PageNumber = pageNumber;
        }
        #endregion

        #region Properties
        public override string Text => Strings.GetString("STR_UC_DISCARDBLANKPAGE");
        #endregion
    }

    /// <summary>
    /// Reports a document the user deleted. It stores only the inherited PageNumber, and its Text
    /// is fixed.
    /// </summary>
    [DataContract]
    public sealed class DocumentDeletedByUserMessage : UserVisibleMessage
    {
        #region Constructor
        public DocumentDeletedByUserMessage(long pageNumber)
        {
            this.PageNumber = pageNumber;
        }
        #endregion

        #region Properties
        public override String Text => Strings.GetString("STR_RC_LOG_DELETED_DOCUMENT");
        #endregion
    }


    /// <summary>
    /// Reports that the user started a new document at this page. The page-limit and barcode
    /// variants that follow use the same resource key, so all three show identical text and only
    /// the message type records the cause.
    /// </summary>
    [DataContract]
    public sealed class DocumentStartedByUserMessage : UserVisibleMessage
    {
        #region Constructor
        public DocumentStartedByUserMessage(long pageNumber)
        {
            this.PageNumber = pageNumber;
        }
        #endregion

        #region Properties
        public override string Text => Strings.GetString("STR_CDV_BREAKDOCUMENTBUTTON");
        #endregion
    }

    /// <summary>
    /// Same text as DocumentStartedByUserMessage; the type marks that a page-count limit forced the
    /// break.
    /// </summary>
    [DataContract]
    public sealed class DocumentStartedByPageLimitMessage : UserVisibleMessage
    {
        #region Constructor
        public DocumentStartedByPageLimitMessage(long pageNumber)
        {
            this.PageNumber = pageNumber;
        }
        #endregion

        #region Properties
        public override string Text => Strings.GetString("STR_CDV_BREAKDOCUMENTBUTTON");
        #endregion
    }

    /// <summary>
    /// Same text as DocumentStartedByUserMessage; the type marks that barcode processing forced the
    /// break.
    /// </summary>
    [DataContract]
    public sealed class DocumentStartedByBarCodeProcessingMessage : UserVisibleMessage
    {
        #region Constructor
        public DocumentStartedByBarCodeProcessingMessage(long pageNumber)
        {
            this.PageNumber = pageNumber;
        }
        #endregion

        #region Properties
        public override string Text => Strings.GetString("STR_CDV_BREAKDOCUMENTBUTTON");
        #endregion
    }

    /// <summary>
    /// Reports a document break triggered by a blank separator page. Unlike the other
    /// document-started variants, it has a resource key of its own.
    /// </summary>
    [DataContract]
    public sealed class DocumentStartedByBlankPageSeparationMessage : UserVisibleMessage
    {
        #region Constructor
        public DocumentStartedByBlankPageSeparationMessage(long pageNumber)
        {
            this.PageNumber = pageNumber;
        }

        #endregion

        #region Properties

        public override string Text => Strings.GetString("STR_UC_SEPBLANKPAGE");

        #endregion
    }

    /// <summary>
    /// Reports a stored page with its size and disk group. No argument is checked, so 0 or a
    /// negative size passes through unchanged.
    /// </summary>
    [DataContract]
    public sealed class PageStoredMessage : UserVisibleMessage
    {
        #region Constructor

        public PageStoredMessage(long pageNumber, long sizeInBytes, long diskGroupID)
        {
            this.PageNumber = pageNumber;
            this.SizeInBytes = sizeInBytes;
            this.DiskGroupID = diskGroupID;
        }

        #endregion

        #region Properties

        [DataMember(IsRequired = true)]
        public long SizeInBytes { get; private set; }
        [DataMember(IsRequired = true)]
        public long DiskGroupID { get; private set; }

        /// <summary>
        /// Passes SizeInBytes then DiskGroupID, in that order, as the arguments of the resource
        /// string. For example, 2048 bytes in group 3 supplies (2048, 3).
        /// </summary>
        public override string Text => Strings.GetString("STR_UC_SAVEDFILE_BYTES_DISKGROUP", SizeInBytes, DiskGroupID);

        #endregion
    }

    /// <summary>
    /// Reports pages appended to an existing document in a batch. documentName is stored without a
    /// check, so Text can receive null.
    /// </summary>
    [DataContract]
    public sealed class AppendPagesMessage : UserVisibleMessage
    {
        #region Constructor

        public AppendPagesMessage(long pageNumber, string documentName, long batchID)
        {
            this.PageNumber = pageNumber;
            DocumentName = documentName;
            BatchID = batchID;
        }

        #endregion

        #region Properties

        [DataMember(IsRequired = true)]
        public String DocumentName { get; private set; }
        [DataMember(IsRequired = true)]
        public long BatchID { get; private set; }

        /// <summary>
        /// Arguments follow the order DocumentName, BatchID, matching the placeholders the resource
        /// key expects.
        /// </summary>
        public override string Text => Strings.GetString("STR_UC_APPENDPAGES", DocumentName, BatchID);

        #endregion
    }

    /// <summary>
    /// Reports a swept file stored as the given page. Text carries the path string exactly as
    /// passed in.
    /// </summary>
    [DataContract]
    public sealed class SweptFileStoredMessage : UserVisibleMessage
    {
        public SweptFileStoredMessage(long pageNumber, string sweepFilePath)
        {
            this.PageNumber = pageNumber;
            SweepFilePath = sweepFilePath;
        }

        #region Properties

        [DataMember(IsRequired = true)]
        public string SweepFilePath { get; private set; }

        public override string Text => Strings.GetString("STR_UC_SWEPTFILE_PATH", SweepFilePath);

        #endregion
    }

    /// <summary>
    /// Announces a new batch. No constructor is declared, so it is built with the default one and
    /// carries no data beyond the base class.
    /// </summary>
    [DataContract]
    public sealed class BatchStartedMessage : UserVisibleMessage
    {
        #region Properties
        public override String Text => Strings.GetString("STR_UC_BATCHSTARTED");
        #endregion
    }

    /// <summary>
    /// Reports a finished batch. A batchID of 0 is allowed and a negative one throws. batchName
    /// goes through RContract.RequiresNotNullOrWhiteSpace before either field is set, so a rejected
    /// name leaves no half-built message.
    /// </summary>
    [DataContract]
    public sealed class BatchCompletedMessage : UserVisibleMessage
    {
        #region Constructor
        public BatchCompletedMessage(long batchID, String batchName)
        {
            if (batchID < 0)
                throw new ArgumentOutOfRangeException(nameof(batchID));

            RContract.RequiresNotNullOrWhiteSpace(batchName, nameof(batchName));
            BatchID = batchID;
            BatchName = batchName;
        }
        #endregion

        #region Properties

        [DataMember(IsRequired = true)]
        public long BatchID { get; private set; }
        [DataMember(IsRequired = true)]
        public String BatchName { get; private set; }

        /// <summary>
        /// Passes BatchID then BatchName, so batch 12 named "Invoices" supplies (12, "Invoices") to
        /// the resource string.
        /// </summary>
        public override String Text => Strings.GetString("STR_UC_BATCHCOMPLETE", BatchID, BatchName);

        #endregion
    }


    /// <summary>
    /// The hidden, empty, unsupported-type and non-image skip messages share one pattern. Each
    /// checks and stores the skipped FileInfo, flags itself as a warning, and names the file by its
    /// full path in Text.
    /// </summary>
    [DataContract]
    public sealed class HiddenFileSkippedMessage : UserVisibleMessage
    {
        #region Constructor

        public HiddenFileSkippedMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));
            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }

        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_SKIPPING_HIDDEN_FILE", File.FullName);
        #endregion
    }

    /// <summary>
    /// Warning for a zero-byte file that was not imported.
    /// </summary>
    [DataContract]
    public sealed class EmptyFileSkippedMessage : UserVisibleMessage
    {
        #region Constructor

        public EmptyFileSkippedMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));
            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }

        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_CANNOT_IMPORT_0BYTE_FILE", File.FullName);
        #endregion
    }

    /// <summary>
    /// Warning for a file whose type is not supported for import.
    /// </summary>
    [DataContract]
    public sealed class UnsupportedTypeFileSkippedMessage : UserVisibleMessage
    {
        #region Constructor

        public UnsupportedTypeFileSkippedMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));
            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }

        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_CANNOT_IMPORT_UNSUPPORTED_FILE_TYPE", File.FullName);
        #endregion
    }

    /// <summary>
    /// Warning for a file skipped because it is not an image.
    /// </summary>
    [DataContract]
    public sealed class NonImageFileSkippedMessage : UserVisibleMessage
    {
        #region Constructor

        public NonImageFileSkippedMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));
            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }
        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_SKIPPING_NON_IMAGE_FILE", File.FullName);
        #endregion
    }

    /// <summary>
    /// Warning for a file whose path is too long to sweep.
    /// </summary>
    [DataContract]
    public sealed class SweepPathTooLongMessage : UserVisibleMessage
    {
        #region Constructor

        public SweepPathTooLongMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));
            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }

        public override bool IsWarning => true;
        /// <summary>
        /// Uses File.Name, only the final path segment, unlike the other skip warnings, which show
        /// FullName.
        /// </summary>
        public override string Text => Strings.GetString("STR_UC_SWEEPPATHTOOLONG", File.Name);
        #endregion
    }

    /// <summary>
    /// Warning with no data, raised as a plain signal that a sweep found no image files.
    /// </summary>
    [DataContract]
    public sealed class NoImageFilesMessage : UserVisibleMessage
    {
        #region Constructor

        public NoImageFilesMessage()
        {
        }

        #endregion

        #region Properties
        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_SWEEP_NOIMAGEFILES");
        #endregion
    }

    /// <summary>
    /// Warning with no data for a sweep that found no files at all.
    /// </summary>
    [DataContract]
    public sealed class NoFilesMessage : UserVisibleMessage
    {
        #region Constructor

        public NoFilesMessage()
        {
        }

        #endregion

        #region Properties

        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_SWEEP_NOFILES");
        #endregion
    }

    /// <summary>
    /// Warning that a read-only file could not be deleted. As with DeletedFileMessage, Text passes
    /// the FileInfo object itself, not FullName.
    /// </summary>
    [DataContract]
    public sealed class CannotDeleteReadOnlyFileMessage : UserVisibleMessage
    {
        #region Constructor

        public CannotDeleteReadOnlyFileMessage(FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));
            File = file;
        }

        #endregion

        #region Properties

        [DataMember]
        public FileInfo File { get; private set; }

        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_CANNOT_DELETE_READONLY_FILE", File);
        #endregion
    }

    /// <summary>
    /// Warning with no data, raised when a sweep finds no second-level folders.
    /// </summary>
    [DataContract]
    public sealed class NoSecondLevelFoldersMessage : UserVisibleMessage
    {
        #region Constructor

        public NoSecondLevelFoldersMessage()
        {
        }

        #endregion

        #region Properties

        public override bool IsWarning => true;
        public override string Text => Strings.GetString("STR_UC_SWEEP_NOSECONDLEVELFOLDERS");
        #endregion
    }

    /// <summary>
    /// Warning that a multibatch run asked for more batches than may be created. Both counts must
    /// be 0 or more, or the constructor throws ArgumentOutOfRangeException.
    /// </summary>
    [DataContract]
    public sealed class BatchLimitReachedMessage : UserVisibleMessage
    {
        #region Constructor
        public BatchLimitReachedMessage(long numBatchesToCreate, long numBatchesCanBeCreated)
        {
            if (numBatchesToCreate < 0)
                throw new ArgumentOutOfRangeException(nameof(numBatchesToCreate));

            if (numBatchesCanBeCreated < 0)
                throw new ArgumentOutOfRangeException(nameof(numBatchesCanBeCreated));

            NumBatchesToCreate = numBatchesToCreate;
            NumBatchesCanBeCreated = numBatchesCanBeCreated;
        }
        #endregion

        #region Properties

        [DataMember]
        public long NumBatchesToCreate { get; private set; }
        [DataMember]
        public long NumBatchesCanBeCreated { get; private set; }
        public override bool IsWarning => true;
        /// <summary>
        /// Passes the requested count, then the allowed count. Requesting 5 batches when 3 can be
        /// created supplies (5, 3) to the resource string.
        /// </summary>
        public override string Text => Strings.GetString("STR_UC_MAXMULTIBATCHLIMIT", NumBatchesToCreate, NumBatchesCanBeCreated);
        #endregion
    }
    #endregion
}
