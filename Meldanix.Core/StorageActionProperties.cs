using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using System.Collections.Generic;

namespace Meldanix.Core {
    /// <summary>
    /// Holds the properties for a storage action for a given action storage item.
    /// </summary>
    public class StorageActionProperties {
        #region Fields
        /// <summary>
        /// A value of 0 means no batch. HasBatchID and BatchIDString both depend on that.
        /// </summary>
        private long _batchIDLong;
        /// <summary>
        /// This string field is never read; BatchIDString is derived from the long value.
        /// </summary>
        private string _batchIDString = string.Empty;
        #endregion Fields
        #region Constructor
        /// <summary>
        /// StorageActionProperties Default Constructor
        /// </summary>
        public StorageActionProperties() {
            ImportType = 0;
            OverrideSecurity = false;
            LockDocument = false;
            // A value of -1 marks that no relative page has been chosen.
            RelativePage = -1;
            RescanPage = false;
            AddingPageToExistingDoc = false;
            BarCodeUnique = string.Empty;
            AppendedOnUniqueBarCode = false;
            UniqueBarCodeAppendType = BarCodeUniqueAppendType.None;
            InsertionPos = ListInsertionPosition.Append;
            // Settings stays null until a caller supplies process step settings.
            Settings = null;
            ParentFolderId = 0;
            // This starts as an empty list rather than null, so callers can add paths without
            // checking. Rotations, BlankPages and Flips start null.
            FilePaths = new List<string>();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the Document Type of this item.
        /// </summary>
        public DocumentType DocType { get; set; }
        /// <summary>
        /// Gets or sets the FileType of this item.
        /// </summary>
        public FileType FileType { get; set; }
        /// <summary>
        /// Gets or sets the KeywordRecords for this item.
        /// </summary>
        public KeywordRecordList KeywordRecords { get; set; }
        /// <summary>
        /// Gets or sets the ID of ScanQueue for this item
        /// </summary>
        public long ScanQueueID { get; set; }
        /// <summary>
        /// Gets or sets the ID of the StatusStep for this item.
        /// </summary>
        public long StatusStepID { get; set; }
        /// <summary>
        /// Gets or sets the DocID of this item.
        /// </summary>
        public long DocID { get; set; }
        /// <summary>
        /// Gets or sets the Relative Page of this item.
        /// </summary>
        public long RelativePage { get; set; }
        /// <summary>
        /// Gets or sets whether or not to rescan the page.
        /// </summary>
        public bool RescanPage { get; set; }
        /// <summary>
        /// Gets or sets the Insertion Position of the page inserted for this storage action,
        /// </summary>
        public ListInsertionPosition InsertionPos { get; set; }
        /// <summary>
        /// Gets or sets the Storage Action of this item.
        /// </summary>
        public StorageAction Action { get; set; }
        /// <summary>
        /// Gets or sets the unique barcode value of this item.
        /// </summary>
        public string BarCodeUnique { get; set; }
        /// <summary>
        /// Gets whether or not a BatchID has been set for this item.
        /// </summary>
        public bool HasBatchID { get { return _batchIDLong != 0; } }
        /// <summary>
        /// Gets or sets the BatchID for this item when working
        /// with the Long type of this property on the server.
        /// </summary>
        public long BatchIDLong {
            get { return _batchIDLong; }
            set { _batchIDLong = value; }
        }
        /// <summary>
        /// Gets the BatchID for this item when working
        /// with the String type of this property on the server.
        /// </summary>
        public string BatchIDString {
            // Returns an empty string when there is no batch, otherwise the decimal text; for
            // example, 42 becomes "42".
            get {
                if (_batchIDLong == 0) {
                    return string.Empty;
                }
                return _batchIDLong.ToString();
            }
        }
        /// <summary>
        /// Gets or sets the unique barcode Append Type of this item.
        /// </summary>
        public BarCodeUniqueAppendType UniqueBarCodeAppendType { get; set; }
        /// <summary>
        /// Gets or sets the DocumentStatus of this item.
        /// </summary>
        public DocumentStatus DocumentStatus { get; set; }
        /// <summary>
        /// Gets or sets the DiskGroupID of this item.
        /// </summary>
        public long DiskGroupID { get; set; }
        /// <summary>
        /// Gets or sets whether or not security rights need to be overwritten.
        /// </summary>
        public bool OverrideSecurity { get; set; }
        /// <summary>
        /// Gets or sets the Comment for this item.
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// Gets or sets whether or not the batch needs to be closed.
        /// </summary>
        public bool CloseBatch { get; set; }
        /// <summary>
        /// Gets or sets whether or not the batch needs to be created.
        /// </summary>
        public bool CreateBatch { get; set; }
        /// <summary>
        /// Gets or sets whether or not the batch needs to be transitioned.
        /// </summary>
        public bool TransitionBatch { get; set; }
        /// <summary>
        /// Gets or sets the BatchStatus for this item.
        /// </summary>
        public BatchStatus BatchStatus { get; set; }
        /// <summary>
        /// Gets or sets the Batch lock for this item.
        /// </summary>
        public bool LockBatch { get; set; }
        /// <summary>
        /// Gets or sets the Page Rotation for this item.
        /// </summary>
        public Dictionary<long, PageRotation> Rotations { get; set; }
        /// <summary>
        /// Gets or sets whether or not this page is blank.
        /// </summary>
        public Dictionary<long, bool> BlankPages { get; set; }
        /// <summary>
        /// Gets or sets the page flip for this item.
        /// </summary>
        public Dictionary<long, PageFlip> Flips { get; set; }
        /// <summary>
        /// Gets or sets whether or not the keyset appears in multiple documents
        /// </summary>
        public bool ExpandKeysets { get; set; }
        /// <summary>
        /// Gets or sets the StorageOptions for this storage action.
        /// </summary>
        public StorageOptions StorageOptions { get; set; }
        /// <summary>
        /// Gets or sets the DocumentLock for this item.
        /// </summary>
        public bool LockDocument { get; set; }
        /// <summary>
        /// Gets or sets the Import Type of this item.
        /// </summary>
        public long ImportType { get; set; }
        /// <summary>
        /// Gets or sets whether or not default keywords need to be applied.
        /// </summary>
        public bool ApplyDefaultKeywords { get; set; }
        /// <summary>
        /// Gets or sets the name of the Batch for this item.
        /// </summary>
        public string BatchName { get; set; }
        /// <summary>
        /// Gets or sets whether or not a page is being added to an existing document.
        /// </summary>
        public bool AddingPageToExistingDoc { get; set; }
        /// <summary>
        /// Gets or sets the ParentFolderID of this item.
        /// </summary>
        public long ParentFolderId { get; set; }
        /// <summary>
        /// Gets or sets the extra information for the batch process step needed for storeNew
        /// </summary>
        public Batch.ProcessStepSettings Settings { get; set; }
        /// <summary>
        /// Gets or sets whether or not this document has been appended.
        /// </summary>
        public bool AppendedOnUniqueBarCode { get; set; }
        /// <summary>
        /// Gets or sets the Document Date for this storage action
        /// </summary>
        public System.DateTime DocumentDate { get; set; }
        /// <summary>
        /// Gets or sets the file paths for this storage action - client side only.
        /// </summary>
        public List<string> FilePaths {
            get;
            set;
        }
        #endregion
    }
}
