using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Meldanix.WorkView.ExternalEnums
{
    /// <summary>
    /// A list of all the items to cache
    /// </summary>
    public enum CoreAbsCacheKey : long
    {
        /// <summary>
        /// Active Capture Data Group ID to export notification object map
        /// </summary>
        ACConfigRexExData,

        /// <summary>
        /// The prefix and official identity Accounting entity based privileges ID
        /// </summary>
        AccountNumberTypeID,

        /// <summary>
        /// The Caching for Workflow Task Configurations
        /// </summary>
        WfTaskConfiguration,

        /// <summary>
        /// Key for the List of Active Approved Rulset IDs
        /// </summary>
        ActiveUnpublishedRuleSetIDs,

        /// <summary>
        /// Used for storing Active Xstaging error codes, saving a round trip to the DB
        /// </summary>
        ActiveXStagingErrorCode,

        /// <summary>
        /// While this collection contains the list of all web services,
        /// adhoc tasks and system tasks it should only be used to getting
        /// web services and adhoc tasks.  To read or write system
        /// tasks please use the collection with the cache key SystemTasks.
        /// </summary>
        AdhocAndWebTasks,

        /// <summary>
        /// Cache key for the administrative services
        /// </summary>
        AdministrationServices,

        /// <summary>
        /// This collection contains the list of all Administator users on the system,
        /// stored in the form of the SystemUserInfo objects
        /// </summary>
        AdminUserList,

        /// <summary>
        /// Whether AFRM Schema is updated or not
        /// </summary>
        AFRM_IsSchemaUpdateComplete,

        /// <summary>
        /// Used to cache the session security manager between calls,
        /// until a policy change occurs
        /// </summary>
        AfrmSecurityManager,

        /// <summary>
        /// List of all Agenda Item Types
        /// </summary>
        AgendaItemTypeList,

        /// <summary>
        /// Cache key for the Agenda Public file download settings
        /// </summary>
        AgendaPublicDocTypeIDList,

        /// <summary>
        /// Cache key for the Agenda Public item title field settings
        /// </summary>
        AgendaPublicItemTitleFieldTypeList,

        /// <summary>
        /// Cache key for the Agenda public access settings
        /// </summary>
        AgendaPublicAccessOptions,

        /// <summary>
        /// Retrieves all Workview AI forms
        /// </summary>
        AIForms,

        /// <summary>
        /// Retrieves all Workview AI form identification fields above form fields
        /// </summary>
        AIFormIdentificationFields,

        /// <summary>
        /// Retrieves all Workview AI form fields excluding sub fields
        /// </summary>
        AIFormFields,

        /// <summary>
        /// Retrieves all Workview AI form sub fields
        /// </summary>
        AIFormSubFields,

        /// <summary>
        /// Retrieves all Workview AI data fields
        /// </summary>
        AIDataFields,

        /// <summary>
        /// Retrieves all AI Quick Forms
        /// </summary>
        AIQuickForms,

        /// <summary>
        /// Retrieves All Quick Form Fields
        /// </summary>
        AIQuickFormFields,

        /// <summary>
        /// List of Actions data sets
        /// </summary>
        AllActions,

        /// <summary>
        /// Cache key for the List of Workflow Approval Processes
        /// </summary>
        AllApprovalProcesses,

        /// <summary>
        /// Cache variable that holds all graphical styles used for steps and queues
        /// </summary>
        AllGraphicalStyles,

        /// <summary>
        /// Cache key for the session collection of legacy workflow lifecycle definitions for the current session
        /// based on the security manager of the user.
        /// </summary>
        AllLegacyLifeCycles,

        /// <summary>
        /// Cache key for the session collection of workflow lifecycle definitions for the current session
        /// based on the security manager of the user.
        /// </summary>
        AllLifeCycles,

        /// <summary>
        /// Operational system wide cache
        /// </summary>
        AllLDeletedLifeCycles,

        /// <summary>
        /// Operational system wide cache
        /// </summary>
        AllLifeCycleShapes,

        /// <summary>
        /// Operational system wide cache
        /// </summary>
        AllLifeCyclesTCAndCore,

        /// <summary>
        /// Cache key for the List of supervisor Organizational Charts
        /// </summary>
        AllOrgCharts,

        /// <summary>
        /// A list of all file types allowed by the system
        /// </summary>
        AllowedFileTypes,

        /// <summary>
        /// All PortfolioRelationMappings in the WorkView system per the active operational schema
        /// This includes deleted PortfolioRelationMappings
        /// </summary>
        AllPortfolioRelationMappings,

        /// <summary>
        /// All PortfolioRelations in the WorkView system per the active operational schema
        /// </summary>
        AllPortfolioRelations,

        /// <summary>
        /// All PortfolioTypes in the WorkView system per the active operational schema
        /// </summary>
        AllPortfolioTypes,

        /// <summary>
        /// Cache variable that retrieves all Non Deleted Workflow Queues
        /// </summary>
        AllQueues,

        /// <summary>
        /// Cache variable that retrieves all Deleted Workflow Queues
        /// </summary>
        AllDeletedQueues,

        /// <summary>
        /// Cache key for the List of all Roles
        /// </summary>
        AllRoles,

        /// <summary>
        /// Cache key for the List of all Rule Classes
        /// </summary>
        AllRuleClasses,

        /// <summary>
        /// Cache key for the List of all Rules
        /// </summary>
        AllRules,

        /// <summary>
        /// List of all SchedulerTimers
        /// </summary>
        AllSchedulerTimers,

        /// <summary>
        /// Cache key for the List of all System Tasks
        /// </summary>
        AllSystemTasks,

        /// <summary>
        /// Cache key for the List of all Task Lists
        /// </summary>
        AllTaskLists,

        /// <summary>
        /// List of all Timers
        /// </summary>
        AllTimers,

        /// <summary>
        /// It has a collection of all the web service infos
        /// It is only meant for getting web services info
        /// </summary>
        AllWebServiceInfos,

        /// <summary>
        /// Cache key for the List of all Events
        /// </summary>
        AllWorkflowEvents,

        /// <summary>
        /// Caches the Hyperlinks for the Agenda Item Field Types for the currently loaded Agenda
        /// </summary>
        AMAgendaItemFieldTypes,

        /// <summary>
        /// A hash of the workflow security clearances and the associated fields, not available when not in workflow studio, keyed on agenda item sort order.
        /// </summary>
        AMItemFieldHash,

        /// <summary>
        /// The layout for the currently loaded Agenda object
        /// </summary>
        AMLayout,

        /// <summary>
        /// Cache key for the body members of the defined meeting body
        /// </summary>
        AMMeetingBodyMembers,

        /// <summary>
        /// Caches the Hyperlinks for the Section Field Types for the currently loaded Agenda
        /// </summary>
        AMSectionFieldTypes,

        /// <summary>
        /// A hash of the workflow security clearances and the associated fields, not available when not in workflow studio, keyed on section sort order.
        /// </summary>
        AMSectionFieldHash,

        /// <summary>
        /// Caches the Hyperlinks for the Document types utilized as Supporting documents for the Agenda
        /// </summary>
        AMSupportingDocTypes,

        /// <summary>
        /// Cache the configuration for the metadata search models
        /// </summary>
        AnalysisChartSearch,

        /// <summary>
        /// Indicates the Analysis user settings entity based privilege key
        /// </summary>
        AnalysisKey,

        /// <summary>
        /// List of Users with the global analyst privilege group
        /// </summary>
        AnalystCoders,

        /// <summary>
        /// List all the analysts
        /// </summary>
        Analysts,

        /// <summary>
        /// List of AnalystWorkRule objects
        /// </summary>
        AnalystWorkRuleList,

        /// <summary>
        /// This cache group stores the ERP and Integration Framework list
        /// </summary>
        APERPs,

        /// <summary>
        /// This cache group stores the scan queue ERPs
        /// </summary>
        APScanQueueERPs,

        /// <summary>
        /// This cache group stores the vendor identifier.
        /// </summary>
        APVendorIdentifier,

        /// <summary>
        /// This cache group stores the vendors.
        /// </summary>
        APVendors,

        /// <summary>
        /// Used to hold the client side printing job used by Async processes
        /// </summary>
        ASyncClientPrintJob,

        /// <summary>
        /// Object to contain async messages to develop WF to do load balancing
        /// </summary>
        AsyncEvaluateWorkItems,

        /// <summary>
        /// Object to contain async messages
        /// </summary>
        AsyncResult,

        /// <summary>
        /// Map containing all of the job names and their current result
        /// </summary>
        AsyncShareBaseArchival,

        /// <summary>
        /// Cache key for the Async System Work Map keyed by UserID
        /// </summary>
        AsyncSystemWork,

        /// <summary>
        /// Cache key for the Async Timer Info
        /// </summary>
        AsyncTimerWork,

        /// <summary>
        /// A cache of the authorized document types for all users, keyed by UIPrefID.  Used to pre-populate the workitem security manger.
        /// </summary>
        AuthorizedDocumentTypesForAllUsersByUIPrefID,

        /// <summary>
        /// Will list all the facilities a user is authorized
        /// </summary>
        AuthorizedFacilities,

        /// <summary>
        /// A cache of the authorized facilities for all users.  Used to pre-populate the workitem security manger.
        /// </summary>
        AuthorizedFacilitiesForAllUsers,

        /// <summary>
        /// Indicates the document types which expansion strategies are not to be performed on
        /// </summary>
        AutofillDocumentTypeExpansionStrategyMap,

        /// <summary>
        /// List of the document type codes which are eligible for automatic review processing
        /// in the review engine
        /// </summary>
        AutomaticDocumentDeficiencyTypeList,

        /// <summary>
        /// Indicates the ID of the current user's auto open queue
        /// </summary>
        AutoOpenQueueOfCurrentUser,

        /// <summary>
        /// A list of Unity Doc types that use the available recipients lists
        /// </summary>
        AvailableKeywordTypeList,

        /// <summary>
        /// Indicates the active set of recipients in the Licensee table
        /// </summary>
        AvailableRecipientLicenses,

        /// <summary>
        /// This caches the mapping of keyword type indices to tokenized names so that we don't have to perform many
        /// repeated lookups of keyword type indices to tokenized names
        /// </summary>
        BAMQueryEngineKeywordNameMap,

        /// <summary>
        /// This caches the mapping of queue indices to tokenized names so that we don't have to perform many
        /// repeated lookups of queue indices to tokenized names
        /// </summary>
        BAMQueryEngineWorkflowQueueMap,

        /// <summary>
        /// This caches the mapping of lifecycle indices to tokenized names so that we don't have to perform many
        /// repeated lookups of lifecycle indices to tokenized names
        /// </summary>
        BAMQueryEngineWorkflowLifecycleMap,

        /// <summary>
        /// This caches the mapping of role indices to tokenized names so that we don't have to perform many
        /// repeated lookups of role indices to tokenized names
        /// </summary>
        BAMQueryEngineWorkflowRoleMap,

        /// <summary>
        /// The list of markups bookmark objects for a specific document version
        /// </summary>
        Bookmarks,

        /// <summary>
        /// Will store the business calendar data
        /// </summary>
        BusinessCalendars,

        /// <summary>
        /// This cache is used to hold the returned unitygetgroups users from the FMWeb integartion
        /// </summary>
        CachedUserGroupInfoProvider,

        /// <summary>
        /// This cache is used to hold the returned unitygetuser users from the FMWeb integartion
        /// </summary>
        CachedUserInfoProvider,

        /// <summary>
        /// This cache is used to hold the returned unitygetusermailinfo users from the FMWeb integartion
        /// </summary>
        CachedUserMailInfoProvider,

        /// <summary>
        /// This cache holds a list of all the keyword types that are marked as key fields.  They should always be cached
        /// as they will seldom change.
        /// </summary>
        CacheKeys,

        /// <summary>
        /// This cache contains the byte arrays for parent upload info files.
        /// </summary>
        CanvasCoreUploadID,

        /// <summary>
        /// This cache contains the core entities for the parent upload info files.
        /// </summary>
        CanvasCoreUploadInfo,

        /// <summary>
        /// Cascading data set
        /// </summary>
        CascadingDataSets,

        /// <summary>
        /// Chart metadata
        /// </summary>
        ChartMetaDataList,

        /// <summary>
        /// This cache holds the corrections documents by document type.  This is the base document for a list of documents checked out
        /// by a chart based action or workflow.
        /// </summary>
        CheckedOutByActionDocumentList,

        /// <summary>
        /// This queue will hold classifed documents
        /// </summary>
        ClassificationVerificationProcess,

        /// <summary>
        /// This queue will hold documents for preparation
        /// </summary>
        DocumentPreparationProcess,

        /// <summary>
        /// Cache key for the Product Code List from the client side
        /// </summary>
        ClientProductCodeSet,

        /// <summary>
        /// If a clinical code with a NULL system is specified, this is the clinical code ID that should be used in its place.
        /// </summary>
        ClinicalId,

        /// <summary>
        /// Cache for the API BaseWebClient calls
        /// </summary>
        CMIS,

        /// <summary>
        /// List of Users with the global coder privilege group
        /// </summary>
        Coders,

        /// <summary>
        /// List of CodingFlow that are accessible by the user
        /// </summary>
        CodingFlowList,

        /// <summary>
        /// List of CodingQueue that are accessible by the user
        /// </summary>
        CodingQueueList,

        /// <summary>
        /// This cache stores a comma-delimited list of the refids of the queues that make up the "Combined Inbox" in the wv client
        /// </summary>
        CombinedInboxQueues,

        /// <summary>
        /// This cache stores a list of view modules for MVC mode
        /// </summary>
        CompositionModule,

        /// <summary>
        /// Cache Rule Processor configurations
        /// </summary>
        Config,

        /// <summary>
        /// Cache Rule Processor Configuration Managers
        /// </summary>
        ConfigMgr,

        /// <summary>
        /// Cache Cookies
        /// </summary>
        Cookie,

        /// <summary>
        /// Cache Cookie Containers
        /// </summary>
        CookieContainer,

        /// <summary>
        /// Dictionary of Core Access Tokens stored by their serial number.  The value of the dictionary is a tuple, with the
        /// first member being the CoreAccessToken instance, and the second member being a DateTime representing the sliding
        /// expiration date of the token.
        /// </summary>
        CoreAccessToken,

        /// <summary>
        /// If there are any configuration timeouts for Core Access Tokens that come from policy, we
        /// keep up-to-date while WorkView is running in an array of this cache key
        /// </summary>
        CoreAccessTokenConfiguration,

        /// <summary>
        /// List of the document type to manual complete mappings which defines what the document category
        /// should be changed to when performing a correction on a document type
        /// </summary>
        CorrectionTaskCompleteDocumentTypeRuleList,

        /// <summary>
        /// Collection of WorkflowQueryToken ListContainers
        /// </summary>
        CQTokenListContainer,

        /// <summary>
        /// Collection of WorkflowQueryUserColumn  ListContainers
        /// </summary>
        CQUserColumnListContainer,

        /// <summary>
        /// Unity cross references configurations - configured documents and keywords
        /// </summary>
        CrossReferenceInfoList,

        /// <summary>
        /// Unity cross references configurations - configured templates and keywords
        /// </summary>
        CrossReferenceTemplateInfoList,

        /// <summary>
        /// Crypto Helper Config Settings (SMTP).
        /// </summary>
        CryptoHelperConfigSettingsProperties,

        /// <summary>
        /// Container for Currency Formats
        /// </summary>
        CurrencyFormatList,

        /// <summary>
        /// The current user session's MRN
        /// Used by healthcare integration points
        /// </summary>
        CurrentUserSessionMRN,

        /// <summary>
        /// Cache key which contains the list of custom queries for a given workflow queue.
        /// </summary>
        CustomQueryList,

        /// <summary>
        /// Cache key which contains the list of custom queries properties for a given workflow queue.
        /// </summary>
        CustomQueryProperties,

        /// <summary>
        /// Custom query document type groups
        /// </summary>
        CustomQueryXDocumentTypeGroupList,

        /// <summary>
        /// Custom query document types
        /// </summary>
        CustomQueryXDocumentTypeList,

        /// <summary>
        /// Custom query folder types
        /// </summary>
        CustomQueryXFolderTypeList,

        /// <summary>
        /// Map controls for indexes worklist custom filter keyword dropdowns
        /// </summary>
        CustomQueryXKeywordTypeCache,

        /// <summary>
        /// The SQL command timeout period for dashbboard queries.
        /// </summary>
        DashboardCacheSqlCommandTimeout,

        /// <summary>
        /// For Global Search, Datasource refids will be overridden as per the entity's "Global Search Data Sources"
        /// chosen when creating the Entity based on Document Type
        /// </summary>
        DatasourceOverride,

        /// <summary>
        /// Used in retreiving the Global Keyword Type used to represent DOE.
        /// </summary>
        DateOfServiceTypeID,

        /// <summary>
        /// Cache used for Document Composition
        /// </summary>
        dcCompositionCache,

        /// <summary>
        /// Used to store a map of overriden security clearances for the purpose of assigning a document super user
        /// </summary>
        dcSecurityOverrideCache,

        /// <summary>
        /// Cache key for archival properties
        /// </summary>
        dcArchivalCache,

        /// <summary>
        /// Deficiency notifier settings object
        /// </summary>
        DeficiencyNotifierSettings,

        /// <summary>
        /// Contains all the delivery methods
        /// </summary>
        DeliveryMethodList,

        /// <summary>
        /// Points to a list of .csv files that contains information for RVWUPDATE.exe
        /// </summary>
        DeploymentUpdateFiles,

        /// <summary>
        /// Points to the device UUID used for system identification purposes
        /// </summary>
        DeviceGuid,

        /// <summary>
        /// Points to the server trusted device ID used for system identification purposes
        /// </summary>
        DeviceId,

        /// <summary>
        /// List of disconnected objects keyed by an ID set by the caller
        /// </summary>
        DisconnectedObjects,

        /// <summary>
        /// Disconnected Streaming Upload Info
        /// </summary>
        DisconnectedStreamingUploadInfo,

        /// <summary>
        /// Doc type diskgroup locks.
        /// Object of type DiskgroupKeyList.
        /// </summary>
        DiskgroupKeyList,

        /// <summary>
        /// Private object used to help implement Diskgroup Locks.
        /// </summary>
        DiskGroupLocks,

        /// <summary>
        /// Cache key for whether to always use the DocLinkModule or if the use should be able to set it
        /// </summary>
        DocLinkConfig,

        /// <summary>
        /// Cached list of DocPop URLs for the DocPop Service
        /// </summary>
        DocPopUrls,

        /// <summary>
        /// Document Type Field Cross Reference List
        /// </summary>
        DocTypeCrossReferenceList,

        /// <summary>
        /// List of DocTypeGroup objects
        /// </summary>
        DocTypeGroupList,

        /// <summary>
        /// This cache is used to hold the returned users internal document types
        /// </summary>
        DocTypeList,

        /// <summary>
        /// Cache variable that holds permissions applied to all doc types for a specific client product
        /// </summary>
        DocTypePermissions,

        /// <summary>
        /// Cache key for the doc type query warning level
        /// </summary>
        DocTypeQueryWarningLevel,

        /// <summary>
        /// Lookup cache for resolving list of RevisionIDs for a given instance ID 
        /// </summary>
        DocTypeRevByInstList,

        /// <summary>
        /// Lists the mappings of document types to their default XForm templates
        /// </summary>
        DocTypeXFormTemplateList,

        /// <summary>
        /// Cache key for DocumentComposition cache update lock.
        /// </summary>
        DocumentCompositionThrottleLock,

        /// <summary>
        /// Cache variable that holds old document compositions (for DocumentComposition Module)
        /// </summary>
        DocumentPacketCache,

        /// <summary>
        /// Object that holds the document privilege override collection
        /// </summary>
        DocumentPrivilegeOverrideCacheKey,

        /// <summary>
        /// This cache is used to hold the result count of the current query definition
        /// </summary>
        DocumentQuery,

        /// <summary>
        /// This cache is used to store result of a classification query
        /// </summary>
        DocumentResults,

        /// <summary>
        /// This queue will hold documents that need to be separated
        /// </summary>
        DocumentSeparation,

        /// <summary>
        /// This queue will hold documents that have been queued for review through separation again
        /// </summary>
        DocumentSeparationProcess,

        /// <summary>
        /// This queue will hold separated documents
        /// </summary>
        DocumentReviewProcess,

        /// <summary>
        /// List of all document template file expansions for a document type.  This final collection
        /// will have already had all filename pattern expansions resolved.
        /// </summary>
        DocumentTemplateList,

        /// <summary>
        /// This cache is used to hold the returned documents internal authorization information
        /// </summary>
        DocumentToken,

        /// <summary>
        /// This cache is used to hold the returned users internal document type
        /// </summary>
        DocumentType,

        /// <summary>
        /// Document Type Field Cross Reference List
        /// </summary>
        DocumentTypeCrossReferenceList,

        /// <summary>
        /// List of DocumentToken/INamedObject to see what clients can override the extensions
        /// </summary>
        DocumentTypeExtensionHandler,

        /// <summary>
        /// Object that holds the override privilege collection per document type
        /// </summary>
        DocumentTypePrivilegeOverrideCacheKey,

        /// <summary>
        /// List of doc types for which new review results will be appended to the existing.
        /// </summary>
        DocumentTypeSkipReanalysisRuleList,

        /// <summary>
        /// Caches the mapping information between document types and life cycles
        /// </summary>
        DocumentTypesxLifeCycles,

        /// <summary>
        /// Mapping of keyword keysets to document types
        /// </summary>
        DocumentTypeXKeywordGroupList,

        /// <summary>
        /// Map controls for indexes and queue page keyword dropdowns
        /// </summary>
        DocumentTypeXKeywordTypeCache,

        /// <summary>
        /// Cache key for Document Type X MergeItem List
        /// </summary>
        DocumentTypeXMergeItemList,

        /// <summary>
        /// Cache key for Document Type X System Task List
        /// </summary>
        DocumentTypeXSystemTaskList,

        /// <summary>
        /// Cache for tocuments in document type groups
        /// </summary>
        DTGxDocumentTypeCache,

        /// <summary>
        /// Cache for keyrecords in document type groups
        /// </summary>
        DTGxKeyRecordTypeCache,

        /// <summary>
        /// Document type field cross reference cache
        /// </summary>
        DTxCrossReferenceCache,

        /// <summary>
        /// DocumentType Loader for DocType Association
        /// </summary>
        DualDeficiencyDocumentTypesLoader,

        /// <summary>
        /// Members have no explicit values, so each one is one more than the member above, counting
        /// from 0 at ACConfigRexExData. Inserting, removing or reordering any member above this one
        /// shifts this value and every value after it.
        /// </summary>
        DynamicDocumentContentInfoList,

        /// <summary>
        /// Cache for Dynamic Document images.
        /// </summary>
        DynamicDocumentImageFiles,

        /// <summary>
        /// Cache key for Dynamic Document Statement Layout
        /// </summary>
        DynamicDocumentStatementLayout,

        /// <summary>
        /// Cache key for ODF File information.
        /// </summary>
        DynamicDocumentODFFile,

        /// <summary>
        /// This key's numeric value depends on its position, so moving it changes any cast or
        /// stored long that was taken from it.
        /// </summary>
        DynamicFolderContentInfoList,

        /// <summary>
        /// Cache key for Folder type association of Instance ID's.
        /// </summary>
        DynamicItemTypeFolderTypeCache,

        /// <summary>
        /// User key of the Device to Register
        /// </summary>
        DeviceRegistrationUserKey,

        /// <summary>
        /// Server device key to represent the server
        /// </summary>
        DeviceRegistrationDeviceKey,

        /// <summary>
        /// Random client generated key
        /// </summary>
        DeviceRegistrationClientotp,

        /// <summary>
        /// Random server generated key
        /// </summary>
        DeviceRegistrationServerotp,

        /// <summary>
        /// Holds a mapping used during device registration
        /// </summary>
        DeviceRegistrationMap,

        /// <summary>
        /// Keyed to a security manager object used to populate a user's eCopy devices/products
        /// </summary>
        EcProduct,

        /// <summary>
        /// A list of compatible eCopy products obtained from the server
        /// </summary>
        EcProductList,

        /// <summary>
        /// This cache stores a list of view modules for MVC mode
        /// </summary>
        EditorModule,

        /// <summary>
        /// Cache key for doc types that can be transferred from/to
        /// </summary>
        EditTransDocTypes,

        /// <summary>
        /// Cache variable that holds all Electronic Forms
        /// </summary>
        ElectronicFormList,

        /// <summary>
        /// Cache variable that holds all Electronic Form Revisions
        /// </summary>
        ElectronicFormRevisionList,

        /// <summary>
        /// Used when checking if there is an option file for this system.
        /// This option file will dtemrine if whether to stream the AVI files from the database
        /// </summary>
        EmpowerSettings,

        /// <summary>
        /// Cache objects used to Batch Data Entity Query Entity
        /// If the cache is not used created instances of the DMLBatch and DQLBatch
        /// after each process is called
        /// </summary>
        EntityBatchOperation,

        /// <summary>
        /// Cache Entity Type info
        /// </summary>
        EntityType,

        /// <summary>
        /// Cache key for the Epic Settings so that it is not re-loaded from the ksets.
        /// </summary>
        EpicSettings,

        /// <summary>
        /// Cache key for the Epic User Mapping Cache
        /// </summary>
        EpicUserMapping,

        EPlanReviewTypeXDisciplineList,

        /// <summary>
        /// Cache Event Manager group
        /// </summary>
        EventManager,

        ExtensionToFileTypeMimeType,

        /// <summary>
        /// List of Deficiency types to populate deficiency activity for document types
        /// </summary>
        ExternalChartDeficiencyTypeList,

        /// <summary>
        /// List of external document types
        /// </summary>
        ExternalDeficiencyDocumentTypeList,

        /// <summary>
        /// this cache is for tempfiles from external systems to resolve the RED expansion
        /// </summary>
        ExternalDocumentCache,

        /// <summary>
        /// Cache the count of external references that this entry heavily relies upon
        /// </summary>
        ExternalReferenceCounter,

        /// <summary>
        /// Used for integrations to hold external systems identifiers and data when a connection window object is not present
        /// </summary>
        ExternalSystemManager,

        /// <summary>
        /// Provides the BAMQuery heuristic to handle CaseMetrics external data queries
        /// </summary>
        ExternalTextQuery,

        /// <summary>
        /// Cache object containing configuration for AppSettings for the FieldApp assembly
        /// </summary>
        FieldAppConfigHashDictionary,

        /// <summary>
        /// Holds the map containing information for the FieldReporting temporary files on the server
        /// </summary>
        FieldReportingTempFileCache,

        /// <summary>
        /// Holds single instance a Field Reporting temporary file stream
        /// </summary>
        FieldReportingTempFileStream,

        /// <summary>
        /// Cache the file access object to avoid lookuping up the config every time
        /// </summary>
        FileAccessImpl,

        /// <summary>
        /// This cache is used to hold an instance of a WorkView file token which holds information that describes an open file
        /// </summary>
        FileToken,

        /// <summary>
        /// Cache variable that holds the list of file types
        /// </summary>
        FileTypeList,

        /// <summary>
        /// Cache the list of file types that are permitted to be imported
        /// </summary>
        FileTypesForImport,

        /// <summary>
        /// Cache the file type to mime type and extensions mapping
        /// </summary>
        FileTypeToExtensionMimeType,

        /// <summary>
        /// Cache variable that holds a list of filters
        /// </summary>
        FilterList,

        /// <summary>
        /// This cache is used to hold all instance autokey information, for every instance autokey for every client
        /// </summary>
        FolderAutoKeysInfo,

        /// <summary>
        /// Cache key for the folder manager
        /// </summary>
        FolderManager,

        /// <summary>
        /// Map tracking folders being processed by fill folder async requests
        /// </summary>
        FolderMap,

        /// <summary>
        /// Cache variable that holds all NoteTypes for the current user
        /// </summary>
        FolderNoteTypeList,

        /// <summary>
        /// This cache is used to hold a user's folder templates
        /// </summary>
        FolderTemplateList,

        /// <summary>
        ///  Cache variable that holds all fields of FolderTypeKeywordOrder
        /// </summary>
        FolderTypeKeywordOrderDocumentList,

        /// <summary>
        /// Cache variable that holds a list of FolderTypeKeywordOrder by keyword set.
        /// </summary>
        FolderTypeKeywordOrderList,

        /// <summary>
        /// Map controls for indexes and queue page keyword dropdowns
        /// </summary>
        FolderTypeKeywordTypeCache,

        /// <summary>
        /// A list of folder types and their find cache
        /// </summary>
        FolderTypeList,

        /// <summary>
        /// Object storing the folder privilege override collections
        /// Key = referenceid of the object
        /// Value = folder privilege override cache
        /// </summary>
        FolderTypePrivilegeOverrideCacheKey,

        /// <summary>
        /// Mapping of keyword keysets to folder types
        /// </summary>
        FolderTypeXKeywordGroupList,

        /// <summary>
        /// Holds the class for the dynamic folder xml
        /// </summary>
        FolderXmlCacheItem,

        /// <summary>
        /// Cache key for all font sizes in client side printing
        /// </summary>
        FontSettings,

        /// <summary>
        /// Cache key for all font styles available in client side printing
        /// </summary>
        FontStructureList,

        /// <summary>
        /// The ISDocumentLockId Session Variable is cached, and should be used to store the most current ISDocumentLockId object
        /// </summary>
        FormLockKey,

        /// <summary>
        /// List of LogicalCollectionFullTextIndex objects
        /// This cache will contain active FullTextIndexes on LogicalCollections.
        /// Query Engine uses this to determine if it should query against Memos.Body or the LogicalCollectionFullTextIndex
        /// </summary>
        FullTextIndexList,

        /// <summary>
        /// Dictionary of LogicalCollectionFullTextIndex objects
        /// This cache will contain active FullTextIndexes on LogicalCollections.
        /// Query Engine uses this to determine if it should query against Memos.Body or the LogicalCollectionFullTextIndex
        /// </summary>
        FullTextIndexDictionary,

        /// <summary>
        /// Cache key for the full-text indexing long running operation.
        /// </summary>
        FullTextLongRunning,

        /// <summary>
        /// Cache key for the list of FT servers
        /// </summary>
        FullTextServerList,

        /// <summary>
        /// Only the member name ties this key to what is stored under it. Renaming it breaks any
        /// lookup that parses the name with Enum.Parse or uses ToString.
        /// </summary>
        FullTextCatalogList,

        /// <summary>
        /// CentricitySettings, stored per client so that it becomes available when
        /// emsentric module started
        /// </summary>
        GECentricitySettings,

        /// <summary>
        /// Localization cache key for file type to mimetype and the reverse lookup
        /// </summary>
        MimeTypeToFileType,

        /// <summary>
        /// The USCR keys run consecutively, so their values form one contiguous block. Adding a
        /// member inside the block moves every member after it.
        /// </summary>
        USCRASAClassificationTypes,

        USCRBiopsyPriorityTypes,

        USCRConditions,

        USCRDetailProcedureTypes,

        USCRExpressions,

        USCRFacilityLogoTypes,

        USCRFieldTypes,

        USCRHL7DestinationTypes,

        USCRHL7MessageTypes,

        USCRHL7OBSTermTypes,

        USCRHL7OutboundMessages,

        USCRImpressionTypes,

        USCRIndicationTypes,

        USCRInstrumentTypes,

        USCRLocations,

        USCRLocationFindingTypes,

        USCRPathologyTypes,

        USCRPlaceholders,

        USCRPrepQualityTypes,

        USCRProcedureTypes,

        USCRProcedureTypeDocumentTypes,

        USCRProcedureTypeFindingTypes,

        USCRRecallReasonTypes,

        USCRRecommendTypes,

        USCRReportSections,

        USCRSystemSettings,

        /// <summary>
        /// This cache stores the entity-based delivery locations for CoreAbstraction.
        /// </summary>
        GlobalEntityBasedDeliveryLocations,

        /// <summary>
        /// This cache stores the entity-based repositories for CoreAbstraction.
        /// </summary>
        GlobalEntityBasedRepositories,

        /// <summary>
        /// This cache is used to hold the keyword types for a doc type that exist on the disk group
        /// </summary>
        HashedDataKeywordCache,

        /// <summary>
        /// Cache variable that holds a general hash table
        /// </summary>
        Hashtable,

        /// <summary>
        /// Holds the mdifier that will change with each heartbeat event. Used for server connection redundancy
        /// </summary>
        Heartbeat,

        /// <summary>
        /// Hold Reason Item caching
        /// </summary>
        HoldReasonList,

        /// <summary>
        /// Hold Reason sets caching
        /// </summary>
        HoldReasonSetList,

        /// <summary>
        /// Cache key for the HSFT Server
        /// </summary>
        HSFTServer,

        /// <summary>
        /// Cache key for the HSFT Catalogs
        /// </summary>
        HSFTCatalogList,

        /// <summary>
        /// Cache key for object type filters
        /// </summary>
        HSCatalogObjectTypeList,

        /// <summary>
        /// Cache variable that holds a list of HTML properties
        /// </summary>
        HTMLProperties,

        /// <summary>
        /// Cache key for the default Release Rule.
        /// </summary>
        IADefaultReleaseRule,

        /// <summary>
        /// Names here are case-sensitive and must stay unique within the enum, so a near-duplicate
        /// name is still a separate key with its own value.
        /// </summary>
        IAIAdHocIndexJobList,

        /// <summary>
        /// Configured AI rule doc types, rules.
        /// </summary>
        IAIConfiguredRuleList,

        /// <summary>
        /// Configured AI tag names, tags.
        /// </summary>
        IAIConfiguredTagList,

        /// <summary>
        /// Configured AI and doc types.
        /// </summary>
        IAIDocumentTypeProbabilityList,

        /// <summary>
        /// Configured AI page sequences names.
        /// </summary>
        IAIDocumentTypeSequenceList,

        /// <summary>
        /// Configured AI document type tag.
        /// </summary>
        IAIDocumentTypeTagList,

        /// <summary>
        /// Configured AI page sequence.
        /// </summary>
        IAIDocumentTypeTagSetList,

        /// <summary>
        /// Configured AI excluded keyword values
        /// </summary>
        IAIExcludedKeywordValueList,

        /// <summary>
        /// Configured AI tag sequence and tag order.
        /// </summary>
        IAIKeywordExpressionList,

        /// <summary>
        /// Configured AI keyword mapping.
        /// </summary>
        IAIKeywordMappingList,

        /// <summary>
        /// Configured AI line item table definitions
        /// </summary>
        IAILineItemTableList,

        /// <summary>
        /// Configured AI Trained tags.
        /// </summary>
        IAITrainedTagList,

        /// <summary>
        /// Map of Mapped Keyword Types release rules
        /// </summary>
        IAMappedKeywordTypeReleaseRules,

        /// <summary>
        /// Configured network information for mid-tier.
        /// </summary>
        IANetworkList,

        /// <summary>
        /// Cache key for the mid-tier network configuration.
        /// </summary>
        IANetworkSettings,

        /// <summary>
        /// Configured AI Outbound document mapping.
        /// </summary>
        IAOutboundDocumentMappingList,

        /// <summary>
        /// Configured release rules.
        /// </summary>
        IAReleaseRules,

        /// <summary>
        /// Holds the AI Central server information configured in Imagining Studio
        /// </summary>
        IACentralServer,

        /// <summary>
        /// Lists the mapped data types when setting up integrations
        /// </summary>
        ICMappedDataTypes,

        /// <summary>
        /// This cache is used to hold the IDOL document token
        /// </summary>
        IDOLQuery,

        /// <summary>
        /// This cache is used to hold the IDOLResultPageCacheEntry object that is occupying the
        /// currently visible page
        /// </summary>
        IDOLPageHitCache,

        /// <summary>
        /// This cache is used to hold the IDOL result groups of which the IDOLResultGroup object
        /// is a member.  To maximize performance the IDOLResultGroup will only hold a reference to
        /// the IDOLResultGroupList
        /// </summary>
        IDOLServerResultGroupList,

        /// <summary>
        /// Cache variable that holds a list of IHE attributes
        /// </summary>
        IHEAttribute,

        /// <summary>
        /// The underlying type is long, so casting these values to int loses nothing at the current
        /// count, but any code that stores them should keep the long type.
        /// </summary>
        IHECommunityList,

        /// <summary>
        /// Cache var that holds the document type to coded identifier map
        /// </summary>
        IHECodedValueMap,

        /// <summary>
        /// Cache var that holds a list of IHE item types
        /// </summary>
        IHEItemTypes,

        /// <summary>
        /// Cache var that holds a list of IHE HL7 fields
        /// </summary>
        IHEHL7Fields,

        /// <summary>
        /// Cache var that holds a list of IHE HL7 field value maps
        /// </summary>
        IHEHL7TableMapValueList,

        /// <summary>
        /// Cache var that holds a list of IHE settings
        /// </summary>
        IHESettings,

        /// <summary>
        /// Cache key for IHE rules
        /// </summary>
        IHERules,

        /// <summary>
        /// Cache key for IHE rule sets
        /// </summary>
        IHERuleSets,

        /// <summary>
        /// Cache key containing a reference to the IHE endpoints list
        /// </summary>
        IHEEndpointList,

        /// <summary>
        /// key for the ihe enumerated attributes
        /// </summary>
        IHECodedValueDictionary,

        /// <summary>
        /// Key for the ihe mime types
        /// </summary>
        IHEMimeTypes,

        /// <summary>
        /// Cache key whose value may get set to the active IIImageLayoutIdentifier object instance when there is one in the persisted list of configuration objects.
        /// </summary>
        IILayoutIdentifierList,

        /// <summary>
        /// Used to cache the list of IIImageLayout objects so they do not need to be reloaded
        /// every time they are needed by the client.
        /// </summary>
        IILayoutList,

        /// <summary>
        /// Cache key for IIRegExData objects
        /// </summary>
        IIRegExDataList,

        /// <summary>
        /// Cache key for the ImageMaskList
        /// </summary>
        ImageMaskList,

        /// <summary>
        /// Cache key for ImportFile object instance
        /// </summary>
        ImportFile,

        /// <summary>
        /// Cache key for ImportPackage object instance
        /// </summary>
        ImportPackage,

        /// <summary>
        /// Cache key to store the exact file cycle and what doc types they were imported with
        /// </summary>
        IndexProcess,

        /// <summary>
        /// There are no gaps in the numbering. A value between two neighbours never maps to a named
        /// member, and Enum.IsDefined returns false for any value past the last member.
        /// </summary>
        InitializedApplicationsCache,

        /// <summary>
        /// Query engine instance cache
        /// </summary>
        InstanceQueryExecutor,

        /// <summary>
        /// Cache var that holds a list of Institutions
        /// </summary>
        InstitutionList,

        /// <summary>
        /// List of hashed keyword/alpha record pairs that are being stored
        /// during an export.
        /// Only valid during an export.
        /// </summary>
        IntermediateKeywordRecords,

        /// <summary>
        /// Cache variable that holds an Instance Type ClincalMetaData
        /// </summary>
        ItemTypeClinicalMetadata,

        /// <summary>
        /// Cache variable that holds a list of keysets
        /// </summary>
        KeysetList,

        /// <summary>
        /// Cache variable that holds a list of keyword types for keysets
        /// </summary>
        KeysetXKeywordTypeList,

        /// <summary>
        /// Cache variable that holds a list of keyword types for keyword groups
        /// </summary>
        KeywordGroupXKeywordTypeList,

        /// <summary>
        /// Cache variable that holds the map ID's to XML Keyword Types (Deprecated)
        /// KeywordMap is referenced to keyrecords being read from XML import/export files.
        /// It is used to locate and store original REFIDs stored in the file with their updated REFIDs.
        /// </summary>
        KeywordMap,

        /// <summary>
        /// Cache variable that holds KeywordRecords for Intentionally Hashed Keyword Types.
        /// KeywordRecordMap is used for figuring a generic map during export/import, This is used
        /// for to lookup the appropriate KeywordRecords for intentionally hashed keyword types.
        /// </summary>
        KeywordRecordMap,

        /// <summary>
        /// Cache class that holds all up to date information about key record types
        /// </summary>
        KeywordRecordTypeList,

        /// <summary>
        /// Cache class that holds all up to date information about key record types for display
        /// </summary>
        KeywordRecordTypeListForDisplay,

        /// <summary>
        /// Cache key for a list that contains a dictionary of keyword type names and their corresponding
        /// keyword type abbreviations, if specified.  If the keyword type has no abbreviation, the
        /// full name is used in its place.
        /// </summary>
        KeywordTypeSynonymDictionary,

        /// <summary>
        /// Cache key for the active collection of keyword types
        /// based on the security manager of the user and whether he/she has explicit
        /// access to all keyword types.  This cache is stored in the session.
        /// </summary>
        KeywordType,

        /// <summary>
        /// Cache key for the list of all keyword types
        /// </summary>
        KeywordTypeList,

        /// <summary>
        /// KeywordTypes and KeywordTypeList are distinct members with distinct values, even though
        /// their names are close.
        /// </summary>
        KeywordTypes,

        KnowledgeTransferDocTypeList,

        LastExecutionStatus,

        /// <summary>
        /// Holds a mapping of drafts rule set IDs and their current versions.
        ///
        /// The mapping will only contain entries for rule sets that have at
        /// latest versions.  Thus, no entries for drafts or pending approval
        /// versions will exist in this map.
        ///
        /// Obsolete and disabled versions of rule sets will also exist in this
        /// map since those rule sets do not have any versions greater than
        /// themselves.
        /// </summary>
        LatestRuleSetVersions,

        /// <summary>
        /// Cache variable that holds LDAP Settings
        /// </summary>
        LDAPSettingsList,

        /// <summary>
        /// Cache variable that holds an LDAP trusted domain
        /// </summary>
        LDAPTrustedDomainList,

        /// <summary>
        /// Cache key for the session collection of legacy workflow lifecycle definitions.
        /// </summary>
        LegacyLifeCycles,

        /// <summary>
        /// Caches the LicenseManager in the session unless someone calls ice_Login the licenses will persist
        /// </summary>
        LicenseManager,

        /// <summary>
        /// Holds k-sets with localized config items were the l10n attribute is set to "true"
        /// </summary>
        LocalizedConfigItemLists,

        /// <summary>
        /// Logging cache for logging the first failure only
        /// </summary>
        Log,

        /// <summary>
        /// Logging cache for logging the first success only
        /// </summary>
        LogSuccess,

        /// <summary>
        /// List of the manual complete document type to doc state mappings which defines what the document's
        /// new category will be after a section is manually completed against it.
        /// </summary>
        ManualCompleteDocumentTypeRuleList,

        /// <summary>
        /// Cache var that holds a list of MedicalDepartment
        /// </summary>
        MedicalDepartmentList,

        /// <summary>
        /// Cache var that holds a list of Medical Facilities
        /// </summary>
        MedicalFacilityList,

        /// <summary>
        /// Cache var that holds a list of MedicalUnit
        /// </summary>
        HomeMedicalUnitList,

        /// <summary>
        /// Cache var that holds a list of MedicalLocations
        /// </summary>
        MedicalLocationList,

        /// <summary>
        /// List of deficiency types for display purposes
        /// </summary>
        MedicalRecordsDeficiencyTypeDisplayNames,

        /// <summary>
        /// List of medical records doc types
        /// </summary>
        MedicalRecordsDocTypeList,

        /// <summary>
        /// Cached integration facility ID
        /// </summary>
        MedicalRecordsFacilityID,

        /// <summary>
        /// List of patient specifi document types
        /// </summary>
        MedicalRecordsPatientDocTypeList,

        /// <summary>
        /// Cached integration type
        /// </summary>
        MedicalRecordsRequestType,

        /// <summary>
        /// List of configured searchable metadata fields
        /// </summary>
        MedicalRecordsSearchableMetaDataFields,

        /// <summary>
        /// The Medical (Chart) Record ID
        /// </summary>
        MedicalRecordTypeID,

        /// <summary>
        /// Cache var that holds a list of MedicalUnit
        /// </summary>
        MedicalUnitList,

        /// <summary>
        /// Meditech keycode filed object
        /// </summary>
        MeditechSettings,

        /// <summary>
        /// List of medrecs non-EForm document types
        /// </summary>
        MedRecsNonEFormDocumentTypeList,

        /// <summary>
        /// List of medrecs non-form document types
        /// </summary>
        MedRecsNonFormDocumentTypeList,

        /// <summary>
        /// All of the merge items in the system
        /// This collection is simply for locating single instances of merge items
        /// </summary>
        MergeItem,

        /// <summary>
        /// List of all of the merge items in the system
        /// </summary>
        MergeItemList,

        /// <summary>
        /// Cache for the list of merge keys loaded from the configured XML file
        /// </summary>
        MergeKeyList,

        /// <summary>
        /// Cache key for the Message Broker
        /// </summary>
        MessageBroker,

        /// <summary>
        /// Message center item list.
        /// </summary>
        MessageCenterItemList,

        /// <summary>
        /// Holds a list of all the queues on mobile.
        /// </summary>
        MobileQueues,

        /// <summary>
        /// Holds the association between upload ID's and the upload file paths
        /// </summary>
        MobileUploadIdsMap,

        /// <summary>
        /// Holds a list of all failed synced items
        /// </summary>
        MobileUpSyncFailedItems,

        /// <summary>
        /// Active anaysts in the system
        /// </summary>
        MRMActiveAnalysts,

        /// <summary>
        /// Active coders in the system
        /// </summary>
        MRMActiveCoders,

        /// <summary>
        /// Active review process queue users
        /// </summary>
        MRMActiveReviewQueueUsers,

        /// <summary>
        /// List of deficiency types for display purposes
        /// </summary>
        MRMDeficiencyTypeDisplayNames,

        /// <summary>
        /// The LLO Session Variable is cached using the document ID, and should be used to store the current document lock object
        /// </summary>
        MRMDocumentLockKey,

        /// <summary>
        /// Load and Cache the lastest executed search for the given user
        /// </summary>
        MRMLastSearchKey,

        /// <summary>
        /// Medical Record privilege level object
        /// </summary>
        MRMPrivilegesCollection,

        /// <summary>
        /// A list of all work queue entity based queue list
        /// </summary>
        MRMQueues,

        /// <summary>
        /// Cached WhiteList of ROI configured Part of Records
        /// </summary>
        MRMSecurityChartIDWhitelist,

        /// <summary>
        /// Cache of all Medical Record Forms
        /// </summary>
        MRMSAllMedicalRecordsForms,

        /// <summary>
        /// ROI search fields data
        /// </summary>
        MRMSearchFieldsROI,

        /// <summary>
        /// Caches the list of Forms required for Missing Document Deficiencies
        /// </summary>
        MRMSMissingFormDeficiencyForms,

        /// <summary>
        /// Caches the list of Physician Query Forms
        /// </summary>
        MRMSPhysicianQueryForms,

        /// <summary>
        /// Inserting a member here shifts every key after it, from MRMSProviderSpecialties to the
        /// end of the enum.
        /// </summary>
        MRMSPinManager,

        /// <summary>
        /// Caches the list of Provider Specialties
        /// </summary>
        MRMSProviderSpecialties,

        /// <summary>
        /// Display column settings based on the user's UI context
        /// </summary>
        MRMUIContextDisplayColumns,

        /// <summary>
        /// Cached members confidentiality code
        /// </summary>
        MRMUsersConfidentialityCodes,

        /// <summary>
        /// Vendor Neutral Archive refids
        /// </summary>
        MRMVendorNeutralArchiveList,

        /// <summary>
        /// Vendor Neutral Archive parameter refids
        /// </summary>
        MRMVendorNeutralArchvieParameterList,

        /// <summary>
        /// Patient Window the columns that should be displayed for a queue
        /// </summary>
        PatientWindowDisplayColumnList,

        /// <summary>
        /// Patient Window the columns that should be displayed for a queue and are marked as sortable
        /// </summary>
        PatientWindowDisplayColumnListForInitialSort,

        /// <summary>
        /// Cache variable that holds User Group List
        /// </summary>
        MyUserGroups,

        /// <summary>
        /// If a clinical code with a NULL system is specified, this is the clinical code ID that should be used in its place.
        /// </summary>
        NonClinicalId,

        /// <summary>
        /// Cache key used for whether non-unc filepaths are allowed when added to a document
        /// </summary>
        NonUNCFileCache,

        /// <summary>
        /// List of Notes cache, if the cache is empty or not present, a database call is
        /// made to retrieve the notes
        /// </summary>
        NoteList,

        /// <summary>
        /// Cache var that holds a the NoteType list
        /// </summary>
        NoteTypeList,

        /// <summary>
        /// Cache var that holds a list of NursingStation
        /// </summary>
        NursingStationList,

        /// <summary>
        /// From here on most members carry no summary, so the name alone shows what each key is
        /// for.
        /// </summary>
        OaServerList,

        OBGroupMappingMap,

        OBUserGroupMembershipList,

        OCRFormatList,

        OfficeTempFileCache,

        OfficeTempFileStream,

        OperationID,

        OverlayCacheMap,

        OverlayItemList,

        OverriddenGlobalSectionList,

        OrphanedCoreAccessTokenContextData,

        PageData,

        PageReferenceCache,

        ParentDocQuery,

        PhysicianProvider,

        PhysiciansFacility,

        PlanConfiguration,

        PlanDepartmentList,

        PlanDisciplineList,

        PlanReviewPrivilegesCollection,

        PlanRoleList,

        PlanSheetTypeList,

        PortalManager,

        PrimaryUserSessionLinkedMRNKey,

        PrimaryUserSessionMRNKey,

        PrintFormatList,

        PrintQueueList,

        PrintStreamOffsetList,

        PrintTemplateDocTypeList,

        PrintTemplateList,

        ProductInformation,

        ProductList,

        ProductType,

        ProjectDocumentsAndComments,

        QAReviewProcess,

        QueryHistory,

        QueryID,

        QueryMeter,

        Queues,

        QueuesForSession,

        QueueXLifeCycles,

        QueueXTaskLists,

        RACAuditTypeKey,

        RACChartFilterCode,

        RACDemoMode,

        RACFacilityID,

        RACLicensed,

        ReadingGroupList,

        Reanalysts,

        RedactedDocumentTypeMapper,

        RelatedItemsDisplayInfo,

        RelationshipTypeList,

        RemoteConnectionCache,

        RendtionCache,

        RequiredChartMetaDataList,

        ReportDocumentIDListKey,

        ReportServicesLicenseCache,

        ReportServicesModuleData,

        ReportServicesCachedResultStorage,

        ReportServicesSqlQueryEngineCache,

        ReportServicesDatabaseUser,

        ReportServicesTempFileCache,

        RepositoryList,

        RepositoryXUserPrivilege,

        ResidentSignatureDocumentTypes,

        RetentionPlanList,

        RetrievalImpl,

        RevenueCycleManagementImporterProgress,

        RevenueCycleManagementLoadBatchResult,

        RevenueCycleManagementReconXRefs,

        RevenueCycleManagementSettings,

        RevenueCycleManagementUserFacilities,

        RevenueCycleManagementUserGroups,

        RevenueCycleManagementUserSettings,

        ReverseKeysetLookupColumnList,

        ReverseKeysetLookupConfigurationList,

        ReverseKeysetLookupContextExclusionList,

        ReverseKeysetLookupExclusionList,

        RimEventList,

        RimEventSetList,

        RIMRetentionPlanSetPlanList,

        RMApplicationID,

        ROIAdHocTemplateList,

        ROIAuthorizedFacilityList,

        ROIFacilityList,

        ROIMetaDataList,

        ROIUIContextDisplayColumns,

        ROISystemSettings,

        ROIPrivilegesCollection,

        ROIActiveFulfillRequestUsers,

        ROIPricingPolicyFacilityID,

        ROIPricingPolicyRuleList,

        ROIPacketTemplateList,

        Role,

        RuleExecution,

        SAPServers,

        SecurityMap,

        SecurityMapKeyList,

        ScanBarCodeDocumentTypeList,

        ScanBarCodeFieldList,

        ScanBarCodeProcessList,

        ScanImageProcessList,

        ScanImageProcessXScanQueueList,

        ScanProcesses,

        ScanQueueDocTypeList,

        ScanQueueDocumentTypeList,

        ScanQueueList,

        ScanQueueXUserList,

        SearchProperties,

        SecDomainList,

        SecSettings,

        SecurityManager,

        ServerProductCodeSet,

        SessionDataEntity,

        SessionEntityBasedDeliveryLocation,

        SessionEntityBasedRepositories,

        SessionOverlay,

        SessionOwnershipInfo,

        SessionUserProperties,

        SharePointArchiveServicesUploadInfo,

        SignatureDefinitionList,

        SignatureFileDescList,

        SignatureImageLocationsList,

        SignatureUploadInfo,

        SSODefaultUserGroupList,

        StagingAvailableRecipientLicenses,

        StagingFile,

        StartTime,

        StreamingUploadInfo,

        SubmitDataFileToken,

        SungardBannerSettings,

        SystemLocaleInfo,

        SystemProperties,

        SystemSettingsList,

        SystemTasks,

        TableDefinitions,

        TabsCollection,

        TaskExecutorStackMap,

        TaskXTaskLists,

        TempFileFiles,

        TempFileStorageFiles,

        Template,

        TextSearchResults,

        TiffHeaderInfoCache,

        Trace,

        TranscriptionTypeList,

        TransformCache,

        TranslatedLocaleItemList,

        UIPreferenceList,

        UITabs,

        UITabXDocumentTypeList,

        UnityAPICacheContext,

        UnityAPIClientAssemblyCacheKey,

        UnityAPIPaging,

        UnityAPIDocumentsChanged,

        UnityAPIIntegrationKey,

        UnityAPILockedDocuments,

        UnityAPIWorkflowClientScriptCount,

        UnityAutomationContext,

        UnityClientCacheKey,

        UnityDocumentLock,

        UnityExecutor,

        UnityFormsAttachments,

        UnityFormInstances,

        UnityFormIntegrations,

        UnityFormTranslationProcess,

        UnityScanQueuesForUser,

        UnityScanQueuesForUserForWorkstation,

        UnityScanProcessForUser,

        UploadDocument,

        UseNewHtmlPageHandler,

        UserDefinedFilterList,

        UserForms,

        UserGroupList,

        UserMarkupSettings,

        UserOptions,

        UserOptionsFromPolicies,

        UserPrivileges,

        UserRightsMap,

        UsersGroupIDList,

        UsersGroupList,

        UsersSecureIDList,

        UsersSecurityMap,

        UsersToAutoOpenQueue,

        VBScriptList,

        VerityCollections,

        VolumeRequestCodeList,

        WebBrowserLimitedFunctionality,

        WebClientCache,

        webDavMemStream,

        WebServiceClientProxyCache,

        WCFServiceClientProxyCache,

        WFLoadBalanceWorkItems,

        WFStudioUploadedExportPackages,

        OsUploadedFiles,

        WorkflowDisplayColumns,

        WorkflowModule,

        WorkflowProperties,

        WorkflowQueryResults,

        WorkflowContext,

        WorkItemTypesxLifeCycles,

        WorkItemTypexTaskListMap,

        WorkItemTypesxWFEvents,

        WorkspaceAttributeList,

        WorkspaceTemplateList,

        WorkviewConfigurationModule,

        WorkviewEmbeddedFilterCache,

        WorkviewModule,

        WorkviewDatasourceCache,

        WorkviewGlobalVariableCache,

        WorkviewHashtable,

        WorkviewRuntimeVariableCache,

        WorkviewSessionCache,

        WorkviewUserCache,

        WorkviewUserDefinedSessionCache,

        WorkviewUserInactiveObjects,

        WorkviewUserTrackedObject,

        WorkviewUserRealNameMap,

        WVFilterCache,

        WVFilterCursor,

        WVFilterQuery,

        WVScreenCache,

        WVVDataBaseValidationReport,

        WVStudioUploadedExportPackages,

        WVmapClassIDToWFLifeCycles,

        WVObjectCache,

        WVWsdlConfig,

        WVLOBConfig,

        WindowTitles,

        QueueXTitles,

        LifeCycleXTitles,

        AllServerWFUnityScripts,

        AllClientWFUnityScripts,

        WorkflowApprovalsModule,

        NewNotes,

        /// <summary>
        /// Cache variable that holds all config. workflow approval roles
        /// </summary>
        ApprovalRoles,

        /// <summary>
        /// This cache stores a list of view modules for MVC mode
        /// </summary>
        CanvasWorkflow,

        /// <summary>
        /// List of Agenda users whose security has been loaded for the current session
        /// </summary>
        AgendaUserSecurityList,

        /// <summary>
        /// Async operation shared information
        /// </summary>
        AsyncServiceBaseOperation,

        /// <summary>
        /// Openscape repository common data
        /// </summary>
        OsRepository_AsyncInfo,

        /// <summary>
        /// Openscape objects that are currently being worked on
        /// </summary>
        OsRepository_SavingTranactionInfo,

        /// <summary>
        /// Openscape serialization context object
        /// </summary>
        Repository_SerializationContext,

        /// <summary>
        /// SerializationContext cache object for import
        /// </summary>
        WF_Import_SerializationContext,

        /// <summary>
        /// Stores the subscription accounts for an active WorkSpace session with Sharescape mobile devices documents will sync with.
        /// </summary>
        /// <remarks>This list is built at login once and cached for the life of the logged in session to offer up
        /// a list of active subortinate accounts to the user in Sharescape Mobile</remarks>
        SubscriptionServerAccounts,

        /// <summary>
        /// Stores the subscription service accounts for an active WorkSpace session with Sharescape mobile devices documents will sync with.
        /// </summary>
        /// <remarks>This list is built at login once and cached for the life of the logged in session to offer up
        /// a list of active SS service account numbers to compare to the Accounting Entity when importing / syncing</remarks>
        SubscriptionServerSSAccountNums,

        /// <summary>
        /// Replace Approval task async process object for notification processing
        /// </summary>
        ReplaceApproverAsync,

        /// <summary>
        /// Execution context for the export process.
        /// </summary>
        ExportSession,

        /// <summary>
        /// Flags used to mark notes during a mobile sync; they are cleared at the end of the process.
        /// </summary>
        MobileSyncFlags,

        /// <summary>
        /// Store the new created notes here.
        /// </summary>
        MobileSessionCreatedNotes,

        /// <summary>
        /// Object store openscape client-server method mapping.
        /// </summary>
        RepositoryServerMethods,

        /// <summary>
        /// Execution context for the import process.
        /// </summary>
        ImportSession,

        /// <summary>
        /// Cache key store wopi specific things
        /// </summary>
        Wopi,

        /// <summary>
        /// Cache of all Tile Groups from the KSET
        /// </summary>
        TileGroups,

        /// <summary>
        /// List of tiles that are exceptions to the tile group privileges list in WorkView (they will be excluded on eris client)
        /// </summary>
        AdminTiles,

        /// <summary>
        /// Listener for the EDocument Privileges Service so Privilege Validators can do what they are supposed to do and catch user saved documents
        /// </summary>
        PrivilegesSessionDocListener,

        /// <summary>
        /// All packet templates in the WorkView system mapped by their ReferenceID
        /// </summary>
        AllDocPacketTemplates,

        /// <summary>
        /// VNA View Template Refids
        /// </summary>
        VNAViewTemplateList,

        /// <summary>
        /// List of WOPI Settings
        /// </summary>
        WopiSettingsList,

        /// <summary>
        /// Cache key for the Distribution Service Settings
        /// </summary>
        DistributionServiceSettings,

        /// <summary>
        ///  hosted content template mapping, essentially, these are document types used in particular reports, and templatesets for that document type in the hosted content module view
        /// </summary>
        PatientWindowHostedContentTemplates,

        /// <summary>
        /// Wopi OwaUrl
        /// </summary>
        WOPIOwaPath,

        /// <summary>
        /// Wopi WOPIServerPath
        /// </summary>
        WOPIServerPath,

        /// <summary>
        /// Object to contain document seperation results.
        /// </summary>
        DocumentSeperationResult,

        /// <summary>
        /// A list of keyword types that should be displayed in RCM 
        /// </summary>
        RCMDisplayColumnNames,

        /// <summary>
        /// A list of keyword types that global permissions should be checked.
        /// </summary>
        WorkflowPermissions,

        /// <summary>
        /// Private cache of privileged fields
        /// </summary>
        RCMTWPrivilegedFields,

        /// <summary>
        /// The replicated storage device used when cloning a corrections task.
        /// </summary>
        ReplicatedStorageDevice,

        /// <summary>
        /// Key to access the Platter Management Service NT service settings.
        /// </summary>
        PlatterManagementNTServiceSettings,

        /// <summary>
        /// Key used for storing the unity scheduler timer service timezoneinfo id
        /// </summary>
        UnitySchedulerTimeZoneInfoIdString,

        /// <summary>
        /// Holds a list of clientnotifications
        /// </summary>
        ClientNotificationList,

        /// <summary>
        /// Holds a list of Document Transfer Notifications
        /// </summary>
        DocTransferNotificationList,

        /// <summary>
        /// Holds the main queue for IQA documeents.
        /// </summary>
        ImageQualityReviewProcess,

        /// <summary>
        /// Holds the rescan queue for IQA documents
        /// </summary>
        RescanProcess,

        /// <summary>
        /// Holds the flowplayer mediastream cache keys, cached in web client
        /// </summary>
        MediaStreamFlowplayerKeys,

        /// <summary>
        /// Accounting Entity privilege level object
        /// </summary>
        AAPrivilegesCollection,

        /// <summary>
        /// List of validated imported batches keyed by batch reference ID
        /// </summary>
        RCMBatchesLoading,

        /// <summary>
        /// Running Indicator for Auto-Match functionality in TW when using Eris integration
        /// </summary>
        RCMTWSAutoMatchRunning,

        /// <summary>
        /// List of keywords for archival framework configuration 
        /// </summary>
        ArchivalFrameworkUploadInfo,

        /// <summary>
        /// All admitting types as configured in the EUS
        /// </summary>
        HealthcareAdmitTypes,

        /// <summary>
        /// List of all Healthcare Banners
        /// </summary>
        HealthcareBanners,

        /// <summary>
        /// List of access reasons configured in the EUS
        /// </summary>
        HealthcareChartAccessReasons,

        /// <summary>
        /// List of all Healthcare Chart meta-data
        /// </summary>
        HealthcareChartMetaData,

        /// <summary>
        /// List of all admission types that can be used to categorize visits.
        /// </summary>
        HealthcareCodedEntries,

        /// <summary>
        /// Used when assigning readable locations to users for the patient window.
        /// </summary>
        HealthcareConfidentialityCodeIDs,

        /// <summary>
        /// These entries represent the admission types found when importing appointment locations.
        /// </summary>
        HealthcareAppointmentLocationCodedEntries,

        /// <summary>
        /// These entries represent the assigning authority types found when importing appointment locations.
        /// </summary>
        HealthcareAssigningAuthorityCodedEntries,

        /// <summary>
        /// These entries represent the confidentiality codes found when importing appointment locations.
        /// </summary>
        HealthcareConfidentialityCodeCodedEntries,

        /// <summary>
        /// These entries represent the unknown coded entries that could not be found in the healthcare database
        /// which show up as a result when importing chart meta-data.
        /// </summary>
        HealthcareUnknownCodedEntries,

        /// <summary>
        /// List of all departments
        /// </summary>
        HealthcareDepartments,

        /// <summary>
        /// Cache key for Document Type(s) to the available Containers the Document Type List Cache is shown in
        /// </summary>
        HealthcareDocumentTypeXContainers,

        /// <summary>
        /// A list of replicated facilities that are synced with Identity's IQ and Eris and that can ravel against
        /// those integration applications for their cross-discovery processing on demand
        /// </summary>
        HealthcareFacilities,

        /// <summary>
        /// Contains a list of all medical document types that have at least one chart meta-data configuration.
        /// </summary>
        HealthcareMedicalDocumentTypes,

        /// <summary>
        /// Holds all installed healthcare modules and whether or not they're licensed for this system.
        /// </summary>
        HealthcareMedicalSystemSettings,

        /// <summary>
        /// List of all configured payors
        /// </summary>
        HealthcarePayors,

        /// <summary>
        /// List of all physicians and their attributes.
        /// </summary>
        HealthcarePhysicians,

        /// <summary>
        /// This cache contains a list of chart meta-data that has been marked as searchable.
        /// </summary>
        HealthcareSearchableChartMetaData,

        /// <summary>
        /// List of all service configured in the EUS.
        /// </summary>
        HealthcareServices,

        /// <summary>
        /// List of all units found when importing appointment locations.
        /// </summary>
        HealthcareUnits,

        /// <summary>
        /// Keeps track of the admit types that show up on the patient window.
        /// </summary>
        PatientWindowAdmitTypes,

        /// <summary>
        /// List of all patient window cross facilities (those that can be exchanged between the user's home facility
        /// and the ones he/she can read).
        /// Object is of type PatientWindowCrossFacilityList
        /// </summary>
        PatientWindowCrossFacilities,

        /// <summary>
        /// Patient window configuration that stores configurable MPI features for filtering document types.
        /// </summary>
        PatientWindowFilterConfig,

        /// <summary>
        /// Cache of patientwindow filters
        /// </summary>
        PatienWindowFilters,

        /// <summary>
        /// List of all Patient Window Forms
        /// </summary>
        PatientWindowForms,

        /// <summary>
        /// All home facilities configured in the EUS.
        /// </summary>
        PatientWindowHomeFacilities,

        /// <summary>
        /// Configured notices
        /// </summary>
        PatientWindowNotices,

        /// <summary>
        /// Patient window view logger which logs user views and is harvested via a scheduled task
        /// and loaded into views to be pulled later by the audit log viewer.
        /// </summary>
        PatientWindowPatientViewLogger,

        /// <summary>
        /// The repository for patient window privileges.
        /// </summary>
        PatientWindowPrivileges,

        /// <summary>
        /// Stores data related to tabs in the patient portal
        /// </summary>
        PatientWindowTabDocumentSettings,

        /// <summary>
        /// These are facilities that are restricted to just accepting charts from other restricted facilities.
        /// Object is of type PatientWindowCrossFacilityList
        /// </summary>
        PatientWindowWorkstationRestrictedFacilities,

        /// <summary>
        /// List of all restricted unit facilities. 
        /// Object is of type PatientWindowCrossFacilityList
        /// </summary>
        PatientWindowWorkstationRestrictedUnitFacilities,

        /// <summary>
        /// List of all Workstations
        /// </summary>
        PatientWindowWorkstations,

        /// <summary>
        /// Cache for the healthcare configuration license override at the session level.
        /// If present in the session then healthcare configuration is not edition based
        /// and is instead controlled by this object.  Object is of class type HealthcareConfigurationLicenses.
        /// </summary>
        SessionLicenseOverride,

        /// <summary>
        /// Holds a list of docids that are a part of the scanning process.
        /// </summary>
        ScanningProcess,

        /// <summary>
        /// List of the domains that may be authed against
        /// </summary>
        ADAuthDomains,

        /// <summary>
        /// Contains a list of all the active settings that are in use by LDAP.
        /// </summary>
        LDAPActiveSettingsList,

        /// <summary>
        /// Cache of dataset-bound filters.
        /// </summary>
        WVListOfDataSetBackedFilters,

        /// <summary>
        /// Key to store the projects that are enabled in the EIS services table
        /// </summary>
        EISWebProjectList,

        /// <summary>
        /// Create a data type cache so that we store then only one time.
        /// </summary>
        MessageDataType,

        /// <summary>
        /// Cache for autodisplayallitems functionality.
        /// </summary>
        AutoDisplayAllItems,

        /// <summary>
        /// Cache for deficiency popops.
        /// </summary>
        DeficiencyPopSystemOptions,

        /// <summary>
        /// Mime type to file types cache
        /// </summary>
        MimeTypeToFileTypesCache,

        /// <summary>
        /// Mime type to file extension cache
        /// </summary>
        MimeTypeToFileExtensionCache,

        /// <summary>
        /// Cache of the current user's security clearances for fields on the current workflow definition(s) in the workflow studio session.
        /// </summary>
        WorkflowSecurityClearances,

        /// <summary>
        /// Cache of the fields and data associated with the workitem's property bag.
        /// </summary>
        WorkflowPropertyBagDataAccess,

        /// <summary>
        /// Object that houses the keyed objects for the formlocks.
        /// </summary>
        WorkviewDSSpecificKeyedLockObjectMap,

        /// <summary>
        /// Contains a list of all the active settings that are in use by Custom Web Integrations.
        /// </summary>
        WebIntegrationSettings,

        /// <summary>
        /// EIS serialization rule cacheKey
        /// </summary>
        EISSerializationRule,

        /// <summary>
        /// Caches the system wide settings for signature pad
        /// </summary>
        GlobalSigpadSettings,

        /// <summary>
        /// Keep a cached copy of the taskshortcuts for a loggedin user
        /// </summary>
        WorkflowTaskListShortCuts,

        /// <summary>
        /// Key for storing and caching offramp values
        /// IE. Offramps API provider.
        /// </summary>
        EisOffRamp,
        /// <summary>
        /// Appending after the last member leaves every existing value unchanged. Adding new keys
        /// at the end is the only change that keeps earlier values stable.
        /// </summary>
        PatientPortal,
        /// <summary>
        /// The trailing comma is allowed after the last member, so another key can be added below
        /// without editing this line.
        /// </summary>
        PatientPortalUploadDocumentTypeSettings,
    }
}
