using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Drawing;
using Meldanix.Keywords;
using Meldanix.Core.Batch;
using Meldanix.Core.Media;
using Encoding = System.Text.Encoding;

namespace Meldanix.Core
{
  /// <summary>
  /// These properties are for storing documents with the DocumentStorage class.
  /// </summary>
  public class DocumentStorageProperties
  {
    /// <summary>
    /// Options that control how Document Storage puts keywords on documents.
    /// </summary>
    public enum KeywordInheritStyle : long
    {
      /// <summary>
      /// Document Types keywords override the documents existing keywords.
      /// </summary>
      None,

      /// <summary>
      /// Explicitly set document keywords override Document Types keywords.  Document Types keywords override existing document keywords.
      /// </summary>
      All,

      /// <summary>
      /// Extra keywords that are not in the document type are not applied to the document.
      /// </summary>
      Selected,

      /// <summary>
      /// The agenda forms module's name when it copies a document with all its keyword instances.
      /// </summary>
      CopyAllInstances = All,

      // The workflow copy and split tasks' names: inheriting every keyword (limited by a type list
      // where one is given) is All.
      InheritAll = All,
      AllKeywordTypes = All,
      AllKeywordRecords = All
    }

    /// <summary>
    /// Creates a new instance of DocumentStorageProperties with default values.
    /// </summary>
    public DocumentStorageProperties()
    {
      // By default, items given with the call are added to whatever the archived document already
      // has rather than replacing it.
      StorageOptions = StorageOptions.AddToAll;

      // Every property group is created here, so none of the group properties is null on a freshly
      // constructed instance.
      DocumentProperties = new DSPDocumentProperties();
      BatchProperties = new DSPBatchProperties();
      SystemProperties = new DSPSystemProperties();
      KeywordProperties = new DSPKeywordProperties();
      PageLayoutProperties = new DSPPageLayoutProperties();
    }

    /// <summary>
    /// Document level properties
    /// </summary>
    public DSPDocumentProperties DocumentProperties { get; private set; }

    /// <summary>
    /// Batch level properties
    /// </summary>
    public DSPBatchProperties BatchProperties { get; internal set; }

    /// <summary>
    /// System properties
    /// </summary>
    public DSPSystemProperties SystemProperties { get; private set; }

    /// <summary>
    /// Keyword properties
    /// </summary>
    public DSPKeywordProperties KeywordProperties { get; private set; }

    /// <summary>
    /// Page Layout properties
    /// </summary>
    public DSPPageLayoutProperties PageLayoutProperties { get; private set; }

    /// <summary>
    /// This allows for specifying what is added to archived documents, such as notes, keywords, etc.
    /// </summary>
    public StorageOptions StorageOptions { get; set; }

    /// <summary>
    /// Creates a copy of the document storage properties.
    /// </summary>
    /// <returns></returns>
    public DocumentStorageProperties Clone()
    {
      // MemberwiseClone copies every reference, so each nested property group is replaced below
      // with its own copy; without that, changing a setting on the copy would change the original
      // as well.
      var copy = (DocumentStorageProperties)MemberwiseClone();

      // Each nested Clone is itself a MemberwiseClone, so lists and dictionaries inside a group,
      // such as FilePaths, ImageModifications, GeoLocations and the page dictionaries, stay shared
      // between the copy and the original.
      copy.DocumentProperties = DocumentProperties.Clone();
      copy.BatchProperties = BatchProperties.Clone();
      copy.SystemProperties = SystemProperties.Clone();
      copy.KeywordProperties = KeywordProperties.Clone();
      copy.PageLayoutProperties = PageLayoutProperties.Clone();

      return copy;
    }

    /// <summary>
    /// Document Level Properties.
    /// </summary>
    public class DSPDocumentProperties : IDocumentStorageDocumentProperties
    {
      /// <summary>
      /// The constructor is internal, so outside code gets this object only through
      /// DocumentStorageProperties, which always creates one.
      /// </summary>
      internal DSPDocumentProperties()
      {
        Comment = String.Empty;
        // New documents are committed unless the caller turns this off, for example to create a
        // pre-commit document that is finished later.
        CommitDocument = true;
        DocumentStatus = DocumentStatus.IN_PROGRESS;
        ImageModifications = new List<IImageModification>();
        GeoLocations = new GeoLocationList();
        // Null means the document carries no media data; set this only for documents with media
        // streams.
        MediaStreamProperties = null;
      }

      /// <summary>
      /// Creates a copy of the DSPDocumentProperties object.
      /// </summary>
      public DSPDocumentProperties Clone()
      {
        // This is a shallow copy, so ImageModifications, GeoLocations, Document, Rendition and
        // UnityForm refer to the same objects in both copies.
        return (DSPDocumentProperties)MemberwiseClone();
      }

      /// <summary>
      /// Text encoding used when the page data is copied to the disk group.
      /// </summary>
      public Encoding TextEncoding;

      /// <summary>
      /// Comment that is to be applied to the new document.
      /// </summary>
      public string Comment { get; set; }

      /// <summary>
      /// Flag to commit new document - only applicable on a new document or when creating a new rendition.
      /// </summary>
      public bool CommitDocument { get; set; }

      /// <summary>
      /// The ConvertRedactionToBitonal option takes the existing rendition that you are
      /// about to overwrite in this current call and converts the specified redacted
      /// pages to bitonal (black and white) and copies them into this new revision for
      /// which you are writing.  The bitonal conversion is applied with the default
      /// settings (see convert utility notes  "DefaultBW"  for info on the default settings)
      /// </summary>
      /// <remarks>
      /// If you want more flexibility with bitonal, it's best to call ConvertRedactionToBitonal <b>BEFORE</b> you call
      /// storage handler.  This will ensure that the notes are committed to the original rendition so that when they're
      /// converted to bitmaps after being committed in the DS call, the pages that are converted to bitonal will get all
      /// notes on them like they were tiffs that had non 'todataonly' notes on them before.  This is different than what would
      /// normally happen if 'this' option were specified (converting redacted pages of the original rendition to bitonal and
      /// copy them to the new rendition), because storage handler would commit all notes and then call convert redaction along
      /// with pertinent settings to bitonal the apprpriate pages.
      /// </remarks>
      public bool ConvertRedactionToBitonal { get; set; }

      /// <summary>
      /// The CopyNotes option takes the existing rendition that you are about to overwrite
      /// in this current call and copies the notes from it to this new revision to which
      /// you are writing.
      /// </summary>
      /// <remarks>
      /// If you want notes to be copied from one rendition to another, please use this
      /// option.  This option is the exact functionality of the legacy Copy Notes function
      /// that used to be abailable on the Settings tab when archival was specified.
      /// </remarks>
      public bool CopyNotes { get; set; }

      /// <summary>
      /// This option allows the file type of a document to be changed during ArchiveDocument().
      /// The source file's frame count must equal the destination's frame count.
      /// All redaction will be dropped from the source file if this option is specified.
      /// </summary>
      /// <remarks>
      /// You confirmed that the number of frames in the source rendition, matches the number of frames of the destination
      /// rendition.  You also indicated that a new document is _NOT_ being created, instead a new rendition is being created.
      /// </remarks>
      public bool ChangeFileType { get; set; }

      /// <summary>
      /// When a new rendition is being created and you indicate that you want to copy page data from the previous revision, you can
      /// also indicate that you want keywords from the original revision also be added to this new revision.  Storage handler will
      /// find the appropriate DT on the current revision (parent) and in the KeywordList, it will look for any keywords that aren't
      /// in the parent's DT and add them to the kl of this call.  If this option is not set, then only DT keywords of the new DT
      /// supplied to the SH will be added to the new revision.
      /// </summary>
      /// <remarks>
      /// This option is commonly used with EF rev wizard.
      /// </remarks>
      public bool CopyParentPages { get; set; }

      /// <summary>
      /// When a document or rendition is to be created this is the object used to
      /// supply what is needed to complete the creation of the document.  If the
      /// new rendition is not being created using a pre-commit document, document
      /// that is created with commit = false in db, then this property must also be
      /// supplied so that the new rendition has a parent document that has documents
      /// for it.
      /// </summary>
      public Document Document { get; set; }

      /// <summary>
      /// The interface setter casts to the concrete Document type, so assigning any other IDocument
      /// implementation throws InvalidCastException.
      /// </summary>
      IDocument IDocumentStorageDocumentProperties.Document
      {
        get { return Document; }
        set { Document = (Document)value; }
      }
      
      /// <summary>
      /// This is the Document from which all rendition specific data will be copied from in the case of
      /// Copy Notes, Copy Rendition and CopyParentPages.
      /// </summary>
      public Document SourceDocument { get; set; }

      /// <summary>
      /// This represents the new UnityForm to be stored.
      /// </summary>
      public UnityForm UnityForm { get; set; }

      /// <summary>
      /// If part of an ECMAuto SQL storage, these are the hold states documents are put into.
      /// </summary>
      public DocumentStatus DocumentStatus { get; set; }

      /// <summary>
      /// When archiving a document, this is the doctype to use.
      /// If conflicts exist, the KeywordList will be modified to accomodate the supplied doctype
      /// and KeywordInheritStyle will be used to resolve keyword value conflicts.
      /// </summary>
      public DocumentType DocumentType { get; set; }

      /// <summary>
      /// The interface setter casts to the concrete DocumentType, so any other IDocumentType
      /// implementation throws InvalidCastException.
      /// </summary>
      IDocumentType IDocumentStorageDocumentProperties.DocumentType
      {
        get { return DocumentType; }
        set { DocumentType = (DocumentType)value; }
      }

      /// <summary>
      /// This specifies the DocumentTypeRevision to use when archiving a document.
      /// KeywordList will be normalized against the specified DT and DT Revision,
      /// and KeywordInheritStyle will be used to resolve keyword value conflicts.
      /// If this property is set to anything less than the current revision, any document types or types specified on the keyword
      /// list will be ignored and the document type and document type revision values currently on the document will
      /// be used instead.
      /// </summary>
      public long? DocumentTypeRevisionID
      {
        get
        {
          return _documentTypeRevisionID;
        }
        set
        {
          // Only positive revision IDs are kept; null, zero and negative values are all stored as
          // null, so the getter never returns a value of zero or below. For example, setting -3
          // and then reading gives null.
          if (value.HasValue && value.Value > 0)
            _documentTypeRevisionID = value;
          else
            _documentTypeRevisionID = null;
        }
      }

      private long? _documentTypeRevisionID;


      /// <summary>
      /// If archiving a primary rendition, these modifications will be applied to the source images
      /// prior to being stored.
      /// </summary>
      public List<IImageModification> ImageModifications { get; private set; }

      /// <summary>
      /// Flag used to indicate whether the document should be reindexed with the
      /// new keywords.  This will only apply to primary renditions.
      /// </summary>
      public bool ReindexDocument { get; set; }

      /// <summary>
      /// This rendition pages are used to archive a rendition.
      /// </summary>
      public Rendition Rendition { get; set; }

      /// <summary>
      /// Flag used to indicate whether the document should be stored as a read only html document.
      /// </summary>
      public bool StoreAsReadOnlyHTML { get; set; }

      /// <summary>
      /// Specifies the storage type (i.e. high or low) you would like this document to be stored on.
      /// Storage Type is specified in the Document Viewer TAB.
      /// </summary>
      public StorageType StorageType { get; set; }

      /// <summary>
      /// This option will delete notes that are marked for delete after redaction has successfully been applied.
      /// </summary>
      public bool DeleteNotesAfterRedaction { get; set; }

      /// <summary>
      /// Whether or not unused page data associated with a rendition should be saved when a document is updated through Archive Document.
      /// </summary>
      public bool PreserveUnusedPageDataAfterOverwrite { get; set; }

      /// <summary>
      /// If not empty, this will store the geo locations to the archived document.
      /// </summary>
      public GeoLocationList GeoLocations { get; set; }

      /// <summary>
      /// A container for media stream data for a document (ex: video, audio). Can be null if the document does not have media data.
      /// </summary>
      public MediaStreamProperties MediaStreamProperties { get; set; }

      /// <summary>
      /// If set to true, tell storage handler to ignore rendering pages and collating thumbnails.
      /// This is primarily used with Text files with fonts that need to be rendered.
      /// If rendering pages are skipped this thumbs and default bitmaps will not be generated when they normally would have been.
      /// However, the default rendition will still get created and assigned.
      /// </summary>
      public bool IgnoreRendering { get; set; }
    }

    /// <summary>
    /// Batch Level Properties.
    /// </summary>
    public class DSPBatchProperties
    {
      internal DSPBatchProperties()
      {
        // Unspecified is the starting value, and it leaves the batch status to whatever rule
        // applies when no status is chosen.
        BatchStatus = BatchStatus.Unspecified;
        // Both flags start out true, so an opened batch is restored or transitioned unless the
        // caller turns them off.
        CloseBatch = true;
        TransitionBatch = true;
      }

      /// <summary>
      /// Creates a copy of the DSPBatchProperties object.
      /// </summary>
      public DSPBatchProperties Clone()
      {
        // Every member here is a value type, string or a single reference, so this shallow copy
        // shares only the ScanQueue object.
        return (DSPBatchProperties)MemberwiseClone();
      }

      /// <summary>
      /// This specifies that a batch for this document should be created.
      /// </summary>
      public bool CreateBatch { get; set; }

      /// <summary>
      /// If we're creating the batch, this specifies whether it should be locked immediately.
      /// </summary>
      public bool LockBatch { get; set; }

      /// <summary>
      /// If we're creating the batch, this specifies the scan queue to use.
      /// </summary>
      public ScanQueue ScanQueue { get; set; }

      /// <summary>
      /// If we're adding this document to an existing document, it's BatchID gets stored here.
      /// </summary>
      public long BatchID { get; set; }

      /// <summary>
      /// This either specifies the BatchStatus to use when creating a new batch, or the new BatchStatus for this document.
      /// </summary>
      public BatchStatus BatchStatus { get; set; }

      /// <summary>
      /// This specifies the name to use when creating a new batch, will be ignored for any existing batches.
      /// </summary>
      public string BatchName { get; set; }

      /// <summary>
      /// When a batch is opened, its status changes - if CloseBatch, the status is set back to closed if it isn't already or if TransitionBatch, the
      /// status will be set depending on the batchstatus property.
      /// </summary>
      public bool CloseBatch { get; set; }

      /// <summary>
      /// When a batch is opened, its status changes - if CloseBatch, the status is set back to closed if it isn't already or if TransitionBatch, the
      /// status will be set depending on the batchstatus property.
      /// </summary>
      public bool TransitionBatch { get; set; }

      /// <summary>
      /// Custom Batch Flags to use when creating new batches.  This value will be ignored for batches that already exist.
      /// </summary>
      public CustomBatchFlags CustomBatchFlags { get; set; }

    }

    /// <summary>
    /// These are the system level property values.
    /// </summary>
    public class DSPSystemProperties : IDocumentStorageSystemProperties
    {
      internal DSPSystemProperties()
      {
        // Logging and listener notification are on by default, and callers have to opt out of
        // them.
        AllowLogging = true;
        NotifyListeners = true;
        Extension = String.Empty;
        // Starts as an empty list, never null; Clone does not copy this list, so the original and
        // the copy add paths to the same list.
        FilePaths = new List<string>();
        PageCreationOptions = PageCreation.None;
        AdjustBlackAndWhite = true;
      }

      /// <summary>
      /// Creates a copy of the DSPSystemProperties object.
      /// </summary>
      public DSPSystemProperties Clone()
      {
        return (DSPSystemProperties)MemberwiseClone();
      }

      /// <summary>
      /// Specifies whether or not some logging is done.
      /// </summary>
      public bool AllowLogging { get; set; }

      /// <summary>
      /// Whether or not black should be adjusted to white.
      /// </summary>
      public bool AdjustBlackAndWhite { get; set; }

      /// <summary>
      /// Indicates whether or not listeners should be notified of the result of this call.
      /// </summary>
      public bool NotifyListeners { get; set; }

      /// <summary>
      /// Indicates whether or not keyword logging should be skipped
      /// </summary>
      public bool SkipKeywordLogging { get; set; }

      /// <summary>
      /// Indicates whether or not note add/change logging will be suspended.
      /// </summary>
      public bool SuspendNoteChangeLogging { get; set; }

      /// <summary>
      /// This is the diskgroup ID to store the document in.
      /// </summary>
      public long DiskgroupID { get; set; }

      /// <summary>
      /// This is the document date being archived.
      /// </summary>
      public DateTime? DocumentDate { get; set; }

      /// <summary>
      /// This is the original extension of the document being stored (it's helpful to supply it when passing raw data to document storage).
      /// </summary>
      public string Extension { get; set; }

      /// <summary>
      /// This is the paths of the files to store, accepts cached files and regular ones.
      /// </summary>
      public List<string> FilePaths { get; set; }

      /// <summary>
      /// This allows different options when creating a new page on disk group (compression, reoriention, etc).
      /// </summary>
      public PageCreation PageCreationOptions { get; set; }

      /// <summary>
      /// This is the filetype of the documents being stored.  If multiple, we assume all are the same filetype.
      /// </summary>
      public FileType FileType { get; set; }

      /// <summary>
      /// The interface setter casts to the concrete FileType, so any other IFileType implementation
      /// throws InvalidCastException.
      /// </summary>
      IFileType IDocumentStorageSystemProperties.FileType
      {
        get
        {
          return FileType;
        }
        set
        {
          FileType = (FileType)value;
        }
      }

      /// <summary>
      /// This is the institutionID for superuser to set the customer value on the document.
      /// </summary>
      public long? InstitutionIDForSuperUser { get; set; }

      /// <summary>
      /// This is the XML format ID for a page whose FileType is XML.
      /// </summary>
      public long XMLFormatID { get; set; }
    }

    /// <summary>
    /// Keyword Level Properties.
    /// </summary>
    public class DSPKeywordProperties : IDocumentStorageKeywordProperties
    {
      /// <summary>
      /// Creates a new instance with default values.
      /// </summary>
      public DSPKeywordProperties()
      {
        // These defaults make a new instance process, refresh and validate keywords and apply
        // document-type keywords with the None inherit style.
        DeleteInvalidKeywords = true;
        HiddenKeywordsAreExplicit = true;
        KeywordStorageValidationOptions = KeywordStorageValidationOptions.Default;
        KeywordTypes = new KeywordTypeList();
        KeywordInheritStyle = KeywordInheritStyle.None;
        ProcessKeywords = true;
        RefreshKeywords = true;
        ApplyDefaultKeywords = false;
        // An empty hash is the default for storage that is not driven by an eForm.
        RestrictedKeywordsHash = "";
        ProcessPostDataKeywords = true;
        ValidateHashedEFormData = true;
        StoreKeysetData = false;
        HashedKeywordDataOptions = HashedKeywordDataOptions.ItemData;
      }

      /// <summary>
      /// Creates a copy of the DSPKeywordProperties object.
      /// </summary>
      public DSPKeywordProperties Clone()
      {
        // This is a shallow copy, so the KeywordRecords, Keywords and KeywordTypes collections are
        // shared with the original.
        return (DSPKeywordProperties)MemberwiseClone();
      }

      /// <summary>
      /// This deprecated option is ignored.  Post data keyword values are always processed.
      /// </summary>
      public bool ProcessPostDataKeywords { get; set; }

      /// <summary>
      /// This option is ignored for software that does not report as eForms.
      /// When true, keyword values are validated using eform hash values.
      /// </summary>
      public bool ValidateHashedEFormData { get; set; }

      /// <summary>
      /// This flag is used to allow this class to allow this class to expand set keyword stats into their
      /// respective child keywords.
      /// </summary>
      public bool ExpandKeywordSets { get; set; }

      /// <summary>
      /// By setting these keyword storage validation options, you have control over how storing a document can be handled.
      /// By default, requirement validation is performed.
      /// </summary>
      public KeywordStorageValidationOptions KeywordStorageValidationOptions { get; set; }

      /// <summary>
      /// Keyword Records to add to the document, depending on <see cref="StorageOptions"/>, these records could entirely
      /// replace the existing keyword records on the document, or add to them.  <see cref="KeywordInheritStyle"/>
      /// controls whether or not the document types' keywords are applied to document
      /// </summary>
      public KeywordRecordList KeywordRecords { get; set; }

      /// <summary>
      /// Please use <see cref="KeywordRecords"/> instead.
      /// </summary>
      public KeywordList Keywords { get; set; }

      /// <summary>
      /// This provides an ability to explicitly store the given KeywordTypes for the file being archived.
      /// </summary>
      public KeywordTypeList KeywordTypes { get; set; }

      /// <summary>
      /// Controls how keyword values are determined when putting keywords on a document.
      /// </summary>
      public KeywordInheritStyle KeywordInheritStyle { get; set; }

      /// <summary>
      /// Flag used to indicate whether the keywords should be inherited from the document type and saved to the database.
      /// </summary>
      public bool ProcessKeywords { get; set; }

      /// <summary>
      /// Flag used to refresh the existing document's keywords if it has already been archived.  This is mostly useful
      /// when ProcessKeywords is false.
      /// </summary>
      public bool RefreshKeywords { get; set; }

      /// <summary>
      /// This option will delete any setting that holds NUMBER, YMEMO or CODE.  All these settings are for Medstream and they
      /// were deprecated in OnBase 15.  These options were moved off the DocType admin client (Creating Settings) and can no
      /// longer be set in the DB.  However in upgrade situations, these old invalid settings may show up on an item or doctype object.
      /// If an invalid setting is found, no attempt will be made to make it valid, and the default will be used.
      /// </summary>
      public bool DeleteInvalidKeywords { get; set; }

      /// <summary>
      /// This flag is used to check if the supplied (i.e. explicitly set keywords) are allowed to override Hidden keywords.
      /// if False, hidden keywords will be ignored whenever they're supplied in Document Storage properties.
      /// If no indication is provided this option is defaulted to True.
      /// </summary>
      public bool HiddenKeywordsAreExplicit { get; set; }

      /// <summary>
      /// This flag indicates whether or not missing keywords values should be filled with default values from the keyword types collection.
      /// </summary>
      public bool ApplyDefaultKeywords { get; set; }

      /// <summary>
      /// This flag indicates whether or not new keyset data should be created if it doesn't exist.
      /// </summary>
      public bool StoreKeysetData { get; set; }

      /// <summary>
      /// As of ERM 1.1, Restricted keywords are no longer stored in the document,
      /// they are supplied in post form collection at runtime.  Storage hander expects
      /// the eform to supply the hash value that is used when writing to the eform
      /// post form collection.
      /// </summary>
      public string RestrictedKeywordsHash { get; set; }

      /// <summary>
      /// By default the storage handler will validate hash values against ItemData table.  This option allows
      /// to validate keyword values against ItemDataBak table, which is used with ScanMarking.
      /// </summary>
      public HashedKeywordDataOptions HashedKeywordDataOptions { get; set; }
    }

    /// <summary>
    /// Page layout related properties.
    /// </summary>
    public class DSPPageLayoutProperties
    {
      internal DSPPageLayoutProperties()
      {
        // The page dictionaries are keyed by page (frame) number and start empty, which means no
        // rotation, flip or suppression is applied.
        PageRotations = new Dictionary<long, PageRotation>();
        PageSuppressions = new Dictionary<long, bool>();
        PageFlips = new Dictionary<long, PageFlip>();
        // -1 is the starting value for both of these: no page is deleted from the revision, and no
        // insertion point is given.
        PageToDeleteFromRevision = -1;
        InsertNewPageBeforePage = -1;
        // if we're moving rather than converting, we don't want the pages the have been removed from the source to get thrown away
        DeletePagesFromSourceRendition = false;
      }

      /// <summary>
      /// Creates a copy of the DSPPageLayoutProperties object.
      /// </summary>
      public DSPPageLayoutProperties Clone()
      {
        // This is a shallow copy, so the rotation, suppression and flip dictionaries and PageRange
        // are shared between the copy and the original.
        return (DSPPageLayoutProperties)MemberwiseClone();
      }

      /// <summary>
      /// This specifies how the image pages in the source page data may need to be flipped before being stored.
      /// Keys are page (frame) numbers, values are the page flip.  All pages are expected to be in the source.
      /// </summary>
      public Dictionary<long, PageFlip> PageFlips { get; set; }

      /// <summary>
      /// This is the range of pages to include in the new document / rendition.
      /// </summary>
      public PageRangeSet PageRange { get; set; }

      /// <summary>
      /// This is used when storing page durations.  It defines what section or interval of pages are covered by the page durations.  For now, storage handlers
      /// must honor this entirely - either all are specified (all page durations are being replaced for these sections), or none, no partial.
      /// None means always show.
      /// </summary>
      public PageSectionExtent PageSectionExtent { get; set; }

      /// <summary>
      /// This is used when storing files.
      /// </summary>
      public long Offset { get; set; }

      /// <summary>
      /// This is used when storing files.
      /// </summary>
      public long Size { get; set; }

      /// <summary>
      /// This is used when storing files.
      /// </summary>
      public long PageCount { get; set; }

      /// <summary>
      /// Keys are page (frame) numbers, values are the page rotation.  All pages are expected to be in the source.
      /// </summary>
      public Dictionary<long, PageRotation> PageRotations { get; set; }

      /// <summary>
      /// This is used when creating a new revision from an existing revision and deleting a page.
      /// </summary>
      public long PageToDeleteFromRevision { get; set; }

      /// <summary>
      /// This tells document storage where the new page data will come from.
      /// </summary>
      public string SourcePage { get; set; }

      /// <summary>
      /// This is used when storing a page into an existing rendition (not creating a new revision).
      /// </summary>
      public long InsertNewPageBeforePage { get; set; }

      /// <summary>
      /// This tells whether or not there is color data in the page data supplied to document storage.
      /// </summary>
      public bool UseColor { get; set; }

      /// <summary>
      /// Storage handlers are responsible for deleting pages from source rendition when a new revision is being created.
      /// </summary>
      public bool DeletePagesFromSourceRendition { get; set; }

      /// <summary>
      /// This tells the storage handler which pages to suppress.
      /// The Keys are page (frame) numbers, values are a boolean of whether the page should be suppressed.  
      /// All pages are expected to be in the source.
      /// </summary>
      public Dictionary<long, bool> PageSuppressions { get; set; }
    }
  }
}
