using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Text;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types.Emit;
using SystemDocumentTypes = Meldanix.Common.Core.SystemDocumentTypes;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using WorkItemType = Meldanix.Workflow.WorkItemType;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// A DocumentType is a grouping of documents of a particular type that 
    /// share a common format. A DocumentType has a set of zero or more 
    /// KeywordTypes that can be associated with Keyword objects.  A 
    /// DocumentType also grants security to documents that fit its type.
    /// </summary>
    [ElementClass(ElementSerialization.Element)]
    public sealed class DocumentType : CoreDataObjectContainerDataSourceBased< doctype >,
        IKeywordTypeContainer, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName,
        ICascadingDataSetSupported, IAutoNameStringLocalized, IDocumentTypeDataObject, ICoreDataObject,
        IDocumentType, ICoreObject, INameLocalized, IWorkItemTypeClass, ILockable
    {
        #region DisplayFlags enum

        /// <summary>
        /// Internal flags used for document type display settings.
        /// </summary>
        [Flags]
        public enum DisplayFlags : long
        {
            /// <summary>
            /// If present, thumbnail pages will be automatically displayed when page icons are clicked.
            /// </summary>
            Thumbnails = 1,

            /// <summary>
            /// If present, greenbar image will be displayed.
            /// </summary>
            GreenBar = 2,

            /// <summary>
            /// If present, overlays will be displayed.
            /// </summary>
            Overlay = 4,

            /// <summary>
            /// If present, overlays will only be displayed on the first page.
            /// </summary>
            OverlayFirst = 8,

            /// <summary>
            /// If there is no thumbail cache that is explicitly 
            /// stated in the drape configuration, display the 
            /// smallest cached page as the page's thumbnail.
            /// </summary>
            ForceThumbnailCaching = 16,

            /// <summary>
            /// When only one page matches a Multi-Instance Keyword Group, auto expand the group in search results.
            /// </summary>
            AutoExpandMIKG = 32,

            /// <summary> If present, the document type will be forced to display text renditions when own </summary>
            BypassFullTextRendition = 64,

            /// <summary>
            /// If present, the document type will atempt to use form feeds to determine what pages have text and not use them for full text
            /// </summary>
            UseFormFeedsForPageCalculation = 128
        }

        #endregion

        #region Flags enum

        /// <summary>
        /// Internal flags used for document type level settings.
        /// </summary>
        [Flags]
        public enum Flags : long
        {
            /// <summary> Mask to filter on only flag values. </summary>
            MASK_FLAGS = 255,

            /// <summary>
            /// If present, the documents of this type are cacheable.
            /// </summary>
            Cacheable = 1,

            /// <summary>
            /// If present, the keywords of the documents of this doc type are not
            /// editable.
            /// </summary>
            DisableKeywordEditing = 2,

            /// <summary> Tells the GWR clients to not allow a query to be
            /// executed without a date or keyword, pass none to disable.</summary>
            QueryNoWarning = 4,

            /// <summary> Tells the GWR clients to display a warning about the
            /// query being to broad, but to allow it to run.</summary>
            QueryRunWarning = 8,

            /// <summary> Tells the GWR clients to display a warning about the
            /// query being to broad, and to not allow the query to run.</summary>
            QueryCancelWarning = 16,

            /// <summary> Tells the GWR clients to require a date, pass none to
            /// disable.</summary>
            QueryDateWarning = 32,

            /// <summary> Tells the GWR clients to require a keyword if a blank
            /// date is passed.</summary>
            QueryKeywordWarning = 64,

            /// <summary>
            /// Mask to filter on only sort flags.
            /// </summary>
            MASK_SORTFLAGS = 3840,

            /// <summary>
            /// Sort the results by date (descending order), default.
            /// </summary>
            SortDateDescending = 0,

            /// <summary>
            /// Sort the results by date (ascending order).
            /// </summary>
            SortDateAscending = 256,

            /// <summary>
            /// Sort the results by OnBase Document ID (descending order).
            /// </summary>
            SortHandleDescending = 512,

            /// <summary>
            /// Sort the results by OnBase Document ID (ascending order).
            /// </summary>
            SortHandleAscending = 768,

            /// <summary>
            /// Sort the results by none.
            /// </summary>
            SortNone = 1024,

            /// <summary> Mask used to filter document retention settings </summary>
            MASK_DOCRETENTION = 61440,

            /// <summary> Mask used to filter document retention types </summary>
            MASK_DOCRETENTIONTYPES = 12288,

            MASK_FUTURE_FLAGS = 983040,

            /// <summary>
            /// Indicates that the document type may utilized markups.
            /// </summary>
            AllowMarkups = 65536,

            /// <summary>
            /// Indicates that the diskgroup of revisions of this document type
            /// will be migrated.
            /// </summary>
            MigrateDiskGroup = 131072,

            /// <summary>
            /// Allows full page redactions on bitmaps to be saved on a revision.
            /// </summary>
            AllowRedactBitmaps = (1 << 18),

            /// <summary>
            /// Directs the Compound Document Property Query Evaluator to
            /// use specifically set document properties. This setting
            /// suggests that the query should be run against all all
            /// types of docs, but this item should be checked. NOTE: If this property is
            /// checked, the CDPQ_QT_GENERATED query type will be skipped.
            /// </summary>
            CheckCompoundDocProp = (1 << 19),

            /// <summary>
            /// If present, prompts for electronic form document type when creating a billing sheet
            /// </summary>
            [Obsolete("DEPRECATED in OnBase 12.0. Please use 'EFormNoCreate'.", false)]
            NoPromptCreateNewEForm = (1 << 20),

            /// <summary>
            /// If present when one MIKG matches a query, other keywords of the query should match another document rather than restricting the entire Multi-Instance Keyword Group.
            /// </summary>
            AllMIKGKeywordsRequired = (1 << 21),

            /// <summary>
            /// Directs the Virtual Printer to respect the custom file
            /// type as defined in the document type of the Virtual
            /// Printer.
            /// </summary>
            RespectCustomFileType = (1 << 23),

            /// <summary>
            /// Prohibit the creation of Electronic Forms for documents
            /// of this type.
            /// </summary>
            EFormNoCreate = (1 << 25),

            /// <summary> Dual Signature </summary>
            DualSignature = (1 << 22),

            /// <summary>
            /// If present, this document type will be available for
            /// Document Transfer
            /// </summary>
            DocumentTransferEnabled = (1 << 24),

            /// <summary>
            /// Mask used to filter storage flags.
            /// </summary>
            MASK_STORAGEFLAGS = -268435456,

            /// <summary>
            /// Indicates that the type should store page references, if possible,
            /// in addition to its default structure.
            /// </summary>
            /// <remarks>
            /// Use this flag to enable page-level security, with the Extended PAS Provider on page 1.
            /// </remarks>
            StorePageReferences = (1 << 28),

            /// <summary>
            /// If present, the document type will have a column index created
            /// and indexes will be placed on those columns.
            /// </summary>
            ColumnIndex = (1 << 29),

            /// <summary>
            /// If set to true, make keyword based XML style sheets. DEFAULT -> FALSE
            /// </summary>
            KeywordXML = (1 << 30),

            /// <summary>
            /// If set to true, GeoLocationKeywords exist.
            /// </summary>
            GeolocationEnabled = (1 << 31)
        }

        #endregion

        #region Flags2 enum

        /// <summary>
        /// Internal flags used for document type heirarchial-level settings.
        /// </summary>
        [Flags]
        public enum Flags2 : long
        {
            /// <summary>
            /// Instructs that suppression of document full text renditions should be possible to be overridden with the DisplayLatest Image Serving parameter.
            /// </summary>
            BypassFullTextRenditionShowLatestAllowed =  1 ,

            /// <summary>
            /// If true, clients such as the QDP will send Object notifications
            /// to the cavion server
            /// </summary>
            [Obsolete("DEPRECATED in OnBase 11")]
            SendCavionNotification = 2,

            /// <summary>
            /// If true, OnBase scripts will be enabled on the document type.
            /// DEFAULT -> FALSE
            /// </summary>
            EnableScriptsOnDocumentType = 4,
            /// <summary>  If true, Policy Center will be used to determine the retention of document types DEFAULT -> FALSE</summary>
            PolicyCenterRetention = 8,
        }

        #endregion

        #region DefaultSortOrder enum

        /// <summary>
        /// The default sort order of documents of this type when they are 
        /// queried or searched for.
        /// </summary>
        public enum DefaultSortOrder : long
        {
            /// <summary>
            /// Don't sort the documents by default.
            /// </summary>
            SortNone = 1,

            /// <summary>
            /// Sort documents in ascending DocumentID order by default.
            /// </summary>
            SortDocumentIDAscending = 2,

            /// <summary>
            /// Sort documents in descending DocumentID order by default.
            /// </summary>
            SortDocumentIDDescending = 3,

            /// <summary>
            /// Sort documents in ascending date order by default.
            /// </summary>
            SortDateAscending = 4,

            /// <summary>
            /// Sort documents in descending date order by default.
            /// </summary>
            SortDateDescending = 5,
            SortNameAscending = 6,
            SortNameDescending = 7,
        }

        #endregion

        #region QueryWarningLevel enum

        /// <summary>
        /// A warning level indication for the GWR that will determine if a
        /// query is allowed to run depending on the search criteria. 
        /// </summary>
        public enum QueryWarningLevel : long
        {
            /// <summary>Uninitialized enumeration value.</summary>
            Uninitialized = -1,

            /// <summary>
            /// No special handling will be performed for the query.  The
            /// query may execute as defined by the QueryType.
            /// </summary>
            WarnNone = 0,

            /// <summary>
            /// If no date AND no keyword was passed by the user, a warning will
            /// appear that the query is large.  The query will be allowed to
            /// execute regardless of the query user input.
            /// </summary>
            WarnAndRunEitherDateOrKeywordRequired,

            /// <summary>
            /// If no date is passed by the user, a warning will
            /// appear that the query is large.  The query will be allowed to
            /// execute.
            /// </summary>
            WarnAndRunDateRequired,

            /// <summary>
            /// If no keyword is passed by the user, a warning will
            /// appear that the query is large.  The query will be allowed to
            /// execute.
            /// </summary>
            WarnAndRunKeywordRequired,

            /// <summary>
            /// If no date AND no keyword are passed by the user, a warning will
            /// appear that the query is large.  The query will be allowed to
            /// execute.
            /// </summary>
            WarnAndRunBothDateAndKeywordRequired,

            /// <summary>
            /// If no date AND no keyword was passed by the user, a warning will
            /// appear that the query is large.  The query will be cancelled.
            /// </summary>
            WarnAndCancelEitherDateOrKeywordRequired,

            /// <summary>
            /// If no date is passed by the user, a warning will
            /// appear that the query is large.  The query will be cancelled.
            /// </summary>
            WarnAndCancelDateRequired,

            /// <summary>
            /// If no keyword is passed by the user, a warning will
            /// appear that the query is large.  The query will be cancelled.
            /// </summary>
            WarnAndCancelKeywordRequired,

            /// <summary>
            /// If no date AND no keyword was passed by the user, a warning will
            /// appear that the query is large.  The query will be cancelled.
            /// </summary>
            WarnAndCancelBothDateAndKeywordRequired,
            BothRequired = 9,
            CancelDateRequired = 10,
            CancelEitherKeywordOrDate = 11,
            CancelKeywordAndDateRequired = 12,
            CancelKeywordRequired = 13,
            DateAndKeywordRequired = 14,
            DateOrKeywordRequired = 15,
            DateRequired = 16,
            DateRequiredOneRequired = 17,
            KeywordRequired = 18,
            KeywordRequiredOneRequired = 19,
            None = 20,
            OneOfTwoRequired = 21,
            WarnDateRequired = 22,
            WarnEitherKeywordOrDate = 23,
            WarnKeywordAndDateRequired = 24,
            WarnKeywordRequired = 25,
            // The mobile custom query module's names: the levels that cancel a query missing its
            // date or keywords, and those that only warn.
            EitherDateOrKeywordRequired = WarnAndCancelEitherDateOrKeywordRequired,
            BothDateAndKeywordRequired = WarnAndCancelBothDateAndKeywordRequired,
            DateRequiredWarning = WarnAndRunDateRequired,
            KeywordRequiredWarning = WarnAndRunKeywordRequired,
            EitherDateOrKeywordRequiredWarning = WarnAndRunEitherDateOrKeywordRequired,
            // The Canvas document query's names.
            DateOnlyWarn = WarnAndRunDateRequired,
            KeywordOnlyWarn = WarnAndRunKeywordRequired,
            EitherWarn = WarnAndRunEitherDateOrKeywordRequired,
            BothWarn = WarnAndRunBothDateAndKeywordRequired,
            DateOnlyCancel = WarnAndCancelDateRequired,
            KeywordOnlyCancel = WarnAndCancelKeywordRequired,
            EitherCancel = WarnAndCancelEitherDateOrKeywordRequired,
            BothCancel = WarnAndCancelBothDateAndKeywordRequired,
            BothDateAndKeywordRequiredWarning = WarnAndRunBothDateAndKeywordRequired,
        }

        #endregion

        #region RedactionType enum

        /// <summary>
        /// Used to tell the redaction client how to redact documents of this type
        /// </summary>
        public enum RedactionType : long
        {
            /// <summary> Special enum value that should be used to default value
            /// for when the RedactionType hasn't been initialized yet. </summary>
            RedactionNotInitialized = -2,

            /// <summary> Special enum value that should be used to indicate the
            /// Redaction client will make a new revision of document type when
            /// redacting </summary>
            RedactionRevision = -1,

            /// <summary> Special enum value that should be used to indicate the
            /// Redaction client will not redact documents of this type </summary>
            RedactionNotConfigured = 0,
        }

        #endregion

        #region RetentionFlags enum

        /// <summary>
        /// Retention bits stored in the document type flags.
        /// </summary>
        private enum RetentionFlags : long
        {
            /// <summary>
            /// These values are the bits inside Flags.MASK_DOCRETENTION (61440). Bits 4096 and 8192
            /// encode the type, with Permanent being both set. Bits 16384 and 32768 encode the
            /// source.
            /// </summary>
            None = 0,
            Static = 4096,
            Dynamic = 8192,
            Permanent = 12288,
            DateStored = 16384,
            Keyword = 32768,
        }

        #endregion

        private const string DEFAULT_DOCUMENTTYPE_AUTONAME = "%N - %D2";

        #region Fields

        private Lazy<KeywordTypeList> _keywordTypes;
        private Lazy<KeywordTypeList> _autoDisplayKeywordTypes;
        private Lazy<KeywordRecordTypeList> _keywordRecordTypes;
        private Lazy<DocumentTypeOptions> _options;
        private Lazy<long> _redactedDocumentTypeID;
        private Lazy<FileType> _fileType;
        private Lazy<CascadingDataSetInfoList> _cdsList;
        private Lazy<bool> _autoNameContainsRealTimeDate;
        private Lazy<bool> _printTitleContainsRealTimeDate;
        private Lazy<CrossReferenceInfoList> _standardCrossReferences;
        private Lazy<CrossReferenceTemplateInfoList> _templateCrossReferences;
        private Lazy<KeysetList> _autoFillKeysets;
        private Lazy<CrossReferenceTokenList> _crossReferenceSortTokens;
        private Lazy<CrossReferenceTokenList> _crossReferenceDisplayTokens;
        private Lazy<List<FileTypes>> _allowedFileTypes;
        private Lazy<TextMaskList> _textMasks;
        private Lazy<KeywordTypeList> _geoLocationKeywordTypes;
        private Lazy<IReadOnlyDictionary<long, long>> _institutionRevisionMap;
        private DocumentTypeMergeItemList _documentTypeMergeItems;
        private Lazy<KeywordTypeList> _hiddenKeywordTypes;
        private Lazy<KeywordTypeList> _readOnlyKeywordTypes;
        private Lazy<KeywordTypeList> _securityMaskedKeywordTypes;

        /// <summary>
        /// Guarded by locking on the dictionary itself in GetXmlStyleSheets.
        /// </summary>
        private Dictionary<long, XmlStyleSheetList> _xmlStyleSheetsByDocumentTypeRevision = new Dictionary<long, XmlStyleSheetList>();
        private object _documentTypeMergeItemsLock = new object();

        #endregion

        #region AutoNameString getters and private methods

        /// <summary>
        /// Name indicated as the Unindexed Document Type in the database.
        /// </summary>
        private static string _unindexedDocumentTypeName
        {
            get
            { return Strings.GetString("STR_RC_UNINDEXED_DOCUMENTTYPE"); }
        }

        /// <summary>
        /// Name for Unindexed Documents.
        /// </summary>
        private static string _unindexedDocumentName
        {
            get
            { return Strings.GetString("STR_RC_UNINDEXED_DOCUMENT"); }
        }

        #endregion

        

        #region Ctors (3)

        /// <summary>
        /// Default constructor for this class. Required by the serializer.
        /// DO NOT USE!
        /// </summary>
        [Obsolete("Do not use", true)]
        public DocumentType()
        {
            initLazyFields();
        }

        /// <summary>
        /// Initializes a new instance of the DocumentType class.
        /// </summary>
        public DocumentType(string dataSourceName)
        {
            DataSourceName = dataSourceName;
            initLazyFields();
        }

        /// <summary>
        /// Initialize lazy field instances 
        /// </summary>
        private void initLazyFields()
        {
            // Every list is built on first use and then held for the life of the instance, so
            // later changes in the database are not seen by this instance.
            _keywordTypes = new Lazy<KeywordTypeList>( initKeywordTypes );
            _autoDisplayKeywordTypes = new Lazy<KeywordTypeList>( initAutoDisplayKeywordTypes );
            _keywordRecordTypes = new Lazy<KeywordRecordTypeList>( initKeywordRecordTypes );
            _options = new Lazy<DocumentTypeOptions>( initOptions );
            _redactedDocumentTypeID = new Lazy<long>( initRedactedDocumentTypeID );
            _fileType = new Lazy<FileType>( initFileType );
            _cdsList = new Lazy<CascadingDataSetInfoList>( initCascadingDataSetInfos );
            _autoNameContainsRealTimeDate = new Lazy<bool>( initAutoNameContainsRealTimeDate );
            _printTitleContainsRealTimeDate = new Lazy<bool>( initPrintTitleContainsRealTimeDate );
            _standardCrossReferences = new Lazy<CrossReferenceInfoList>( initCrossReferenceStandardInformation );
            _templateCrossReferences = new Lazy<CrossReferenceTemplateInfoList>( initCrossReferenceTemplateInformation );
            _autoFillKeysets = new Lazy<KeysetList>( initAutoFillKeysets );
            _crossReferenceSortTokens = new Lazy<CrossReferenceTokenList>( initCrossReferenceSortTokens );
            _crossReferenceDisplayTokens = new Lazy<CrossReferenceTokenList>( initCrossReferenceDisplayTokens );
            _allowedFileTypes = new Lazy<List<FileTypes>>( initAllowedFileTypes );
            _textMasks = new Lazy<TextMaskList>( initTextMasks );
            _geoLocationKeywordTypes = new Lazy<KeywordTypeList>( initGeoLocationKeywordTypes );
            _institutionRevisionMap = new Lazy<IReadOnlyDictionary<long, long>>( initInstitutionRevisionMap );
            _hiddenKeywordTypes = new Lazy<KeywordTypeList>( initHiddenKeywordTypes );
            _readOnlyKeywordTypes = new Lazy<KeywordTypeList>( initReadOnlyKeywordTypes );
            _securityMaskedKeywordTypes = new Lazy<KeywordTypeList>( initSecurityMaskedKeywordTypes );
        }
        #endregion

        #region Methods (15)

        /// <summary>
        /// Gets the "Unindexed" doc type.
        /// </summary>
        /// <param name="session">The session in which the unindexed doc type
        ///  will be accessed.</param>
        public static DocumentType GetUnindexedDocumentType( Session session )
        {
            return GetSystemDocumentType( session.DataSourceName, SystemDocumentTypes.Unindexed );
        }

        /// <summary>
        /// Gets a system document type from its enumeration reference.
        /// </summary>
        /// <param name="datasourceName">The datasource to retrieve the systemtype from.</param>
        /// <param name="type">The system document type value to get.</param>
        public static DocumentType GetSystemDocumentType( string datasourceName, SystemDocumentTypes type )
        {
            DocumentType docType;
            if( getSystemDocumentTypes( datasourceName ).TryGetValue( type, out docType ) )
                return docType;

            return null;
        }

        /// <summary>
        /// Gets a system document type enumeration from the doctype object.
        /// </summary>
        /// <param name="datasourceName">The datasource to retrieve the systemtype from.</param>
        /// <param name="dt">The doctype to retrieve the system document type enum from.</param>
        public static SystemDocumentTypes? GetSystemDocumentTypeEnumeration( string datasourceName, DocumentType dt )
        {
            SystemDocumentTypes type;
            if( getSystemDocumentTypes( datasourceName ).TryGetValue( dt, out type ) )
                return type;

            return null;
        }

        /// <summary>
        ///  Attempts to create a system document type. 
        /// </summary>
        /// <param name="session">Current session containing the datasource 
        /// name that will be used</param>
        /// <param name="documentTypeName">Name of the document type to create</param>
        /// <param name="type">System document type enum to get the document 
        /// type reference from</param>
        /// <param name="fileType">File type under which to create the document 
        /// type</param>
        /// <param name="docType">Document type that was created if it already 
        /// exists</param>
        /// <returns>True if the document type was created or was found</returns>
        public static bool TryCreateSystemDocumentType( Session session, string documentTypeName, SystemDocumentTypes type, FileTypes fileType, out DocumentType docType )
        {
            bool success = false;
            docType = null;
            var lm = new LockManager( session );
            var dt = new DocumentType( session.DataSourceName );
            LockableItem li = null;
            try
            {
                // The system type is looked up or created only while holding the document type
                // lock. That lock is taken on a new, unsaved instance, so its key comes from the
                // default ID.
                if( lm.TryLock( new LockableItem( session, dt ), out li ) && li.LockStatus == LockStatus.LockAcquired )
                {
                    // The cached dictionary is checked first. After that the database is checked
                    // by type, then by name, and only then is a new type created.
                    if( getSystemDocumentTypes( session.DataSourceName ).ContainsKey( type ) )
                    {
                        docType = getSystemDocumentTypes( session.DataSourceName )[type];
                        success = true;
                    }
                    else
                    {
                        var dataaccess = new DocumentTypeDataAccess( session.DataSourceName );
                        bool nameExists;
                        if( dataaccess.TryGetSysDocType( type, documentTypeName, out docType, out nameExists ) )
                        {
                            getSystemDocumentTypes( session.DataSourceName ).Add( ( long ) type, docType );
                            success = true;
                        }
                        else if( !nameExists )
                        {
                            docType = dataaccess.CreateSystemDocumentType( documentTypeName, ( long ) fileType, ( long ) type );
                            if( docType != null )
                            {
                                getSystemDocumentTypes( session.DataSourceName ).Add( ( long ) type, docType );
                                success = true;
                            }
                        }
                        else
                            ErrorViewerWriter.WriteMessage( "Failed to create Document Type \"" + documentTypeName +
                                                            "\" because the name already exists" );
                    }
                }

            }
            finally
            {
                // The lock is released only if it was actually acquired. A failed TryLock leaves
                // li either null or not acquired.
                if( li != null && li.LockStatus == LockStatus.LockAcquired )
                    lm.Unlock( li );
            }
            return success;
        }

        /// <summary>
        /// Attempts to assign the passed KeywordType to the DocumentType.
        /// </summary>
        /// <param name="session">Session to perform the action in.</param>
        /// <param name="dt">DocumentType to add the KeywordType to.</param>
        /// <param name="kt">KeywordType to add..</param>
        /// <returns>True if the operation succeeded.</returns>
        public static bool TryAssignKeywordTypeToDocumentType( Session session, DocumentType dt, KeywordType kt )
        {
            // success starts as false, so the method returns false when the lock fails, when
            // the keyword type is already assigned, or when the insert fails.
            bool success = false;
            var lm = new LockManager( session );
            LockableItem li = null;
            try
            {
                if( lm.TryLock( new LockableItem( session, dt ), out li ) )
                {
                    bool found = false;
                    foreach( KeywordType key in dt.KeywordTypes )
                        if( key.ID == kt.ID )
                        {
                            found = true;
                            break;
                        }

                    if( !found )
                    {
                        var ditk = new itemtypexkeyword();
                        ditk.itemtypenum = dt.ID;
                        ditk.keytypenum = kt.ID;
                        // The sequence number is the current count, so the new keyword type is
                        // placed after the existing ones.
                        ditk.seqnum = dt.KeywordTypes.Count;
                        var dataaccess = new DocumentTypeDataAccess( session );
                        //if inserted into the database, add to local cache as well
                        if( dataaccess.Insert( ditk ) )
                        {
                            dt.KeywordTypes.Add( kt );
                            success = true;
                        }
                    }
                }
            }
            finally
            {
                if( li != null && li.LockStatus == LockStatus.LockAcquired )
                    lm.TryUnlock( li );
            }

            return success;
        }

        /// <summary>
        /// Gets the cached system document types of a datasource.
        /// </summary>
        private static SystemDocumentTypeDictionary getSystemDocumentTypes( string datasourceName )
        {
            Guard.StringIsNotNullOrEmpty( datasourceName, "datasourceName" );
            return CoreUtility.GetDatasourceCollection<SystemDocumentTypeDictionary>( datasourceName,
                new DatasourceLoader<SystemDocumentTypeDictionary>( dsn => loadSystemDocumentTypes( dsn ) ),
                CacheKey.DocumentType );
        }

        /// <summary>
        /// Loads the system document types of a datasource.
        /// </summary>
        private static SystemDocumentTypeDictionary loadSystemDocumentTypes( string datasourceName )
        {
            var systemTypes = new SystemDocumentTypeDictionary();
            DocumentTypeList docTypes = GetDocumentTypes( datasourceName );

            foreach( DocumentType dt in docTypes )
            {
                // IDs below 101 are treated as system document types and are keyed by their own
                // ID.
                if( dt.ID < 101 )
                    systemTypes.Add( dt.ID, dt );
            }

            var dataAccess = new DocumentTypeDataAccess( datasourceName );
            // Rows in the system document type table add further entries keyed by their field
            // number. Rows whose document type is not loaded are skipped.
            foreach( sysdoctype sysType in dataAccess.GetSysDocTypes() )
            {
                DocumentType dt = docTypes.Find( sysType.itemtypenum );
                if( dt != null )
                    systemTypes.Add( sysType.fieldnum, dt );
            }

            return systemTypes;
        }

        /// <summary>
        /// Gets all document types of a datasource, including the unindexed document type.
        /// </summary>
        public static DocumentTypeList GetDocumentTypes( string datasourceName )
        {
            return CoreUtility.GetDatasourceCollection<DocumentTypeList>( datasourceName,
                new DatasourceLoader<DocumentTypeList>( dsn => loadDocumentTypes( dsn ) ),
                CacheKey.DocTypeList );
        }

        /// <summary>
        /// Loads the document types of a datasource and adds the unindexed document type.
        /// </summary>
        private static DocumentTypeList loadDocumentTypes( string datasourceName )
        {
            var dataAccess = new DocumentTypeDataAccess( datasourceName );
            DocumentTypeList docTypes = dataAccess.GetDocumentTypes();

            // The unindexed type is never stored in the database. It is made here with ID 0 and
            // file type 1 and is added to every data source list.
            var unindexed = new DocumentType( datasourceName );
            unindexed.Name = _unindexedDocumentTypeName;
            unindexed.AutoNameString = _unindexedDocumentName;
            unindexed.FileTypeID = 1;
            unindexed.ID = 0;

            docTypes.Add( unindexed );
            // The list is sorted after the unindexed entry is added, so that entry falls in name
            // order rather than at the end.
            docTypes.SortByName();
            return docTypes;
        }

        /// <summary>
        /// Gets the document types available to the session user.
        /// </summary>
        public static DocumentTypeList GetDocumentTypes( Session session )
        {
            return CoreUtility.GetSessionCollection<DocumentTypeList>( session,
                new SessionLoader<DocumentTypeList>( s => loadDocumentTypes( s ) ),
                CacheKey.DocTypeList );
        }

        /// <summary>
        /// Loads the document types available to the session user.
        /// </summary>
        private static DocumentTypeList loadDocumentTypes( Session session )
        {
            DocumentTypeList allDocTypes = GetDocumentTypes( session.DataSourceName );
            // The session list is the data source list filtered to the types the user can access.
            return User.LoadAndGetUserDocumentTypes( session, allDocTypes );
        }

        /// <summary>
        /// Gets a document type available to the session user by its ID.
        /// </summary>
        public static DocumentType FromID( Session session, long documentTypeId )
        {
            return GetDocumentTypes( session ).Find( documentTypeId );
        }

        /// <summary>
        /// Gets a document type of a datasource by its ID.
        /// </summary>
        public static DocumentType FromID( string datasource, long documentTypeId )
        {
            return GetDocumentTypes( datasource ).Find( documentTypeId );
        }

        #endregion

        #region RetentionControl

        /// <summary>
        /// <para>The options dictate various changes to DocType behaviors.  If
        /// a new DocumentTypeOption is added, just add a getter into
        /// this class</para>
        /// </summary>
        public class DocumentTypeOptions : IDocumentTypeOptions
        {
            #region Ctors (1)

            private DocumentType _documentType;

            internal DocumentTypeOptions( DocumentType documentType )
            {
                _documentType = documentType;
            }

            #endregion Ctors

            #region Methods

            /// Normalized properties.

            /// <summary>
            /// Allows for the creation of redaction bitmaps, when redacting documents of this type.
            /// </summary>
            public bool AllowRedactBitmaps
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags,
                        Flags.AllowRedactBitmaps );

                }
            }

            /// <summary>
            /// Used on GWR clients to determine if pages of a
            /// document are automatically displayed after the document is
            /// displayed
            /// </summary>
            public bool AutoDisplayThumbnails
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                                _documentType.dataObject.displaythumbs, DisplayFlags.Thumbnails );
                }
            }

            /// <summary>
            /// Used on GWR client to determine if the el-cheapo greenbar
            /// 
            /// is auto displayed after the document is displayed.
            /// 
            /// 
            /// </summary>
            public bool AutoDisplayGreenBar
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                                _documentType.dataObject.displaythumbs, DisplayFlags.GreenBar );
                }
            }

            /// <summary>
            /// Used on GWR client to determine if the overlay is auto 
            /// 
            /// displayed only on first page of a image doc.  If set to false
            /// 
            /// overlay will be displayed along with every page of the image
            /// 
            /// doc.  This option has no effect if overlay option is not set
            /// 
            /// to true.
            /// 
            /// </summary>
            public bool AutoDisplayOverlayOnFirstPageOnly
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                                _documentType.dataObject.displaythumbs, DisplayFlags.OverlayFirst );
                }
            }

            /// <summary> Whether pages may be appended to a revision. </summary>
            public bool AllowAppendingPages
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.AllowAppendingPages );
                }
            }

            /// <summary>
            /// Allows for the creation of markups, when markup editing a document of this type.
            /// </summary>
            public bool AllowMarkups
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags, Flags.AllowMarkups );
                }
            }

            /// <summary>
            /// Allows persistent check out on documents of this type.  If false,
            /// persistent check out will be overridden, even if the user has that
            /// privilege.
            /// </summary>
            public bool AllowPersistentCheckout
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.AllowPersistentCheckout );
                }
            }

            /// <summary>
            /// Allows the creation of revisions for documents with this document
            /// type
            /// </summary>
            public bool AllowVersioning
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.AllowVersioning );
                }
            }

            /// <summary>
            /// If this flag is set ie TRUE, the Version 2 and up OLDIColor scanning
            /// drivers will always save the scanned document as a new document rather
            /// than querying the user if it should be versioned or not.
            /// </summary>
            public bool AssumeNewRevision
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.AssumeNewRevision );
                }
            }

            /// <summary> <see cref="DisplayFlags.AutoExpandMIKG"/> </summary>
            public bool AutoExpandMIKG
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.displaythumbs, DisplayFlags.AutoExpandMIKG );
                }
            }

            /// <summary> If present, the document type will be forced to
            /// display text renditions when our images are not found. </summary>
            public bool BypassFullTextRendition
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.displaythumbs, DisplayFlags.BypassFullTextRendition );
                }
            }

            /// <summary>
            /// Indicates that attempts to override suppression of full text renditions should be allowed.
            /// </summary>
            public bool BypassFullTextRenditionShowLatestAllowed
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags2, Flags2.BypassFullTextRenditionShowLatestAllowed );
                }
            }

            /// <summary> If present, the documents of this document type are
            /// allowed to be cached. </summary>
            public bool Cacheable
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                    _documentType.dataObject.itemtypeflags, Flags.Cacheable );
                }
            }

            /// <summary>
            /// If present, the document type will have a column index created
            /// and indexes will be placed on those columns.
            /// </summary>
            public bool ColumnIndex
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags, Flags.ColumnIndex );
                }
            }


            /// <summary>
            /// Indicates that the document should not create a new version.
            /// </summary>
            public bool CreateNewDocument
            {
                get
                {
                    // This returns the inverse of the stored CreateNewDocument bit, so a set bit
                    // means false here.
                    return !FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.CreateNewDocument );
                }
            }

            /// <summary> Whether keyword editing is allowed. </summary>
            public bool DisableKeywordEditing
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                       _documentType.dataObject.itemtypeflags, Flags.DisableKeywordEditing );
                }
            }

            /// <summary>
            /// Specifies that comments should be disabled in cases where we're forcing comments on a revision.
            /// </summary>
            public bool DisableComments
            {
                get
                {
                    return FlagUtility.IsFlagSet(_documentType.dataObject.isdocrevisionable, RevisionFlags.DisableComments);
                }
            }

            /// <summary>
            /// The current revision's rendition file should be removed when
            /// any revision is created.
            /// </summary>
            public bool DeleteOriginalRendition
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.DeleteOriginalRendition );
                }
            }

            /// <summary>
            /// The GWR should display a message if the document is locked by
            /// the user or someone else.
            /// </summary>
            public bool DisplayDocumentLockMessage
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.DisplayDocumentLockMessage );
                }
            }

            /// <summary> The default sort. </summary>
            public DefaultSortOrder DefaultSort
            {
                get
                {
                    //we only want to compare the bits that actually contain the sort flags and nothing else
                    Flags flags = ( Flags )( _documentType.dataObject.itemtypeflags & ( long? )Flags.MASK_SORTFLAGS );

                    switch( flags )
                    {
                        case Flags.SortDateDescending:
                            return DefaultSortOrder.SortDateDescending;

                        case Flags.SortDateAscending:
                            return DefaultSortOrder.SortDateAscending;

                        case Flags.SortHandleDescending:
                            return DefaultSortOrder.SortDocumentIDDescending;

                        case Flags.SortHandleAscending:
                            return DefaultSortOrder.SortDocumentIDAscending;

                        case Flags.SortNone:
                        // Any sort bit combination with no mapping, such as 1280, falls back to
                        // SortNone.
                        default:
                            return DefaultSortOrder.SortNone;
                    }
                }
            }

            /// <summary> Determines if the DocType considers Dual Signature
            /// </summary>
            public bool DualSignature
            {
                get
                {
                    return FlagUtility.IsFlagSet( RawDocumentTypeFlags,  Flags.DualSignature );
                }
            }


            /// <summary>
            /// If set, documents of the document type will be available for
            /// Document Transfer
            /// </summary>
            public bool DocumentTransferEnabled
            {
                get
                {
                    return FlagUtility.IsFlagSet( RawDocumentTypeFlags, Flags.DocumentTransferEnabled  );
                }
            }

            /// <summary>
            /// If set, scripts are enabled on documents of this document type.
            /// </summary>
            public bool EnableScriptsOnDocumentType
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags2, Flags2.EnableScriptsOnDocumentType );
                }
            }

            /// <summary>
            /// If set, a comment is required when a revision is created.
            /// </summary>
            public bool ForceComment
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.ForceComment );
                }
            }

            /// <summary>
            /// If set to true, XML stylesheets that have been uploaded for this DocType 
            /// can be directed to use keyword information from the document.
            /// </summary>
            public bool KeywordBasedXML
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                       _documentType.dataObject.itemtypeflags, Flags.KeywordXML );
                }
            }

            /// <summary> If set to TRUE this flag will direct OnBase to move the
            /// original image resource, if it exists, to the renditions diskgroup
            /// specified in the document type definition. </summary>
            public bool MigrateDiskGroup
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags, Flags.MigrateDiskGroup );
                }
            }

            /// <summary>
            /// The current revision's rendition file should be overwritten
            /// with the new rendition file.
            /// </summary>
            public bool OverwriteOriginalRendition
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.OverwriteOriginalRendition );
                }
            }

            /// <summary> Text to display above a document preview for documents
            /// of this type. </summary>
            public string PrintTitle
            {
                get
                {
                    return ( String )DocumentTypeProperties.GetDocumentTypeProperties( _documentType ).PrintTitle;
                }
            }

            /// <summary> Whether creation of a new electronic form will be 
            /// prompted. </summary>
            public bool PromptCreateNewElectronicForm
            {
                get
                {
                    // This returns the inverse of the stored NoPromptCreateNewEForm bit.
                    return !FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags, Flags.NoPromptCreateNewEForm );
                }
            }

            /// <summary>
            /// Forces the GWR to prompt the user to enter comments when
            /// creating a new revision.
            /// </summary>
            public bool PromptCreateRevision
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.PromptCreateRevision );
                }
            }

            /// <summary>
            /// Returns whether document will be indexed using "compound document properties", rather than the Compound table.
            /// </summary>
            public bool PropertyBasedIndexing
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                       _documentType.dataObject.itemtypeflags, Flags.CheckCompoundDocProp );
                }
            }

            /// <summary> Specifies the warning to provide in the GWR for
            /// unrestricted queries. The way it works is the following:  
            /// If a query is an unrestricted query, a warning will be
            /// triggered if the date and keyword are empty depending on
            /// the following values: </summary>
            public QueryWarningLevel QueryWarningLevel
            {
                get
                {
                    var warningFlag = QueryWarningLevel.WarnNone;
                    // Only the low byte (MASK_FLAGS) holds the query warning bits.
                    var longWarningFlags = _documentType.dataObject.itemtypeflags & Convert.ToInt64( Flags.MASK_FLAGS );

                    //overriding other flags since the user specified that it is no warning
                    if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryNoWarning ) )
                    {
                        warningFlag = QueryWarningLevel.WarnNone;
                        return warningFlag;
                    }

                    var dateWarning = false;
                    var keywordWarning = false;

                    //determining the date and keyword warning flags
                    if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryDateWarning ) )
                        dateWarning = true;
                    if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryKeywordWarning ) )
                        keywordWarning = true;

                    //hitting the 4 possible combinations
                    if( dateWarning && keywordWarning )
                    {
                        if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryRunWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndRunBothDateAndKeywordRequired;
                        else if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryCancelWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndCancelBothDateAndKeywordRequired;
                    }

                    //hitting the 2 possible combinations
                    else if( dateWarning && !keywordWarning )
                    {
                        if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryRunWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndRunDateRequired;
                        else if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryCancelWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndCancelDateRequired;
                    }

                        //hitting  the 2 possible combinations
                    else if( !dateWarning && keywordWarning )
                    {
                        if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryRunWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndRunKeywordRequired;
                        else if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryCancelWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndCancelKeywordRequired;
                    }

                        //hitting the 2 possible combinations
                    else
                    {
                        if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryRunWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndRunEitherDateOrKeywordRequired;
                        else if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryCancelWarning ) )
                            warningFlag = QueryWarningLevel.WarnAndCancelEitherDateOrKeywordRequired;
                    }

                    return warningFlag;
                }
            }

            /// <summary>
            /// The raw document type flags.
            /// </summary>
            public Flags RawDocumentTypeFlags
            {
                get
                {
                    return ( Flags )_documentType.dataObject.itemtypeflags;
                }

                internal set
                {
                    _documentType.dataObject.itemtypeflags = ( long )value;
                }
            }


            /// <summary>
            /// If this flag is set, forces the GWR to open the document in
            /// read-only mode.
            /// </summary>
            public bool ReadOnly
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.ReadOnly );
                }
            }

            /// <summary> If this flag is set, moving a querried document will
            /// reenter the workflow. This flag was added for Folders. </summary>
            public bool ReenterWorkflow
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.ReenterWorkflow );
                }
            }

            /// <summary> Whether revisions may be created for this document
            /// type. </summary>
            public bool Revisable
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.Revisable );
                }
            }

            /// <summary> Dynamic revisions may be used for a document only if
            /// the institution matches the institution for which the revision
            /// was created. </summary>
            public bool RevisableByInstitution
            {
                get
                {
                    // Any nonzero stored value counts as true.
                    return ( _documentType.dataObject.revisablebyinst != 0 );
                }
            }

            ///<summary> Whether renditions may be stored for this document
            ///type. </summary>
            public bool Renditionable
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.Renditionable );
                }
            }

            ///<summary> Turns on the requirement that in a MIKG Query if only one
            ///of the MIKG keywords are filled out all the child keywords also
            ///need to be filled out.
            ///
            ///NOTE: this uses the SystemSetting Restrict Document Query on MIKG to determine effectiveness.
            ///</summary>
            public bool RequireAllMultiInstanceKeywordGroupKeywords
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags, Flags.AllMIKGKeywordsRequired );

                }
            }

            /// If the respect custom file types flag is set, only the custom file type will
            /// be available when printing a document of this doctype. Otherwise, all
            /// supported file types are available.
            public bool RespectCustomFileTypes
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.itemtypeflags, Flags.RespectCustomFileType);
                }
            }

            /// <summary> Returns retention period in days as an signed integer.
            /// Year could be negative. </summary>
            public long RetentionPeriod
            {
                get
                {
               
                    return ( long )DocumentTypeProperties.GetDocumentTypeProperties( _documentType ).RetentionPeriod;
                }

                internal set
                {
                    DocumentTypeProperties.GetDocumentTypeProperties( _documentType ).RetentionPeriod = value;
                }
            }

            /// <summary>
            /// If using Retention by key, then the pertinent Key Type is stored
            /// in  this property. It is the responsibility of the consumer 
            ///  of this class to reference the OBKey type.
            /// </summary>
            public long RetentionDateKeyTypeNum
            {
                get
                {
               
                    return ( long )DocumentTypeProperties.GetDocumentTypeProperties( _documentType ).RetentionDateKeyTypeNum;
                }

                internal set
                {
                    DocumentTypeProperties.GetDocumentTypeProperties( _documentType ).RetentionDateKeyTypeNum = value;
                }
            }

            /// <summary>
            /// Returns RetentionFlags as stored in the ItemTypeFlags column (using mask MASK_DOCRETENTION)
            /// </summary>
            public long RetentionFlags
            {
                get
                {
                    //return the retention flags by bitmasking ItemTypeFlags on MASK_DOCRETENTION to get only retention flags
                    return ( _documentType.dataObject.itemtypeflags & Convert.ToInt64( Flags.MASK_DOCRETENTION ) );
                }
            }

            /// <summary>
            /// Determines if the DocType considers the original rendition removed upon redaction
            /// </summary>
            public bool RedactRemovesOriginal
            {
                get
                {
                    // Deleting the rendition always removes the original. Overwriting removes it
                    // only when the type is not revisable.
                    if( this.DeleteOriginalRendition )
                        return true;
                    if( OverwriteOriginalRendition && ( !Revisable ) )   // Note that Redaction cannot currently create new revisions, it must overwrite
                        return true;
                    return false;
                }
            }

            /// <summary>
            /// Direct OnBase to store page references in the database, 
            /// in addition to document handles.  This flag controls 
            /// whether page handles will necessarily be available in 
            /// various client configurations.
            /// </summary>
            /// <remarks>
            /// When this flag is set for a document type, supporting libraries 
            /// are expected to provide page references, if possible.
            /// 
            /// A caller consuming page references should be prepared to handle 
            /// a collection that is empty.  This result may occur even if page 
            /// references are stored, because the supporting library may not 
            /// always be able to provide page references.
            /// </remarks>
            public bool StorePageReferences
            {
                get
                {
                    return FlagUtility.IsFlagSet( _documentType.dataObject.itemtypeflags, Flags.StorePageReferences );
                }
            }


            /// <summary>
            /// If this flag is set ie TRUE, new revisions can be saved without prompting for comments on first revision.
            /// </summary>
            public bool SaveFirstRevisionNoComment
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _documentType.dataObject.isdocrevisionable, RevisionFlags.SaveFirstRevisionNoComment );
                }
            }

            /// <summary> Returns the warning level in string form. </summary>
            public string UnrestrictedQueryWarning
            {
                get
                {
                    //default value
                    var warning = "noWarning";

                    //we only want to compare the bits that actually contain the query flags and nothing else
                    var longWarningFlags = _documentType.dataObject.itemtypeflags & Convert.ToInt64( Flags.MASK_FLAGS );

                    //overriding other flags since the user specified that it is no warning
                    if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryNoWarning ) )
                        return warning;

                    var dateWarning = false;
                    var keywordWarning = false;
                    var thirdPart = "";

                    //determining the date and keyword warning flags
                    if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryDateWarning ) )
                        dateWarning = true;
                    if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryKeywordWarning ) )
                        keywordWarning = true;

                    //determining the third part of the warning string
                    if( dateWarning && keywordWarning )
                        thirdPart = "BothDateAndKeywordRequired";
                    else if( dateWarning && !keywordWarning )
                        thirdPart = "DateRequired";
                    else if( !dateWarning && keywordWarning )
                        thirdPart = "KeywordRequired";
                    else
                        thirdPart = "EitherDateOrKeywordRequired";

                    //concatinating a complete string
                    if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryRunWarning ) )
                        warning = "runQueryWithWarning" + thirdPart;
                    else if( FlagUtility.IsFlagSet( longWarningFlags, Flags.QueryCancelWarning ) )
                        warning = "cancelQueryWithWarning" + thirdPart;

                    return warning;
                }
            }

            /// <summary>
            /// Used by the <b>DocumentText.ContainsText</b> property to signal whether the implementation
            /// should attempt to inspect form feeds to determine if a page has text.
            /// </summary>
            /// <value><b>true</b> if forms are shown as page breaks; else, <b>false</b>.</value>
            public bool UseFormFeedsForPageCalculation
            {
                get
                {
                    return FlagUtility.IsFlagSet(_documentType.dataObject.displaythumbs, DisplayFlags.UseFormFeedsForPageCalculation);
                }
            }

            #endregion Methods
        }

        #endregion

        #region Instance Accessors (7)

        /// <summary>
        /// Gets or sets the ID of this document type.
        /// </summary>
        [ElementField]
        public long ID
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Gets or sets the name of this document type.
        /// </summary>
        [ElementField]
        public string Name
        {
            get
            {
                // ID 0 is the unindexed type built in loadDocumentTypes. Its name always comes
                // from the localized resource string.
                if( ID == 0 )
                    return _unindexedDocumentTypeName;
                return dataObject.itemtypename;
            }
            set { dataObject.itemtypename = value; }
        }

        /// <summary>
        /// Gets the localized name of this document type, or the name if no translation exists.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                if( ID == 0 )
                    return _unindexedDocumentTypeName;

                LocalizedConfigItem item = LocalizedConfigItem.GetLocalizedName( DataSourceName, ConfigurationItemType.DocumentType, ID );
                if( item == null )
                    return Name;
                return item.TranslatedValue;
            }
        }

        /// <summary>
        /// Gets or sets whether this document type is in use.
        /// </summary>
        public bool InUse
        {
            get { return dataObject.inuse != 0; }
            set { dataObject.inuse = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets whether a Multi-Instance Keyword Group is expanded automatically
        /// when only one page matches.
        /// </summary>
        [ElementField( ElementName = "autoExpandMIKG" )]
        public bool AutoExpandMIKG
        {
            get
            {
                return Options.AutoExpandMIKG;
            }
        }

        /// <summary>
        /// Gets the ID of the KeywordSet that can be used to automatically populate
        /// OBKey values on each Document of this DocumentType.
        /// </summary>
        public long KeysetID
        {
            get
            {
                return AutofillKeysetID;
            }
        }

        internal bool AutoNameContainsRealTimeDate
        {
            get
            {
                return _autoNameContainsRealTimeDate.Value;
            }
        }

        /// <summary> Initialize the value of AutoNameContainsRealTimeDate </summary>
        private bool initAutoNameContainsRealTimeDate()
        {
            return AutoNameUtility.RegEx.DocRealTimeSymbols.IsMatch( this.AutoNameString );
        }

        internal bool PrintTitleContainsRealTimeDate
        {
            get
            {
                return _printTitleContainsRealTimeDate.Value;
            }
        }

        /// <summary> Initialize the value of PrintTitleContainsRealTimeDate </summary>
        private bool initPrintTitleContainsRealTimeDate()
        {
            return AutoNameUtility.RegEx.DocRealTimeSymbols.IsMatch( this.Options.PrintTitle );
        }

        /// <summary>
        /// The AutoNameString can have metastrings that will be used to name
        /// documents automatically as they are scanned into OnBase.
        /// </summary>
        /// <remarks>
        /// One can test for the String.Empty value
        /// to see that it is not populated, or else test for a
        /// DocumentAutoNameString.Empty value to determine that it
        /// is not populated.
        /// </remarks>
        [ElementField]
        public string AutoNameString
        {
            get
            {
                // The default auto-name pattern is used whenever the stored value is null or
                // empty, and this check comes before the ID check. As a result, the unindexed type
                // falls back to its resource name only when it has a stored value.
                if( string.IsNullOrEmpty( dataObject.autonamestring ) )
                {
                    return DEFAULT_DOCUMENTTYPE_AUTONAME;
                }
                else
                {
                    if( ID == 0 )
                        return _unindexedDocumentName;
                    else
                        return dataObject.autonamestring;
                }
            }
            private set { dataObject.autonamestring = value; }
        }

        /// <summary>
        /// Gets the display name of the document  when 
        /// automatic naming is invoked. This will be localized if it is provided.
        /// </summary>
        public string AutoNameStringLocalized
        {
            get
            {

                // The explicit interface member returns null when there is no translation, so this
                // public property falls back to the plain auto-name string.
                var autoNameStringLocalized = ( ( IAutoNameStringLocalized )this ).AutoNameStringLocalized;
                return autoNameStringLocalized != null ? autoNameStringLocalized : AutoNameString;

            }
        }

        string IAutoNameStringLocalized.AutoNameStringLocalized
        {
            get
            {
                LocalizedConfigItem itemSubmitted = LocalizedConfigItem.GetLocalizedAutoName( DataSourceName, ConfigurationItemType.DocumentType, ID );
                if( itemSubmitted != null )
                    return itemSubmitted.TranslatedValue;
                return null;
            }
        }

        /// <summary>
        /// Gets the default Autofill Keyset for this DocumentType. If non-zero
        /// the Autofill Keyset should be used whenever creating a new Keyword 
        /// of this type for, or moving a new document of this type into OnBase.
        /// </summary>
        [ElementField]
        public long AutofillKeysetID
        {
            get
            {
                return DocumentTypeProperties.GetDocumentTypeProperties(this).AutofillKeysetID;
            }
        }

        /// <summary>
        /// Keysets that may be associated with this document type.
        /// </summary>
        public KeysetList AutofillKeysets
        {
            get { return _autoFillKeysets.Value; }
        }

        /// <summary> Initializes AutofillKeysets </summary>
        private KeysetList initAutoFillKeysets()
        {
            KeysetList retVal = null;

            var allKeysets = new KeysetList();
            allKeysets.AddRange( Keyset.GetKeysets( DataSourceName ).FindAll( ks => !ks.External ) );

            // When reverse autofill filtering is off, every non-external keyset is returned.
            // Otherwise only the keysets referenced by this type and its keyword types are
            // returned.
            if( SystemProperties.GetSystemProperties( DataSourceName ).NoReverseAutofillFilter )
            {
                retVal = allKeysets;
            }
            else
            {
                retVal = new KeysetList();

                //check the DT's AF keyset
                if( AutofillKeysetID != 0 )
                {
                    Keyset dtKS = allKeysets.Find( AutofillKeysetID );
                    if( dtKS != null )
                        retVal.Add( dtKS );
                }

                //check each KT's AF keyset maintaining distinct list
                foreach( KeywordType kt in KeywordTypes )
                {
                    // This skips the type's own keyset, which was already added. Two keyword types
                    // that share a keyset can still add it twice.
                    if( kt.KeysetID != 0 && kt.KeysetID != AutofillKeysetID )
                    {
                        Keyset ktKS = allKeysets.Find( kt.KeysetID );
                        if( ktKS != null )
                            retVal.Add( ktKS );
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets the option container for various behaviors that can be set for
        /// a document type.
        /// </summary>
        public DocumentTypeOptions Options
        {
            get { return _options.Value; }
        }

        /// <summary> The DocumentType options data. </summary>
        private DocumentTypeOptions initOptions()
        {
            return new DocumentTypeOptions( this );
        }

        /// <summary>
        /// A list of metadata that will be inserted into a systemly configured
        /// location when a merging action occurs.
        /// </summary>
        public DocumentTypeMergeItemList MergeItems
        {
            get
            {
                lock( _documentTypeMergeItemsLock )
                {
                    //used for direct links
                    long docID = dataObject.itemtypenum;

                    //we don't want to load the merge items for an unindexed document type, nor load them twice
                    if( docID == 0 || _documentTypeMergeItems != null )
                        return _documentTypeMergeItems;

                    _documentTypeMergeItems = new DocumentTypeMergeItemList();

                    //get the x list which is at the document type association
                    var dtList = new DocumentTypeXMergeItemList();
                    DocumentTypeXMergeItemList rawDTReferences = DocumentTypeXMergeItem.GetDocumentTypeXMergeItems( DataSourceName );
                    dtList.AddRange( rawDTReferences.FindAll( x => x.DocumentTypeID == docID ) );

                    foreach( DocumentTypeXMergeItem item in dtList )
                    {
                        //Get us a merge item
                        MergeItem mergeItem = MergeItem.GetMergeItemByMergeID( DataSourceName, item.MergeID );

                        //make us a merge key list
                        var mergeKeyList = new MergeKeyList();
                        var rawMergeKeyList = MergeKey.GetMergeKeys( DataSourceName );
                        // The keys are filtered by the merge item's ID, so this throws if
                        // GetMergeItemByMergeID returns null.
                        mergeKeyList.AddRange( rawMergeKeyList.FindAll( x => x.MergeID == mergeItem.ID ) );

                        //use us a info object to help with the merge item management
                        var info = new DocumentTypeMergeItem.MergeItemInformation( mergeItem, mergeKeyList );

                        //push us merge item onto return list
                        _documentTypeMergeItems.Add( new DocumentTypeMergeItem( item, info ) );
                    }

                    return _documentTypeMergeItems;
                }
            }
        }

        /// <summary>
        /// The ID of the document type to use for the redacted document.
        /// 0 indicates that no trasformation is configured. -1 indicates that the DocType
        /// is meant to be redacted as a new revision of itself.
        /// </summary>
        /// <remarks>
        /// Once a DocumentType has been set to allow for an alternate document type, it should 
        /// not be changed, so that the relationships between various types are maintained.
        /// </remarks>
        public long RedactedDocumentTypeID
        {
            get
            {
                return _redactedDocumentTypeID.Value;
            }
        }

        /// <summary> Initializes RedactedDocumentTypeID </summary>
        private long initRedactedDocumentTypeID()
        {
            long id = RedactedDocumentTypeMapper.GetRedactedDocumentTypeMapper( DataSourceName ).GetRedactionDocumentTypeIDForDocumentType( dataObject.itemtypenum );

            // 0 means no redaction mapping, -1 means a revision of the same type, and any other
            // value is the ID of the target type.
            if( id == 0 )
                return 0;       //no redaction document type configured for this document
            else if( id == -1 )
                return -1;      //the document is to be redacted by setting a new revision of the same type
            else
                return id;    //the document type id of the alternative document type to be used after redaction
        }

        /// <summary>
        /// Gets the redacted document type.
        /// </summary>
        public DocumentType RedactedDocumentType
        {
            get
            {
                long id = RedactedDocumentTypeID;

                switch( id )
                {
                    // A revision-style redaction resolves to this same type from the data source
                    // list.
                    case ( long )RedactionType.RedactionRevision:
                        return GetDocumentTypes( DataSourceName ).Find( this.ID );
                    case ( long )RedactionType.RedactionNotConfigured:
                        return null;
                    default:
                        return GetDocumentTypes( DataSourceName ).Find( id );
                }
            }
        }

        /// <summary>
        /// Gets the list of KeywordRecordType objects associated with this 
        /// DocumentType.
        /// </summary>
        ///
        public KeywordRecordTypeList KeywordRecordTypes
        {
            get
            { return _keywordRecordTypes.Value; }
        }

        /// <summary> Initialize KeywordRecordTypes </summary>
        private KeywordRecordTypeList initKeywordRecordTypes()
        {
            return KeywordRecordType.GetKeywordRecordTypes( DataSourceName, this );
        }

        ICoreObjectList<IKeywordRecordType> IKeywordTypeContainer.KeywordRecordTypes
        {
            get { return KeywordRecordTypes; }
        }

        /// <summary> Returns the document date display name </summary>
        [ElementField]
        public string DocumentDateDisplayName
        {
            get
            {
                return ( String )DocumentTypeProperties.GetDocumentTypeProperties( this ).DocumentDateDisplayName;
            }
        }

        /// <summary>
        /// Gets the default print format ID to be used for a doctype.
        /// </summary>
        [ElementField]
        public long DefaultPrintFormatID
        {
            get
            {
                return DocumentTypeProperties.GetDocumentTypeProperties( this ).DefaultPrintFormatID;
            }
        }

        /// <summary>
        /// Gets the PrintFormat for the DocumentType if a PrintForm ID has been set.
        /// </summary>
        public PrintFormat DefaultPrintFormat
        {
            get
            {
                return PrintFormat.GetPrintFormats( DataSourceName ).Find( DefaultPrintFormatID );
            }
        }

        /// <summary>
        /// Gets the TextMasks associated with this document type.
        /// </summary>
        public TextMaskList TextMasks
        {
            get { return _textMasks.Value; }
        }

        /// <summary> Initializes TextMasks </summary>
        public TextMaskList initTextMasks()
        {
            // Text masks are loaded only when the PrivateContent product license is present.
            // Without it, the list is empty.
            if( LicenseManager.GetLicenseManager( DataSourceName ).IsProductLicensePresent( ServerProductCode.PrivateContent ) )
            {
                DocumentTypeDataAccess docTypeData = new DocumentTypeDataAccess( DataSourceName );
                return docTypeData.GetTextMasks( this );
            }
            return new TextMaskList();
        }


        /// <summary>
        /// Determines whether documents of this document type may be created via the electronic form feature.
        /// </summary>
        public bool IsNotElectronicFormCreatable
        {
            get
            {
                return FlagUtility
                    .IsFlagSet( this.dataObject.itemtypeflags, Flags.EFormNoCreate );
            }
        }

        /// <summary>
        /// Determines if any GeoLocation Keywords are defined.
        /// </summary>
        public bool GeoLocationEnabled
        {
            get
            {
                return
                    FlagUtility.IsFlagSet( dataObject.itemtypeflags,
                        Flags.GeolocationEnabled );
            }
        }

        /// <summary>
        /// Gets the Geo Location-specific Keywords associated with this Keyword Type, if <see cref="GeoLocationEnabled"/> is true.
        /// This list will contain two types of keywords at most:
        /// <list>
        /// <item>GeoLocation keywords referencing the key type number 
        /// of this document type's geolocation key.</item>
        /// <item>GeoLocation keywords referencing the key type number of 
        /// a standard or dynamic number key type.</item>
        /// </list>
        /// The Standard/Dynamic Number key type GeoLocation
        /// keywords, if available, alias the GeoLocation keywords referencing the key type number of this document
        /// type's GeoLocation key.  These keywords will only be present if RAD and UERP are licensed.
        /// </summary>
        public KeywordTypeList GeoLocationKeywordTypes
        {
            get
            {
                // Returns null, not an empty list, when the GeolocationEnabled flag is off. The
                // lazy value is not built in that case.
                if( !GeoLocationEnabled )
                {
                    return null;
                }

                return _geoLocationKeywordTypes.Value;
            }
        }

        /// <summary> Initializes GeoLocationKeywordTypes </summary>
        private KeywordTypeList initGeoLocationKeywordTypes()
        {
            var docTypeData = new DocumentTypeDataAccess( DataSourceName );
            return docTypeData.GetGeoLocationKeywordTypes( ID );
        }

        #endregion Instance Accessors

        #region Methods that Use Other Services To Return Themselves (9)

        /// <summary>
        /// Creates a new Document object of this type.
        /// </summary>
        public Document CreateDocument( Core.Session session )
        {
            return new CoreDocument( session, this );
        }

        /// <summary>
        /// Returns a KeywordTypeList, initialized with all the KeywordTypes of
        /// a certain storage type.
        /// </summary>
        /// <param name="type">Type of KeywordTypes to retrieve.</param>
        public KeywordTypeList GetKeywordTypesForGroupType( KeywordStorageType type )
        {
            KeywordTypeList returnList = new KeywordTypeList();

            //loop through the keyword group list for  the  document type
            foreach( KeywordRecordType group in KeywordRecordTypes )
            {
                //see if this keyword group is the type that we are looking for
                if( group.Type == type )
                {
                    //loop through the keywords of this keyword group and add them to the return list.
                    foreach( KeywordType keyType in group.KeywordTypes )
                    {
                        returnList.Add( keyType );
                    }
                }
            }

            return returnList;
        }

        /// <summary>
        /// Gets the ImageMasks associated with this document type.
        /// </summary>
        public ImageMaskList ImageMasks
        {
            get
            {
                return ImageMask.GetImageMasksForDocumentType( DataSourceName, this.ID );
            }
        }

        ICoreObjectList<IImageMask> IDocumentType.ImageMasks
        {
            get { return new CoreObjectListConverter<IImageMask, ImageMask>( o => o, ImageMasks ); }
        }

        /// <summary>
        /// Determine if the image masks should be applied to image documents of this type.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <returns>Indicates whether to apply the masks.</returns>
        public bool DoIApplyImageMasks( Session session )
        {
            bool doIt = false;

            bool licensed = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.DocumentMasking);
            bool enabled = SystemProperties.GetSystemProperties(session.DataSourceName).ApplyMasksToImageDocuments;
            bool overridden = User.GetDocumentTypePrivileges(session, DocumentPrivilege.OverrideImageMasking, this.ID);

            if (licensed && 
                enabled &&
                !overridden && 
                this.ImageMasks.Count > 0)
            {
                doIt = true;
            }

            return doIt;
        }

        bool IDocumentType.DoIApplyImageMasks( ISession session )
        {
            return DoIApplyImageMasks((Session)session);
        }

        /// <summary>
        /// Gets the SignatureDefinitions associated with this document type.
        /// </summary>
        public SignatureDefinitionList SignatureDefinitions
        {
            get
            {
                return Meldanix.Core.SignatureDefinitions.GetSignatureDefinitionsForDocumentType( this.DataSourceName, this.ID );
            }
        }

        /// <summary>
        /// A dictionary of stylesheets, stored in a HashTable keyed on the
        /// document type revision number. This could have different results 
        /// when comparing the Idx vs. Non-Idx style sheets of a doc type, but
        /// this is an edge case, and would just require another dictionary 
        /// by name or id.
        /// </summary>
        public XmlStyleSheetList GetXmlStyleSheets( Document doc )
        {
            // Stylesheets are cached per document type revision. With no document, the type's
            // current revision is used, so documents on older revisions get their own entries.
            long lookupRev = (doc == null) ? RevisionID : doc.DocumentTypeRevisionID;
            XmlStyleSheetList xmlStylesheets;
            // The lock covers both the lookup and the load, so each revision is loaded only once
            // per instance.
            lock( _xmlStyleSheetsByDocumentTypeRevision )
            {
                if( !_xmlStyleSheetsByDocumentTypeRevision.TryGetValue( lookupRev, out xmlStylesheets ) )
                {
                    DocumentTypeProperties docTypeProps = null;
                    if( doc == null )
                    {
                        docTypeProps = DocumentTypeProperties.GetDocumentTypeProperties( this );
                    }
                    else
                    {
                        docTypeProps = DocumentTypeProperties.GetDocumentTypeProperties( doc );
                    }

                    xmlStylesheets = docTypeProps.GetXMLStyleSheets( Options.KeywordBasedXML );
                    _xmlStyleSheetsByDocumentTypeRevision.Add( lookupRev, xmlStylesheets );
                }
            }
            return xmlStylesheets;
        }

        /// <summary> Gets the standard (not template) cross reference info </summary>
        public CrossReferenceInfoList CrossReferenceStandardInformation
        {
            get
            { return _standardCrossReferences.Value; }
        }

        /// <summary> Initialize CrossReferenceStandardInformation </summary>
        private CrossReferenceInfoList initCrossReferenceStandardInformation()
        {
            CrossReferenceInfoList possibleCRIL = CrossReferenceInfo.GetCrossReferenceInfo( DataSourceName );
            CrossReferenceInfoList crInfoList = new CrossReferenceInfoList();

            //iterate through the possible cross reference list to find out if we are using the document
            //as the source of the cross reference 
            foreach( CrossReferenceInfo crInfo in possibleCRIL )
            {
                if( crInfo.SourceDocumentTypeID == ID )
                    crInfoList.Add( crInfo );
            }

            return crInfoList;
        }



        /// <summary> Gets the template based cross reference info </summary>
        internal CrossReferenceTemplateInfoList CrossReferenceTemplateInformation
        {
            get
            {return _templateCrossReferences.Value; }
        }

        /// <summary> Initialize instance of _TemplateCrossReferences </summary>
        private CrossReferenceTemplateInfoList initCrossReferenceTemplateInformation()
        {
            CrossReferenceTemplateInfoList possibleCRIL = CrossReferenceTemplateInfo.GetCrossReferenceTemplateInfo( DataSourceName );
            CrossReferenceTemplateInfoList crInfoList = new CrossReferenceTemplateInfoList();

            //iterate through the possible cross reference list to find out if we are using the document
            //as the source of the cross reference 
            foreach( var crInfo in possibleCRIL )
            {
                if( crInfo.SourceDocumentTypeID == ID )
                    crInfoList.Add( crInfo );
            }
            return crInfoList;
        }

        /// <summary>
        /// Returns a DocumentTypeCrossReferenceList for this DocumentType.
        /// </summary>
        public DocumentTypeCrossReferenceList GetCrossReferences( string datasourceName )
        {
            Guard.StringIsNotNullOrEmpty( datasourceName, "dataSourceName" );

            CacheMap datasourceCache = null;
            // Cross references are cached per data source, keyed by the document type ID as a
            // string, in a map shared by all types.
            DataSource.GetCache( datasourceName ).TryAddItem( CacheKey.DTxCrossReferenceCache, () =>
                {
                    return new CacheMap();
                }, out datasourceCache );

            DocumentTypeCrossReferenceList requestedList;
            string key = ID.ToString();

            // Double-checked lookup: the first check avoids taking the lock on a cache hit, and
            // the second check under the lock stops two threads from both building the list.
            if( !datasourceCache.TryGetValue( key, out requestedList ) )
            {
                lock( datasourceCache )
                {
                    if( !datasourceCache.TryGetValue( key, out requestedList ) )
                    {
                        DocumentTypeCrossReferenceList retVal = new DocumentTypeCrossReferenceList();
                        DocumentTypeList availableDocTypes = GetDocumentTypes( datasourceName );

                        foreach( DocumentTypeCrossReference crossRef in DocumentTypeCrossReference.GetDocumentTypeCrossReferences( datasourceName ) )
                        {
                            // Keeps only references that start at this type and whose target
                            // exists in the data source.
                            if( crossRef.SourceDocumentTypeID == ID && availableDocTypes.ContainsID( crossRef.TargetDocumentTypeID ) )
                                retVal.Add( crossRef );
                        }

                        retVal.SortByNameLocalized();

                        requestedList = retVal;
                        datasourceCache[key] = requestedList;
                    }
                }
            }

            return requestedList;
        }

        public DocumentTypeCrossReferenceList GetCrossReferences( Core.Session session )
        {
            Guard.VerifyArgumentNotNull( session, "session" );

            // A user whose query security is overridden gets the data-source-wide list without any
            // per-user filtering.
            if( session.Security.IsDocumentQuerySecurityOverridden() )
                return GetCrossReferences( session.DataSourceName );

            // The per-user list is cached in the session, so it reflects the document types that
            // were visible when it was first built.
            CacheMap datasourceCache = null;
            session.Cache.TryAddItem( CacheKey.DTxCrossReferenceCache, () =>
                {
                    return new CacheMap();
                }, out datasourceCache );

            DocumentTypeCrossReferenceList requestedList;
            string key = ID.ToString();

            if( !datasourceCache.TryGetValue( key, out requestedList ) )
            {
                lock( datasourceCache )
                {
                    if( !datasourceCache.TryGetValue( key, out requestedList ) )
                    {
                        DocumentTypeCrossReferenceList retVal = new DocumentTypeCrossReferenceList();
                        DocumentTypeList availableDocTypes = GetDocumentTypes( session );

                        // Starts from the data-source list and then drops targets the user cannot
                        // see. Unlike the data-source overload, it does not sort again; it keeps
                        // the order of the data-source list.
                        foreach( DocumentTypeCrossReference crossRef in GetCrossReferences( session.DataSourceName ) )
                        {
                            if( crossRef.SourceDocumentTypeID == ID && availableDocTypes.ContainsID( crossRef.TargetDocumentTypeID ) )
                                retVal.Add( crossRef );
                        }

                        requestedList = retVal;
                        datasourceCache[key] = requestedList;
                    }
                }
            }

            return requestedList;
        }

        /// <summary>
        /// Gets whether a user has a specific privilege to a document type
        /// through their role.
        /// </summary>
        /// <param name="session">User session.</param>
        /// <param name="privilegeType">Privilege type to test.</param>
        public bool GetDocumentTypePrivilege( Core.Session session, DocumentPrivilege privilegeType )
        {
            // A session-level override grants the privilege without checking the role-based
            // privilege bits.
            bool retVal = session.Security.IsDocumentTypePrivilegeOverridden( privilegeType );

            if( !retVal )
            {
                retVal = FlagUtility.IsFlagSet(
                    this.GetDocumentTypePrivileges( session ), privilegeType );
            }

            return retVal;
        }

        /// <summary>
        /// Gets the KeywordRecordType the KeywordType is assigned to.
        /// </summary>
        /// <param name="keywordType">KeywordType to check.</param>
        /// <param name="keywordGroupType">OUT KeywordRecordType.</param>
        public bool GetKeywordRecordTypeForKeywordType( IKeywordType keywordType, out IKeywordRecordType keywordGroupType )
        {
            return KeywordRecordType.GetKeywordRecordTypeForKeywordType( this.KeywordRecordTypes, keywordType, out keywordGroupType );
        }

        ///<summary>Sets keywordGroupType object to the KeywordRecordType the KeyType is assigned to</summary>
        ///<param name="keywordTypeID">KeyTypeID to check</param>
        public bool GetKeywordRecordTypeForKeywordType( long keywordTypeID, out KeywordRecordType keywordGroupType )
        {
            IKeywordRecordType result;
            if( KeywordRecordType.GetKeywordRecordTypeForKeywordType( this.KeywordRecordTypes, keywordTypeID, out result ) )
            {
                keywordGroupType = (KeywordRecordType)result;
                return true;
            }

            //If the code falls through this far, KeyType isn't found
            keywordGroupType = null;
            return false;
        }

        /// <summary>
        /// Gets the DocumentTypeGroup ref object that this DocumentType belongs to.
        /// </summary>
        public DocumentTypeGroup GetDocumentTypeGroup( Core.Session session )
        {
            return DocumentTypeGroup.GetDocumentTypeGroups( session ).Find( this.DocumentTypeGroupID );
        }

        public DocumentTypeGroup GetDocumentTypeGroup( string dataSourceName )
        {
            return DocumentTypeGroup.GetDocumentTypeGroups( dataSourceName ).Find( this.DocumentTypeGroupID );
        }
        #endregion

        #region Keyword Type Permissions

        public override string ToString()
        {
            return Name;
        } // public override string ToString()
        #endregion Methods

        #region KeywordTypes

        /// <summary>
        /// Gets whether the user has access to the set of hidden KeywordTypes on this document type.
        /// </summary>
        public KeywordTypeList GetHiddenKeywordTypes( ISession session)
        {
            var castSession = session as Session;
            Guard.VerifyArgumentNotNull( castSession, "session" );

            // Users with the bypass privilege get a shared, empty, read-only list instead of the
            // hidden keyword types.
            if( !User.GetDocumentTypePrivileges( castSession, DocumentPrivilege.BypassHiddenKeywordsForDocument, this.ID ) )
                return HiddenKeywordTypes;
            else
                return _emptyKeywordTypes;
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.GetHiddenKeywordTypes( ISession session )
        {
            return this.GetHiddenKeywordTypes( session );
        }

        /// <summary>
        /// Gets whether the user has access to the set of read only KeywordTypes on this document type. This includes auto
        /// populating KeywordTypes because they cannot be edited by the user.
        /// </summary>
        public KeywordTypeList GetReadOnlyKeywordTypes( ISession session )
        {
            var castSession = session as Session;
            Guard.VerifyArgumentNotNull( castSession, "session" );

            KeywordTypeList readOnlyKeywordTypesForUser = new KeywordTypeList();

            // This list merges three sources without duplicates: the configured read-only keyword
            // types (unless the user holds the bypass-hidden privilege), the security-masked types
            // for this user, and auto-increment types, which can never be edited.
            if( !User.GetDocumentTypePrivileges( castSession, DocumentPrivilege.BypassHiddenKeywordsForDocument, this.ID ) )
            {
                readOnlyKeywordTypesForUser.AddRange( ReadOnlyKeywordTypes );
            }

            foreach( KeywordType kt in GetSecurityMaskedKeywordTypes( session ) )
            {
                if( readOnlyKeywordTypesForUser.Find( kt.ID ) == null )
                    readOnlyKeywordTypesForUser.Add( kt );
            }
            foreach( KeywordType kt in KeywordTypes )
            {
                if( kt.IsAutoIncrement && readOnlyKeywordTypesForUser.Find( kt.ID ) == null )
                    readOnlyKeywordTypesForUser.Add( kt );
            }
            return readOnlyKeywordTypesForUser;
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.GetReadOnlyKeywordTypes( ISession session )
        {
            return this.GetReadOnlyKeywordTypes( session );
        }

        /// <summary>
        /// Gets whether the user has access to the set of security masked KeywordTypes on this document type.
        /// </summary>
        public KeywordTypeList GetSecurityMaskedKeywordTypes( ISession session )
        {
            var castSession = session as Session;
            Guard.VerifyArgumentNotNull( castSession, "session" );

            // BypassSecurityGroup here is a client privilege, not a document type privilege.
            if( !User.AccessPermissions( castSession, ClientPrivilege.BypassSecurityGroup ) )
                return SecurityMaskedKeywordTypes;
            else
                return _emptyKeywordTypes;
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.GetSecurityMaskedKeywordTypes( ISession session )
        {
            return this.GetSecurityMaskedKeywordTypes( session );
        }
        /// <summary>
        /// Gets the document privileges that have been granted to the session user on this document type.
        /// </summary>
        /// <param name="session">The session to determine the user privileges for.</param>
        public DocumentPrivilege GetDocumentTypePrivileges( Core.Session session )
        {
            // Builds the full privilege mask one privilege at a time. A new privilege added to
            // DocumentPrivilege will not appear here unless it is added to this list.
            DocumentPrivilege privilege = DocumentPrivilege.None;

            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Import, ID ) )
                privilege |= DocumentPrivilege.Import;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Retrieve, ID ) )
                privilege |= DocumentPrivilege.Retrieve;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Modify, ID ) )
                privilege |= DocumentPrivilege.Modify;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Annotation, ID ) )
                privilege |= DocumentPrivilege.Annotation;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Note, ID ) )
                privilege |= DocumentPrivilege.Note;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.FileUpdate, ID ) )
                privilege |= DocumentPrivilege.FileUpdate;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Print, ID ) )
                privilege |= DocumentPrivilege.Print;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.ExportFormatted, ID ) )
                privilege |= DocumentPrivilege.ExportFormatted;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.ExportExternal, ID ) )
                privilege |= DocumentPrivilege.ExportExternal;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Delete, ID ) )
                privilege |= DocumentPrivilege.Delete;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Mail, ID ) )
                privilege |= DocumentPrivilege.Mail;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Fax, ID ) )
                privilege |= DocumentPrivilege.Fax;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Zip, ID ) )
                privilege |= DocumentPrivilege.Zip;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Escape, ID ) )
                privilege |= DocumentPrivilege.Escape;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.BypassSecurityGroup, ID ) )
                privilege |= DocumentPrivilege.BypassSecurityGroup;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.ForceNewVersion, ID ) )
                privilege |= DocumentPrivilege.ForceNewVersion;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.BypassHiddenKeywordsForDocument, ID ) )
                privilege |= DocumentPrivilege.BypassHiddenKeywordsForDocument;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.Sign, ID ) )
                privilege |= DocumentPrivilege.Sign;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.RedactionExempt, ID ) )
                privilege |= DocumentPrivilege.RedactionExempt;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.MediaStation, ID ) )
                privilege |= DocumentPrivilege.MediaStation;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.OverrideImageMasking, ID ) )
                privilege |= DocumentPrivilege.OverrideImageMasking;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.RevisionRemove, ID ) )
                privilege |= DocumentPrivilege.RevisionRemove;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.CanSearchMetadata, ID ) )
                privilege |= DocumentPrivilege.CanSearchMetadata;
            if( User.GetDocumentTypePrivileges( session, DocumentPrivilege.ReportingDashboardDataSource, ID ) )
                privilege |= DocumentPrivilege.ReportingDashboardDataSource;
            return privilege;

        }

        /// <summary>
        /// Determines whether a KeywordType is hidden in the context of the
        /// DocumentType and its DocumentTypeGroup.
        /// </summary>
        /// <param name="keywordType">KeywordType to test.</param>
        public bool IsKeywordTypeHidden( KeywordType keywordType )
        {
            return keywordType != null && keywordType.IsHidden( this );
        }

        #endregion KeywordTypes

        #region Script Stuff

        /// <summary> Retrieves the collection of scripts by type.
        /// <seealso cref="ScriptHooks" />
        /// </summary>
        /// <param name="datasource">Datasource</param>
        /// <param name="docTypeID">DocType Id</param>
        /// <param name="scriptType">Refer to enum ScriptType</param>
        public static ScriptHookList GetScriptsByType( string datasource, long docTypeID, ScriptHooks scriptType )
        {
            DocumentTypeDataAccess dataAccess = new DocumentTypeDataAccess( datasource );
            return dataAccess.GetUnityScriptIDsFromDocTypeIDAndScriptType( docTypeID, scriptType );
        }
        /// <summary>
        /// Retrieves the collection of all script IDs for a document type
        /// </summary>
        /// <param name="datasource">Datasource</param>
        /// <param name="docTypeID">DocType Id</param>
        public static ScriptHookList GetScripts( string datasource, long docTypeID )
        {
            DocumentTypeDataAccess dataAccess = new DocumentTypeDataAccess( datasource );
            return dataAccess.GetUnityScriptIDsFromDocTypeID( docTypeID );
        }
        #endregion

        internal long NumRows
        {
            get { return dataObject.numrows; }
        }

        internal void DeleteKeywordsOnDocument(Document document, DocumentType otherDocumentType)
        {
            CoreDocument coreDoc = document as CoreDocument;
            Guard.VerifyArgumentNotNull( document as CoreDocument, "Document is not a CoreDocument: " + document.ID );

            // The document must belong to this type. The keywords that are deleted are those of
            // otherDocumentType.
            if (document.DocumentTypeID != ID)
                throw new ArgumentException( "Document is not of this Document Type" );

            coreDoc.DeleteKeywordsByType(otherDocumentType);
        }

        internal static void DeleteKeywordsOnDocument(Document document)
        {
            CoreDocument coreDoc = document as CoreDocument;
            Guard.VerifyArgumentNotNull( document as CoreDocument, "Document is not a CoreDocument: " + document.ID );

            var dataAccess = new KeywordDataAccess(coreDoc.Session);

            foreach (KeywordRecordType keywordRecordType in coreDoc.DocumentType.KeywordRecordTypes)
            {
                // Dynamic keyword groups are deleted one keyword type at a time. Every other
                // storage type is deleted as whole records.
                if (keywordRecordType.Type == KeywordStorageType.Dynamic)
                {
                    foreach (KeywordType keywordType in keywordRecordType.KeywordTypes)
                    {
                        dataAccess.DeleteKeywords(keywordType, KeyQueryType.eEqual, document.ID);
                    }
                }
                else
                {
                    dataAccess.DeleteKeywordRecords(keywordRecordType, KeyQueryType.eEqual, document.ID);
                }
            }
        }

        internal void SetDocumentTypePermissions(Session session, long docTypePermissions)
        {
            Dictionary<long, long> docTypePermissionsTable;
            object o;
            // The permission is stored only when TryAddItem reports success, so a failed cache add
            // silently drops the value.
            if (session.Cache.TryAddItem(CacheKey.DocTypePermissions, () => new Dictionary<long, long>(), out o))
            {
                docTypePermissionsTable = o as Dictionary<long, long>;

                lock (docTypePermissionsTable)
                    docTypePermissionsTable[ID] = docTypePermissions;
            }
        }

        internal class DocTypeRedactionList : DataObjectList<DocTypeRedaction>
        {

            #region constructors

            public DocTypeRedactionList()
            {
            }
            #endregion
        }

        internal class DocTypeRedaction : DataObjectContainer<doctyperedaction>,
            IDataIndexedById, ICoreObjectIndexedById
        {

            #region IDataIndexedById Members

            private long ItemTypeNum
            {
                get { return this.dataObject.itemtypenum; }
            }

            #endregion

            internal long RedItemTypeNum
            {
                get
                {
                    return this.dataObject.reditemtypenum;
                }
            }
            #region constructors

            public DocTypeRedaction()
            {
            }
            #endregion

            #region IDataIndexedById Members

            public long ID
            {
                get { return ItemTypeNum; }
            }

            #endregion

        }

        internal class RedactedDocumentTypeMapper
        {
            private DocTypeRedactionList _doctypeRedactions;
            #region static getter methods
            internal static RedactedDocumentTypeMapper GetRedactedDocumentTypeMapper( string datasource )
            {
                return CoreUtility.GetDatasourceCollection<RedactedDocumentTypeMapper>( datasource, _loader,
                   CacheKey.RedactedDocumentTypeMapper );
            }

            private static RedactedDocumentTypeMapper loader( string datasource )
            {
                return new RedactedDocumentTypeMapper( datasource );
            }
            #endregion

            #region constructor
            private RedactedDocumentTypeMapper( string datasource )
            {
                var dataAccess = new DocumentTypeDataAccess( datasource );
                _doctypeRedactions = dataAccess.GetRedactionDocumentTypes();
                _doctypeRedactions.MakeReadOnly();
            }
            #endregion

            #region get methods
            internal long GetRedactionDocumentTypeIDForDocumentType( long documentTypeID )
            {
                //Note: this return value needs to handle case of no corresponding entry in the table
                // 0 means no document type transformation is configured
                var redactedDocumentType = _doctypeRedactions.Find( documentTypeID );
                // A document type with no redaction row maps to 0, which means no redaction is
                // configured.
                return redactedDocumentType != null ? redactedDocumentType.RedItemTypeNum : 0;
            }
            #endregion

            /// <summary>
            /// This field is declared after the static method that uses it, but static
            /// initialization runs before any static member is used, so the loader is set in time.
            /// </summary>
            private static DatasourceLoader<RedactedDocumentTypeMapper> _loader = new DatasourceLoader<RedactedDocumentTypeMapper>( loader );
        }

        internal class DocTypeRevByInst : DataObjectContainer<doctyperevbyinst>
        {
            #region accessors
            public long DocTypeID
            {
                get
                {
                    return dataObject.itemtypenum;
                }
            }

            public long InsititituionID
            {
                get
                {
                    return dataObject.institution;
                }
            }

            public long RevisionID
            {
                get
                {
                    return dataObject.itrevnum;
                }
            }
            #endregion

            #region static methods
            private static DocTypeRevByInstList getAllEntriesFromDataBase( string datasource )
            {
                Guard.VerifyArgumentNotNull( datasource, "datasource" );
                var dataAccess = new DocumentTypeDataAccess( datasource );
                DocTypeRevByInstList entries = dataAccess.GetDocTypeRevByInstMapEntries();
                entries.MakeReadOnly();

                return entries;
            }

            private static DocTypeRevByInstList GetAllEntriesFromCachedCollection( string datasource )
            {
                return CoreUtility.GetDatasourceCollection<DocTypeRevByInstList>( datasource, _loader, CacheKey.DocTypeRevByInstList);
            }

            /// <summary>
            /// Returns a map of Institution to Revision for a given document type.
            /// Pull from a cache, returning NULL if the document type doesn't have revision association based on institution.
            /// </summary>
            /// <param name="docType">The document type for which the map is requested.</param>
            /// <returns>A map of Institution to Revision for a given document type, or NULL if the doctype has no revision mapping</returns>
            /// <remarks>The map is created on first request for a given datasource.</remarks>
            public static System.Collections.Generic.Dictionary<long, long> GetMappingForDocumentType( DocumentType docType )
            {
                System.Collections.Generic.Dictionary<long, long> map = null;
                // Returns null, not an empty map, when the type has no institution rows. For
                // duplicate institution rows, the last one wins.
                foreach( DocTypeRevByInst row in GetAllEntriesFromCachedCollection( docType.DataSourceName ) )
                {
                    if( row.DocTypeID == docType.ID )
                    {
                        if( map == null )
                        {
                            map = new System.Collections.Generic.Dictionary<long, long>();
                        }
                        map[row.InsititituionID] = row.RevisionID;
                    }
                }
                return map;
            }
            #endregion

            #region Constructor
            public DocTypeRevByInst()
                : base()
            { }
            #endregion

            private static DatasourceLoader<DocTypeRevByInstList> _loader = new DatasourceLoader<DocTypeRevByInstList>( getAllEntriesFromDataBase );

        }
        internal class DocTypeRevByInstList : DataObjectList<DocTypeRevByInst>
        {
            public DocTypeRevByInstList()
                : base()
            { }
        }


        #region Added For 7.0 Alpha

        #region accessors

        internal CrossReferenceTokenList GetDisplayTokens()
        {
            return _crossReferenceDisplayTokens.Value;
        }

        private CrossReferenceTokenList initCrossReferenceDisplayTokens()
        { 
            var tokens = Data.CrossReferenceDataAccessRegistry.Instance.GetService().Create(DataSourceName).GetCrossReferenceTokens(ID, Convert.ToInt64(CustomQueryToken.TokenType.DisplayColumn));
            tokens.Sort(CrossReferenceToken.CompareByField3);
            return tokens;
        }

        internal CrossReferenceTokenList GetSortTokens()
        {
            return _crossReferenceSortTokens.Value;
        }

        private CrossReferenceTokenList initCrossReferenceSortTokens()
        { 
            var tokens = Data.CrossReferenceDataAccessRegistry.Instance.GetService().Create(DataSourceName).GetCrossReferenceTokens(ID, Convert.ToInt64(CustomQueryToken.TokenType.Sort));
            tokens.Sort(CrossReferenceToken.CompareByField3);
            return tokens;
        }

 
        /// <summary>
        /// Determines the KeyQueryType for a document type
        /// </summary>
        /// <remarks>
        /// Currently the query type for document types is equal.
        /// </remarks>
        public KeyQueryType KeywordQueryType
        {
            get { return KeyQueryType.eEqual; }
        }

        /// <summary>
        /// Determines whether a KeywordType is hidden for the given user.
        /// </summary>
        /// <param name="session">Session of the user.</param>
        /// <param name="keywordType">The Keyword Type to query.</param>
        public bool IsKeywordTypeHiddenForSession( ISession session, IKeywordType keywordType )
        {
            Session castSession = session as Session;
            Guard.VerifyArgumentNotNull( castSession, "Session" );

            if( GetHiddenKeywordTypes( castSession ).Find( keywordType.ID ) != null )
                return true;

            return false;
        }
        /// <summary>
        /// Determines whether a KeywordType is read only for the given user.
        /// </summary>
        /// <param name="session">Session of the user.</param>
        /// <param name="keywordType">The Keyword Type to query.</param>
        public bool IsKeywordTypeReadOnlyForSession( ISession session, IKeywordType keywordType )
        {
            Session castSession = session as Session;
            Guard.VerifyArgumentNotNull( castSession, "Session" );

            if( GetReadOnlyKeywordTypes( castSession ).Find( keywordType.ID ) != null )

                return true;

            return false;
        }

        /// <summary>
        /// Determines whether a KeywordType is security masked for the given user.
        /// </summary>
        /// <param name="session">Session of the user.</param>
        /// <param name="keywordType">The Keyword Type to query.</param>
        public bool IsKeywordTypeSecurityMaskedForSession( ISession session, IKeywordType keywordType )
        {
            Session castSession = session as Session;
            Guard.VerifyArgumentNotNull( castSession, "Session" );

            if( GetSecurityMaskedKeywordTypes( castSession ).Find( keywordType.ID ) != null )
                return true;

            return false;
        }

        #endregion

        #endregion
        #region read/write members

        private static readonly KeywordTypeList _emptyKeywordTypes = new KeywordTypeList( true );

        #region CascadingDataset

        #region accessors

        /// <summary> The CDS defined using this doctype </summary>
        public CascadingDataSetInfoList CascadingDataSetInfos
        {
            get { return _cdsList.Value; }
        }

        /// <summary>
        /// Load the CDS this doc type is being used by
        /// </summary>
        private CascadingDataSetInfoList initCascadingDataSetInfos()
        {
            CascadingDataSetInfoList returnList = new CascadingDataSetInfoList();
            returnList.AddRange( CascadingDataSet.ForDocumentType( this ) );
            return returnList;
        }

        #endregion

        #endregion

        #region ClientSoftwareRepository

        #region accessors

        /// <summary>
        /// Retrieves the IconID further stored on the Document Type Properties object.
        /// </summary>
        public long IconID
        {
            get
            {
                return DocumentTypeProperties.GetDocumentTypeProperties( this ).IconID;
            }
        }

        /// <summary>
        /// Retrieves the BitmapID further stored on the Document Type Properties object.
        /// </summary>
        public long BitmapID
        {
            get
            {
                return DocumentTypeProperties.GetDocumentTypeProperties( this ).BitmapID;
            }
        }
        #endregion

        #endregion

        #region IWorkItemTypeClass Members
        /// <summary>
        /// Gets the work item type of this class, which is a document.
        /// </summary>
        public WorkItemType WorkItemType
        {
            get { return WorkItemType.Document; }
        }

        #endregion

        #region IDocumentTypeDataObject Members

        long IDocumentTypeDataObject.itemtypenum
        {
            get
            {
                return dataObject.itemtypenum;
            }
            set
            {
                dataObject.itemtypenum = value;
            }
        }

        string IDocumentTypeDataObject.itemtypename
        {
            get
            {
                return dataObject.itemtypename;
            }
            set
            {
                dataObject.itemtypename = value;
            }
        }

        long IDocumentTypeDataObject.itemtypegroupnum
        {
            get
            {
                return dataObject.itemtypegroupnum;
            }
            set
            {
                dataObject.itemtypegroupnum = value;
            }
        }

        #endregion

        #region IKeywordTypeContainer Members

        /// <summary>
        /// Gets list of keyword types of this document type.
        /// </summary>
        public KeywordTypeList KeywordTypes
        {
            get { return _keywordTypes.Value; }
        }

        /// <summary> Initialize KeywordTypes </summary>
        private KeywordTypeList initKeywordTypes()
        {
            return KeywordType.GetKeywordTypes( DataSourceName, this );
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.KeywordTypes
        {
            get { return KeywordTypes; }
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.AutoDisplayKeywordTypes
        {
            get { return AutoDisplayKeywordTypes; }
        }

        /// <summary>
        /// Gets list of keyword types of this document type that are displayed automatically.
        /// </summary>
        public KeywordTypeList AutoDisplayKeywordTypes
        {
            get { return _autoDisplayKeywordTypes.Value; }
        }

        /// <summary> Initialize instance of _AutoDisplayKeywordTypes </summary>
        private KeywordTypeList initAutoDisplayKeywordTypes()
        {
            KeywordTypeList ktList = new KeywordTypeList();

            foreach( KeywordType kt in KeywordTypes )
            {
                if( kt.AutoDisplay )
                    ktList.Add( kt );
            }
            return ktList;
        }

        /// <summary> Retrieves the KeywordsTypes that are hidden when viewing a document of this document type
        /// </summary>
        public KeywordTypeList HiddenKeywordTypes
        {
            get
            {
                return _hiddenKeywordTypes.Value;
            }
        }

        /// <summary>
        /// Initialize instance of _HiddenKeywordTypes
        /// </summary>
        private KeywordTypeList initHiddenKeywordTypes()
        {
            var retList = new KeywordTypeList();

            foreach( KeywordType kt in KeywordTypes )
            {
                if( kt.IsHidden( this ) )
                    retList.Add( kt );
            }
            return retList;
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.HiddenKeywordTypes
        {
            get { return HiddenKeywordTypes; }
        }

        /// <summary> Retrieves the KeywordsTypes that are read-only when viewing a document of this document type
        /// </summary>
        public KeywordTypeList ReadOnlyKeywordTypes
        {
            get
            {
                return _readOnlyKeywordTypes.Value;
            }
        }

        /// <summary> Initialize instance of _ReadOnlyKeywordTypes </summary>
        private KeywordTypeList initReadOnlyKeywordTypes()
        {
            var retList = new KeywordTypeList();

            foreach( KeywordType kt in KeywordTypes )
            {
                if( kt.IsReadOnly( this ) )
                    retList.Add( kt );
            }

            return retList;
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.ReadOnlyKeywordTypes
        {
            get { return ReadOnlyKeywordTypes; }
        }

        /// <summary>
        /// Returns KeywordType list containing a list of keywords that have security masking for the doctype.
        /// </summary>
        public KeywordTypeList SecurityMaskedKeywordTypes
        {
            get { return _securityMaskedKeywordTypes.Value; }
        }

        /// <summary>
        /// Initialize instance of _SecurityMaskedKeywordTypes
        /// </summary>
        /// <returns></returns>
        private KeywordTypeList initSecurityMaskedKeywordTypes()
        {
            var retList = new KeywordTypeList();

            foreach( KeywordType kt in KeywordTypes )
            {
                if( kt.IsSecurityMasked )
                    retList.Add( kt );
            }

            return retList;
        }


        /// <summary>
        /// Gets the HKT GroupID of this DT so the GWR can determine which
        /// HKT Group to use for on view keywords.
        /// </summary>
        [ElementField("GroupID")]
        public long DocumentTypeGroupID
        {
            get
            {
                return dataObject.itemtypegroupnum;
            }

            set
            {
                dataObject.itemtypegroupnum = value;
            }
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.SecurityMaskedKeywordTypes
        {
            get { return SecurityMaskedKeywordTypes; }
        }

        #endregion

        #region File Types

        /// <summary>
        /// <seealso cref="FileTypes"/> Gets the fileType ID of this document type.
        /// </summary>
        [ElementField]
        public long FileTypeID
        {
            get { return dataObject.filetypenum; }
            private set { dataObject.filetypenum = value; }
        }

        /// <summary>
        /// Gets the FileType ref object of this DocType (based on the fileTypeID).
        /// </summary>
        public FileType FileType
        {
            get
            {
                return _fileType.Value;
            }
        }

        /// <summary> Initializes FileType </summary>
        public FileType initFileType()
        {
            return FileType.GetFileTypesForSystem( DataSourceName ).Find( FileTypeID );
        }

        /// <summary>
        /// Gets the file types configured for this document type.
        /// </summary>
        public List<FileTypes> AllowedFileTypes
        {
            get { return _allowedFileTypes.Value; }
        }

        /// <summary> Initializes AllowedFileTypes </summary>
        private List<FileTypes> initAllowedFileTypes()
        {
            var fileTypes = new List<FileTypes>();

            foreach( AllowedFileType allowed in AllowedFileTypeList.GetCachedList( DataSourceName ) )
            {
                if( allowed.DocumentTypeID == ID )
                    fileTypes.Add( ( FileTypes )allowed.FileTypeID );
            }

            return fileTypes;
        }


        /// <summary>
        /// Gets the list of allowed file types for this document type.
        /// This list has been filtered for the user's file types
        /// </summary>
        /// <param name="session">The session to interact with</param>
        /// <returns>A list of allowable <see cref="FileTypes"/> for this DocType</returns>
        public List<FileTypes> GetFileTypes( Session session )
        {
            //Get the file types available to the user
            List<FileTypes> userFileTypes = GetAllowedFiletypesForUser( session.User );
            bool userHasFileTypes = userFileTypes.Any();
            bool docTypeHasFileTypes = AllowedFileTypes.Any();
            // When both the user and the document type list file types, the result is their
            // intersection, which may be empty. If only one side lists any, that side is used
            // alone. If neither does, every import file type for the session is returned.
            if( userHasFileTypes && docTypeHasFileTypes )
            {
                //intersect the file types with those available for the document type
                return AllowedFileTypes.Intersect( userFileTypes ).ToList();
            }
            else if( docTypeHasFileTypes )
            {
                return AllowedFileTypes;
            }
            else if( userHasFileTypes )
            {
                return userFileTypes;
            }
            else
            {
                return FileType.GetFileTypesForImport( session ).Select( type => type.FileTypeID ).ToList();
            }
        }

        /// <summary>
        /// Returns a generic List of FileTypes, loaded with all the FileTypes
        /// a user can have.
        /// 
        /// This is all user file types, not the ones for printing
        /// </summary>
        private List<FileTypes> GetAllowedFiletypesForUser( User user )
        {
            UserGroupFileTypeList userGroupFileTypes = UserGroupFileTypeList.GetCachedList( DataSourceName );
            UserGroupList groups = user.GetUserGroups();
            List<FileTypes> allowedFileTypes = new List<FileTypes>();

            foreach( UserGroupFileType ugft in userGroupFileTypes )
            {
                // Collects each file type once if the user belongs to any group that grants it.
                if( !allowedFileTypes.Contains( ( FileTypes )ugft.FileTypeID ) )
                {
                    foreach( UserGroup ug in groups )
                    {
                        if( ug.ID == ugft.UserGroupID )
                        {
                            allowedFileTypes.Add( ( FileTypes )ugft.FileTypeID );
                            break;
                        }
                    }
                }
            }

            return allowedFileTypes;
        }

        #endregion

        #region RevisionControl

        /// <summary>
        /// Gets or sets the revision number of this document type.
        /// </summary>
        [ElementField]
        public long RevisionID
        {
            get
            {
                return dataObject.itrevnum;
            }
            set
            {
                dataObject.itrevnum = value;
            }
        }

        /// <summary>
        /// Returns the Document Type Revision for a Document or Institution.
        /// </summary>
        /// <param name="institutionID">The Institution for which we need the Document Type Revision.</param>
        /// <returns>Either the itrevnum for an dynamic institution or the revision rev for the document type
        /// .</returns>
        public long GetRevisionIDWithRespectToInstitution( long institutionID )
        {
            Int64 docTypeRevNum;
            // A null map, or an institution with no entry, falls back to the type's own current
            // revision.
            if( ( institutionRevisionMap == null ) || ( !institutionRevisionMap.TryGetValue( institutionID, out docTypeRevNum ) ) )
            {
                docTypeRevNum = dataObject.itrevnum;
            }
            return docTypeRevNum;
        }

        /// <summary>
        /// Returns a map of Institution to Revision for this document type or else NULL if the doctype is not subject
        /// to revision-by-institution.
        /// </summary>
        private System.Collections.Generic.IReadOnlyDictionary<long, long> institutionRevisionMap
        {
            get { return _institutionRevisionMap.Value; }
        }

        /// <summary> Initialize value of _InstitutionRevisionMap </summary>
        private System.Collections.Generic.IReadOnlyDictionary<long, long> initInstitutionRevisionMap()
        {
            return DocTypeRevByInst.GetMappingForDocumentType( this );
        }

        /// <summary>
        /// Gets the raw document type flags.
        /// IN ALMOST ALL CASES, USE OPTIONS MEMBERS INSTEAD.
        /// </summary>
        public long RawDocTypeFlags
        {
            get { return dataObject.itemtypeflags; }
        }

        ///<summary>
        /// Reads the Is Doc Revisible field
        ///</summary>
        public long RawRevisionFlags
        {
            get { return dataObject.isdocrevisionable; }
        }

        /// <summary>Reads uiflags, an OBSOLETE field which will be discontinued soon.</summary>
        public long UIFlags
        {
            get { return dataObject.uiflags; }
        }

        /// <summary>
        /// Gets the diskgroup ID the document type will utilize.
        /// </summary>
        public long DiskgroupID
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }

        #endregion

        public bool IsRenditionable
        {
            get { return Options.Renditionable; }
        }

        public bool IsRevisable
        {
            get { return Options.Revisable; }
        }

        /// <summary>
        /// Retrieves the retention type for a DocType based on the retention flags of the DocType.
        /// </summary>
        /// <returns>
        /// The retention type for a DocType.
        /// </returns>
        public RetentionType GetRetentionType()
        {
            // Masking with Permanent (4096 | 8192) keeps only the two type bits. Both bits set
            // means Permanent, and neither bit means Invalid.
            RetentionFlags retentionFlags = ( RetentionFlags ) ( Options.RetentionFlags & ( long ) RetentionFlags.Permanent );

            if( retentionFlags == RetentionFlags.Static )
            {
                return RetentionType.Static;
            }
            else if( retentionFlags == RetentionFlags.Dynamic )
            {
                return RetentionType.Dynamic;
            }
            else if( retentionFlags == RetentionFlags.Permanent )
            {
                return RetentionType.Permanent;
            }
            else
            {
                return RetentionType.Invalid;
            }
        }

        /// <summary>
        /// Retrieves the retention source based on the retention flags of the DocType.
        /// </summary>
        /// <returns>
        /// The retention source.
        /// </returns>
        public RetentionSource GetRetentionSource()
        {
            // DateStored is tested first, so when both source bits are set the result is
            // DateStored.
            if( FlagUtility.IsFlagSet( Options.RetentionFlags, RetentionFlags.DateStored ) )
            {
                return RetentionSource.DateStored;
            }
            else if( FlagUtility.IsFlagSet( Options.RetentionFlags, RetentionFlags.Keyword ) )
            {
                return RetentionSource.Keyword;
            }

            return RetentionSource.None;
        }

        private static long RetentionTypeToRetentionFlags( RetentionType type )
        {
            switch( type )
            {
                case RetentionType.Invalid:
                    return 0;
                case RetentionType.Static:
                    return ( long ) RetentionFlags.Static;
                case RetentionType.Dynamic:
                    return ( long ) RetentionFlags.Dynamic;
                case RetentionType.Permanent:
                    return ( long ) RetentionFlags.Permanent;
            }

            throw new ArgumentException( "Invalid RetentionType value." );
        }

        private static long RetentionSourceToRetentionFlags( RetentionSource source )
        {
            switch( source )
            {
                case RetentionSource.None:
                    return 0;
                case RetentionSource.DateStored:
                    return ( long ) RetentionFlags.DateStored;
                case RetentionSource.Keyword:
                    return ( long ) RetentionFlags.Keyword;
            }

            throw new ArgumentException( "Invalid RetentionSource value." );
        }

        #endregion
        #region ILockable Implementation

        public long LockKeyID { get { return ID; } }

        public LockType LockType { get { return LockType.Core_DocType; } }

        /// <summary>
        /// Reports the current time on every read instead of a stored lock time.
        /// </summary>
        public DateTime LockTime { get { return DateTime.Now; } }

        #endregion

        #region System.Object overrides

        /// <summary> Equals implementation </summary>
        public override bool Equals( object other )
        {
            // Equality and the hash code depend only on ID. Types from different data sources that
            // share an ID compare equal.
            var docType = other as DocumentType;

            if( docType != null )
            { return ID.Equals( docType.ID ); }

            return false;
        }

        /// <summary> GetHashCode implementation </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        #endregion

        #region IDocumentType interface support
        IDocumentTypeOptions IDocumentType.Options
        {
            get { return Options; }
        }
        #endregion

        #region Retention

        ///<summary>
        /// Allows the calling solution to permanently flag a document type for external retention control,
        /// without requiring the user to open the document designer on that document type.
        ///</summary>
        ///<param name="session">Session to use to set the retention.</param>
        ///<param name="type">The main retention method, typically Static, Dynamic or Permanent.</param>
        ///<param name="source">The source of the retention triggering point.</param>
        ///<param name="years">
        /// The number of years retention, for Static and Dynamic retention methods.
        /// The value is stored as a signed byte.
        /// </param>
        ///<param name="months">
        /// The number of months retention, for Static and Dynamic retention methods.
        /// </param>
        ///<param name="days">
        ///The number of days retention, for Static and Dynamic retention methods.
        ///</param>
        /// <param name="keytypenum">The key type number of the retention date keyword.</param>
        public void SetRetentionByExternalSystem( Session session, RetentionType type, RetentionSource source,
            long years, long months, long days, long keytypenum )
        {

            // Packs the period into one value: the low 8 bits of years, sign-extended, go in bits
            // 24 and up, months go in bits 16 to 23, and days in bits 0 to 15. For example, 2
            // years, 3 months and 10 days gives (2 << 24) + (3 << 16) + 10 = 33751050. A negative
            // year count stays negative, and years past the sbyte range wrap.
            long retentionPeriod = ( ( ( sbyte )years << 24 ) + ( ( months & 0xFF ) << 16 ) + ( days & 0xFFFF ) );

            //its not very nice to //not// overwriting bits that we do not manage...
            long docTypeFlags = ( long )Options.RawDocumentTypeFlags;
            // Clears the retention type and source bits before setting the new ones. Dynamic |
            // Permanent also covers the Static bit, because Permanent is Static | Dynamic (4096 |
            // 8192). Bits outside these four are kept as they are.
            docTypeFlags &= ~ ( long )( RetentionFlags.Dynamic | RetentionFlags.Permanent | RetentionFlags.DateStored | RetentionFlags.Keyword );
            docTypeFlags |= RetentionTypeToRetentionFlags( type );
            docTypeFlags |= RetentionSourceToRetentionFlags( source );

            long itemTypeFlags2 = dataObject.itemtypeflags2;

            // Bit 0x8 of the second flag set is Flags2.PolicyCenterRetention. It is set for any
            // valid retention type and cleared when the type is Invalid.
            if( type == RetentionType.Invalid )
            {
                itemTypeFlags2 &= ~0x8;
            }
            else
            {
                itemTypeFlags2 |= 0x8;
            }

            //log the retention configuration change
            DocRetentionUtility.LogConfigurationChangesByExternalSystem( session, this, type, source, retentionPeriod, keytypenum );

            // Data access layer
            var myData = new DocumentTypeDataAccess( session.DataSourceName );

            // Store the information
            myData.StoreRetentionSettings( this.ID, docTypeFlags, itemTypeFlags2, retentionPeriod, keytypenum );

            // Save the new settings in-memory, to be read immediately by the same thread.
            this.dataObject.itemtypeflags = docTypeFlags;
            this.dataObject.itemtypeflags2 = itemTypeFlags2;
            this.Options.RetentionPeriod = retentionPeriod;
            this.Options.RetentionDateKeyTypeNum = keytypenum;

        }

        #endregion
    }
}
