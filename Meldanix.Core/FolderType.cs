#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Types;
using Meldanix.Core.Data;
using Meldanix.Core.Records;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Workflow;
using System.Text.RegularExpressions;
using Schema = FenteLor;
using Guard = Meldanix.Common.Guard;

#endregion

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a folder type. A folder type determines the keyword fields
    /// present in a folder and the document types that can be stored in the folder.
    /// </summary>
    public class FolderType :
        CoreDataObjectContainerDataSourceBased<Schema.foldertype>,
        IFolderType,
        ICoreObject,
        ICoreObjectIndexed,
        ICoreObjectIndexedById,
        ICoreObjectIndexedByName,
        INameLocalized,
        IKeywordTypeContainer,
        IDataIndexed,
        IDataIndexedById,
        IDataIndexedByName,
        ICascadingDataSetSupported,
        IAutoNameStringLocalized,
        IWorkItemTypeClass
    {
        #region Definitions

        /// <summary>
        /// Possible flags in a folder type definition.
        /// </summary>
        [Flags]
        public enum TypeFlags : long
        {
            /// <summary>
            /// No flag set.
            /// </summary>
            None = 0x0,
            /// <summary>
            /// A dynamic folder type.
            /// </summary>
            Dynamic = 0x1,
            /// <summary>
            /// A static folder type.
            /// </summary>
            Static = 0x2,
            /// <summary>
            /// The folder and its child folders allow documents associated with
            /// a document type group.
            /// </summary>
            DocumentTypeGroup = 0x4,
            /// <summary>
            /// Used for records management.
            /// </summary>
            RecordsMgmtFolderType = 0x8,
            /// <summary>
            /// Create a new folder when documents of this folder type are indexed.
            /// </summary>
            AutoCreate = 0x40,
            /// <summary>
            /// Do not allow auto-created folders.
            /// </summary>
            NoAutoCreate = 0x80,
            /// <summary>
            /// Folders associated with this type cannot be manually created.
            /// </summary>
            NoCreate = 0x100,
            /// <summary>
            /// This folder type cannot be searched.
            /// </summary>
            NoSearch = 0x200,
            /// <summary>
            /// Folders associated with this folder type will assume child folder
            /// type values for newly created folders.
            /// </summary>
            OnlyCreateChildFolderTypes = 0x400,
            /// <summary>
            /// Folders associated with this folder cannot contain folders.
            /// </summary>
            NoCreateChildFolders = 0x800,
            /// <summary>
            /// Workflow.
            /// </summary>
            WorkflowFolderType = 0x1000,
            /// <summary>
            /// Do not display the first folder that matches the search criteria.
            /// </summary>
            NoDisplayFirst = 0x2000,
            /// <summary>
            /// Folders associated with this folder type cannot contain documents.
            /// </summary>
            NoDocuments = 0x4000,
            /// <summary>
            /// Require all primary keyword types to have values that match
            /// allowh values lists.
            /// </summary>
            OnlyRequireExplicitKeys = 0x8000,
            /// <summary>
            /// Do not display subfolders at this folder level.
            /// </summary>
            NoDisplayChildFolders = 0x10000,
            /// <summary>
            /// Exporting of this folder type is not allowed.
            /// </summary>
            NoExport = 0x20000,
            /// <summary>
            /// Export folders with this folder type as file cabinets.
            /// </summary>
            ExportAsFileCabinet = 0x40000,
            /// <summary>
            /// Assign a specific set of filters to this folder type.
            /// </summary>
            UseAssignedFilters = 0x80000,
            /// <summary>
            /// Notes may be manually added to folders of this type.
            /// </summary>
            CanContainNotes = 0x100000,
            /// <summary>
            /// Rules for manually converting folders: can move.
            /// </summary>
            Movable = 0x200000,
            /// <summary>
            /// Rules for manually converting folders: can copy.
            /// </summary>
            Copyable = 0x400000,
            /// <summary>
            /// Allow sealing and unsealing of folders of this type.
            /// </summary>
            Sealable = 0x800000,
            /// <summary>
            /// Folder Display Option = Normal.
            /// </summary>
            ViewChildren = 0x1000000,
            /// <summary>
            /// Folder Display Option = Popup.
            /// </summary>
            Popup = 0x2000000,
            /// <summary>
            /// Use folder name as the tab display name.
            /// </summary>
            FolderNameAsTabName = 0x4000000,
            /// <summary>
            /// Folder Display Option = Tabs.
            /// </summary>
            Tabs = 0x8000000,
            ManagedFolderType = 0x10000000,
            /// <summary>
            /// The primary document of the folder will not be included in the
            /// folder's subfolder/document counts.
            /// </summary>
            ExcludePrimaryItem = 0x20000000,
            /// <summary>
            /// The legacy queue's name for the flag above: its folder query excludes the primary
            /// item when this is set.
            /// </summary>
            FolderSubFolder = ExcludePrimaryItem
        }

        /// <summary>
        /// Possible flags in a folder type's flags2 field.
        /// </summary>
        [Flags]
        public enum TypeFlags2 : long
        {
            // Bit 0:
            /// <summary>
            /// Queries available to this folder type may access documents
            /// associated with child folders of this type.
            /// </summary>
            DocumentTrackingParent = 0x1,
            // Bit 1:
            /// <summary>
            /// Queries available to this folder type may access parent type
            /// folders through this type.
            /// </summary>
            DocumentTrackingChild = 0x2,
            // Bit 2:
            RestrictFolderTemplates = 0x4,
            // Bit 3:
            UseTemplatePatterns = 0x8,

            // Tab Position Bits:
            /// <summary>
            /// Position tabs on the right.
            /// </summary>
            RightTabPosition = 0x0,
            /// <summary>
            /// Position tabs on the left.
            /// </summary>
            LeftTabPosition = 0x10,
            /// <summary>
            /// Position tabs at the top.
            /// </summary>
            TopTabPosition = 0x20,
            /// <summary>
            /// Position tabs at the bottom.
            /// </summary>
            BottomTabPosition = 0x30,
            /// <summary>
            /// A mask for turning off, and then masking the tab position options.
            /// </summary>
            MaskTabPosition = 0x30,
        }

        /// <summary>
        /// How to sort child folders.
        /// </summary>
        public enum ChildFolderOrder : long
        {
            /// <summary>
            /// Name, ascending.
            /// </summary>
            FolderNameAscending = 0,
            /// <summary>
            /// No sorting.
            /// </summary>
            NoFolderSort = 1,
            /// <summary>
            /// Folder Create Date, ascending.
            /// </summary>
            FolderDateAscending = 2,
            /// <summary>
            /// Folder Create Date, decending.
            /// </summary>
            FolderDateDescending = 3,
            /// <summary>
            /// Name, descending.
            /// </summary>
            FolderNameDescending = 4,
            /// <summary>
            /// Sequence.
            /// </summary>
            Sequence = 5,
            /// <summary>
            /// Keyword, ascending
            /// </summary>
            KeywordAscending = 6,
            /// <summary>
            /// Keyword, descending
            /// </summary>
            KeywordDescending = 7,
            CreationDateAscending = 8,
            CreationDateDescending = 9,
            Default = 10,
            ModificationDateAscending = 11,
            NameDescending = 12,
            None = 13,
        }

        /// <summary>
        /// How to sort documents in a folder.
        /// </summary>
        public enum SortOrder : long
        {
            /// <summary>
            /// No sorting.
            /// </summary>
            None = 0,
            /// <summary>
            /// Document date, ascending.
            /// </summary>
            DocumentDateAscending = 1,
            /// <summary>
            /// Document date, decending.
            /// </summary>
            DocumentDateDescending = 2,
            /// <summary>
            /// Line number.
            /// </summary>
            DocumentTypeSequence = 3,
            /// <summary>
            /// Document type name, ascending.
            /// </summary>
            DocumentTypeNameAscending = 4,
            /// <summary>
            /// Document type name, descending.
            /// </summary>
            DocumentTypeNameDescending = 5,
            /// <summary>
            /// Document name, ascending.
            /// </summary>
            DocumentNameAscending = 6,
            /// <summary>
            /// Static document name, descending.
            /// </summary>
            DocumentNameDescending = 7,
            /// <summary>
            /// Static document sequence number.
            /// </summary>
            StaticFolderSequenceNumber = 8,
            /// <summary>
            /// Document ID, ascending
            /// </summary>
            DocumentIDAscending = 9,
            // The related document query's name: sorted by document handle, that is by ID.
            DocumentHandle = DocumentIDAscending,
            /// <summary>
            /// Document ID, descending
            /// </summary>
            DocumentIDDescending = 10,
            /// <summary>
            /// Document date added, ascending
            /// </summary>
            StaticDocumentDateAddedAscending = 11,
            /// <summary>
            /// Document date added, descending
            /// </summary>
            StaticDocumentDateAddedDescending = 12,
            /// <summary>
            /// Sort by key values, ascending
            /// </summary>
            KeywordAscending = 13,
            /// <summary>
            /// Sort by key values, descending
            /// </summary>
            KeywordDescending = 14,
            CaseAndDocContentMarkedAsPrimary = 15,
            CaseAndDocPageCountAscending = 16,
            CaseAndDocPageCountDescending = 17,
            CaseAndDocumentIdAscending = 18,
            CaseAndDocumentIdDescending = 19,
            CaseAndDocumentNameAscending = 20,
            CaseAndDocumentNameDescending = 21,
            CaseKeywordAscending = 22,
            CaseKeywordAttributionDateAscending = 23,
            CaseKeywordAttributionDateDescending = 24,
            CaseKeywordDescending = 25,
            DateAdded = 26,
            DescendingSequenceNumber = 27,
            DocAndCasePageCountAscending = 28,
            DocAndCasePageCountDescending = 29,
            DocumentDate = 30,
            DocumentID = 31,
            FileType = 32,
            FolderOrderType = 33,
            ItemDate = 34,
            ItemDateTime = 35,
            ItemName = 36,
            ItemNameDescending = 37,
            ItemSequenceAscending = 38,
            SequenceNumber = 39,
            Unsorted = 40,
        }

        /// <summary>
        /// Folder usage information.
        /// </summary>
        public enum FolderUsage : long
        {
            /// <summary>
            /// This folder is associated with a client application.
            /// </summary>
            Client = 0,
            /// <summary>
            /// This folder is associated with a workflow.
            /// </summary>
            Workflow = 1,
            /// <summary>
            /// This folder is associated with a Records Management System.
            /// </summary>
            RecordsManaged = 2,
            // The Canvas foldering service's name.
            RecordsManagement = RecordsManaged
        }

        /// <summary>
        /// Filter by date intervals.  A folder with this filter set up will be able to reduce available folders
        /// by keyword date intervals.
        /// </summary>
        public enum FilterByDateOption : long
        {
            /// <summary>
            /// No filter by date information selected.
            /// </summary>
            NoDateFilter = 0,
            /// <summary>
            /// Filter by day.
            /// </summary>
            Daily = 1,
            /// <summary>
            /// Filter by week.
            /// </summary>
            Weekly = 2,
            /// <summary>
            /// Filter by month.
            /// </summary>
            Monthly = 3,
            /// <summary>
            /// Filter by quarter.
            /// </summary>
            Quarterly = 5,
            /// <summary>
            /// Filter by Semi-Annually.
            /// </summary>
            SemiAnnually = 6,
            /// <summary>
            /// Filter by year.
            /// </summary>
            Annually = 7,
            Day = 8,
            HalfYear = 9,
            Month = 10,
            None = 11,
            QuarterOfAYear = 12,
            Week = 13,
            Year = 14,
            // The Canvas foldering service's names.
            BiAnnually = SemiAnnually,
            Yearly = Annually,
        }

        #endregion

        #region Private Members
        private object _lock = new object();

        private const string DEFAULT_FOLDERTYPE_AUTONAME = "%N - %D2";

        private DocumentTypeRelationshipList _documentTypeRelationships;
        private FolderTypeRelationshipList _referenceFolderTypeRelationships;
        private KeywordTypeList _keyTypes;
        private KeywordTypeList _autoDisplayKeywordTypes;
        private KeywordRecordTypeList _keywordRecordTypes;
        private FolderTypeList _creatableFolderTypes;
        private FolderTypeList _childFolderTypes;
        private HashSet<long> _dynamicItemTypeIDs;
        private HashSet<long> _dynamicFolderTypeIDs;
        private List<Int64> _filterIDs;
        private CascadingDataSetInfoList _cdsList;
        private FolderTypeKeywordOrderList _folderTypeKeywordOrderList;
        private bool? _autoNameContainsRealTimeDate;
        private RIMFolderTypeExtensionList _rimFolderTypeExtensions;
        private List<string> _templatePatterns;

        private Dictionary<Int64, HashSet<Int64>> _dynamicItemTypeKeyTypeRelations;
        private Dictionary<Int64, HashSet<Int64>> _dynamicFolderTypeKeyTypeRelations;
        private static KeywordTypeList _emptyList = new KeywordTypeList(true);
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FolderType class.
        /// </summary>
        [Obsolete("Do not use", true)]
        public FolderType()
        { }

        internal FolderType(String dsn, Schema.foldertype ft)
        {
            DataSourceName = dsn;
            dataObject = ft;
        }
        #endregion

        #region Static Members

        private static DatasourceLoader<FolderTypeList> folderTypeLoader =
            new DatasourceLoader<FolderTypeList>(loadFolderTypes);

        private static FolderTypeList loadFolderTypes(string datasourceName)
        {
            FolderDataAccess dataAccess = new FolderDataAccess(datasourceName);
            FolderTypeList ftl = dataAccess.GetAllFolderTypes();

            // The cached datasource list is sorted by name and made read-only, because it is
            // shared across callers.
            ftl.SortByName();
            ftl.MakeReadOnly();

            return ftl;
        }

        /// <summary>
        /// Gets all folder types in a datasource.
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static FolderTypeList GetFolderTypes(String datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<FolderTypeList>
                (datasourceName, folderTypeLoader, CacheKey.FolderTypeList);
        }

        private static SessionLoader<FolderTypeList> _sessionLoader =
            new SessionLoader<FolderTypeList>(sessionLoader);

        private static FolderTypeList sessionLoader(Session session)
        {
            // The session's list is derived from the datasource-wide list, limited by what the
            // user can access.
            return User.LoadAndGetUserFolderTypes(session,
                FolderType.GetFolderTypes(session.DataSourceName));
        }
        /// <summary>
        /// Gets Folder Types user has access to, for a session.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static FolderTypeList GetFolderTypes(Session session)
        {
            return CoreUtility.GetSessionCollection<FolderTypeList>
                (session, _sessionLoader, CacheKey.FolderTypeList);
        }

        /// <summary>
        /// Gets the Folder Types classified as Records Management folder types.
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static FolderTypeList GetRecordsManagementFolderTypes(
            String datasourceName)
        {
            // Builds a new list on each call from the cached list, filtering by Usage. Types that
            // are both workflow and records managed are left out.
            FolderTypeList rmftl = new FolderTypeList();
            foreach (FolderType ft in FolderType.GetFolderTypes(datasourceName))
            {
                if (ft.Usage == FolderType.FolderUsage.RecordsManaged)
                {
                    rmftl.Add(ft);
                }
            }
            return rmftl;
        }

        /// <summary>
        /// Returns a list of all the folder types a session can use that
        /// are classified as Records Management folder types.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static FolderTypeList GetRecordsManagementFolderTypes(
            Session session)
        {
            FolderTypeList rmftl = new FolderTypeList();
            foreach (FolderType ft in FolderType.GetFolderTypes(session))
            {
                if (ft.Usage == FolderType.FolderUsage.RecordsManaged)
                {
                    rmftl.Add(ft);
                }
            }
            return rmftl;
        }

        public static CustomQueryList GetAllFilters(Session session, CustomQuery.AllowCustomQueryInUICallbackDelegate callback)
        {
            Guard.VerifyArgumentNotNull(callback, "AllowCustomQueryInUICallbackDelegate");

            CustomQueryList filters = new CustomQueryList();
            foreach (CustomQuery customQuery in CustomQuery.GetCustomQueries(session, callback))
            {
                if (isCustomQueryValidFilter(customQuery))
                {
                    filters.Add(customQuery);
                }
            }

            return filters;
        }

        private static bool isCustomQueryValidFilter(CustomQuery customQuery)
        {
            // A query must be marked as a folder filter and also be one of these four types. A
            // folder filter of any other type is rejected.
            if (customQuery.FolderFilter)
            {
                switch (customQuery.Type)
                {
                    case CustomQueryType.Search:
                    case CustomQueryType.StaticFolder:
                    case CustomQueryType.QueryReleaseAndRetentionRules:
                    case CustomQueryType.QueryMultiFileAdministrationHold:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a display string for the date interval that contains a date.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="dateOption"></param>
        /// <returns></returns>
        public static string DateRangeString(DateTime dateTime, FilterByDateOption dateOption)
        {
            switch (dateOption)
            {
                case FilterByDateOption.Monthly:
                    return Strings.GetString("STR_RC_MONTH_YEAR",
                        getMonthString(dateTime.Month), dateTime.Year);
                case FilterByDateOption.Quarterly:
                    {
                        // Maps month 1–12 to quarter 1–4 with integer division. For example, May
                        // gives (5 - 1) / 3 + 1 = 2 and December gives (12 - 1) / 3 + 1 = 4.
                        long quarter = (dateTime.Month - 1) / 3 + 1;
                        return Strings.GetString("STR_RC_AUTONAME_QTR",
                            quarter.ToString(), dateTime.Year);
                    }
                case FilterByDateOption.Annually:
                    return dateTime.Year.ToString();
            }
            // Daily, Weekly, SemiAnnually and NoDateFilter all fall through to a plain short date
            // of the given day, not to a range label.
            return DateTimeFormatUtility.ToString(dateTime, DateTimeFormat.ShortDate);
        }

        private static string getMonthString(long month)
        {
            switch (month)
            {
                case 1:
                    return Strings.GetString("STR_RC_JANUARY");
                case 2:
                    return Strings.GetString("STR_RC_FEBRUARY");
                case 3:
                    return Strings.GetString("STR_RC_MARCH");
                case 4:
                    return Strings.GetString("STR_RC_APRIL");
                case 5:
                    return Strings.GetString("STR_RC_MAY");
                case 6:
                    return Strings.GetString("STR_RC_JUNE");
                case 7:
                    return Strings.GetString("STR_RC_JULY");
                case 8:
                    return Strings.GetString("STR_RC_AUGUST");
                case 9:
                    return Strings.GetString("STR_RC_SEPTEMBER");
                case 10:
                    return Strings.GetString("STR_RC_OCTOBER");
                case 11:
                    return Strings.GetString("STR_RC_NOVEMBER");
                case 12:
                    return Strings.GetString("STR_RC_DECEMBER");
            }
            // DateTime.Month is always 1–12, so this is reached only if the method is called with
            // some other value.
            throw new ArgumentException(string.Format("Unknown month: ({0})", month));
        }

        /// <summary>
        /// Determines if any folder type available to the session allows the session
        /// to execute a folder reference.
        /// </summary>
        /// <param name="session">A Session object for the current user.</param>
        /// <returns></returns>
        public static bool CanUserExecuteAnyFolderReference(Session session)
        {
            // Stops at the first folder type that allows a folder reference.
            bool canExecute = false;
            foreach (FolderType ft in GetFolderTypes(session))
            {
                if (ft.CanUserExecuteFolderReference(session))
                {
                    canExecute = true;
                    break;
                }
            }
            return canExecute;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the folder type ID.
        /// </summary>
        public Int64 ID
        {
            get { return dataObject.foldertypenum; }
        }

        /// <summary>
        /// Gets the folder type name.
        /// </summary>
        public String Name
        {
            get { return dataObject.foldertypename; }
        }

        /// <summary>
        /// Gets the translated name for this folder type or <c>Name</c> if no translation exists.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                LocalizedConfigItem value = LocalizedConfigItem.GetLocalizedName(
                    this.DataSourceName, ConfigurationItemType.FolderType, ID);

                // Falls back to the untranslated name when no translation is stored.
                return value == null ? Name : value.TranslatedValue;
            }
        }

        /// <summary>
        /// Gets the collection of keyword types assigned to this folder type.
        /// </summary>
        public KeywordTypeList KeywordTypes
        {
            get
            {
                // Double-checked lazy load. The field is checked again inside the lock so that
                // only one thread queries the provider.
                if (_keyTypes == null)
                {
                    lock (_lock)
                    {
                        if (_keyTypes == null)
                        {
                            var ds = DataSourceManager.Get(this.DataSourceName);
                            _keyTypes = (KeywordTypeList)ds.KeywordTypeProvider.GetKeywordTypesForContainer(this);
                        }
                    }
                }

                return _keyTypes;
            }
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.KeywordTypes
        {
            get { return this.KeywordTypes; }
        }

        ICoreObjectList<IKeywordType> IFolderType.KeywordTypes
        {
            get { return this.KeywordTypes; }
        }

        /// <summary>
        /// Gets the collection of keyword types on this folder type
        /// that are marked as 'AutoDisplay'.
        /// </summary>
        public KeywordTypeList AutoDisplayKeywordTypes
        {
            get
            {
                if (_autoDisplayKeywordTypes == null)
                {
                    lock (_lock)
                    {
                        if (_autoDisplayKeywordTypes == null)
                        {
                            _autoDisplayKeywordTypes = new KeywordTypeList();
                            foreach (KeywordType kt in this.KeywordTypes)
                            {
                                if (kt.AutoDisplay)
                                {
                                    _autoDisplayKeywordTypes.Add(kt);
                                }
                            }
                        }
                    }
                }

                return _autoDisplayKeywordTypes;
            }
        }

        /// <summary>
        /// Get the collection of keyword types on this folder type
        /// that are marked as 'AutoDisplay'.
        /// </summary>
        /// <remarks>This member is only available for WorkItemTypeClass interface implementation</remarks>
        ICoreObjectList<IKeywordType> IKeywordTypeContainer.AutoDisplayKeywordTypes
        {
            get { return this.AutoDisplayKeywordTypes; }
        }

        /// <summary>
        /// Gets the collection of document types, associated with a folder type,
        /// along with any document-specific keyword types.
        /// </summary>
        public DocumentTypeRelationshipList DocumentTypeRelationships
        {
            get
            {
                if (_documentTypeRelationships == null)
                {
                    lock (_lock)
                    {
                        if (_documentTypeRelationships == null)
                        {
                            _documentTypeRelationships = getDocumentTypeRelationships();
                        }
                    }
                }

                return _documentTypeRelationships;
            }
        }

        /// <summary>
        /// Determines if any folder types, if this is a dynamic with Folder 
        /// Reference option or static folder type, can be accessed by session.
        /// </summary>
        /// <returns>True if session has access to any of folder types, associated 
        /// with FolderTypeRelationships, false otherwise</returns>
        /// <param name="session">A Session object for the current user.</param>
        public bool CanUserExecuteFolderReference (Session session)
        {
            bool hasUserAccessToAnyFolderType = false;
            FolderTypeList sessionFolderTypeList = GetFolderTypes(session);
            foreach (FolderTypeRelationship ftr in this.ReferenceFolderTypeRelationships)
            {
                // A related type counts only if it is in the session's folder type list and the
                // user also has query access to it. The first match ends the search.
                FolderType ft = sessionFolderTypeList.Find(ftr.FolderType.ID);
                if (ft != null && User.GetFolderTypePrivileges(session, 
                    Meldanix.Foldering.FolderPrivilege.QueryAccessToFolders, ft.ID))
                {
                    hasUserAccessToAnyFolderType = true;
                    break;
                }
            }
            return hasUserAccessToAnyFolderType;
        }

        internal FolderTypeRelationshipList ReferenceFolderTypeRelationships
        {
            get
            {
                if (_referenceFolderTypeRelationships == null)
                {
                    lock (_lock)
                    {
                        if (_referenceFolderTypeRelationships == null)
                        {
                            _referenceFolderTypeRelationships = getFolderTypeRelationships();
                        }
                    }
                }

                return _referenceFolderTypeRelationships;
            }
		}

        internal RIMFolderTypeExtensionList RIMFolderTypeExtensions
        {
            get { return _rimFolderTypeExtensions; }
            set { _rimFolderTypeExtensions = value; }
        }

        internal long GetRecordsCategoryID(Folder folder)
        {
            if (RIMFolderTypeExtensions != null)
            {
                // GetRIMFolderTypeExtensionForFolder picks the extension for this folder. When
                // there are no extensions at all, 0 is returned, meaning no category.
                return RIMFolderTypeExtensions.GetRIMFolderTypeExtensionForFolder(folder).RecordsCategoryID;
            }
            return 0;
        }

        internal long GetRIMRetPlanSetNum(Folder folder)
        {
            if (RIMFolderTypeExtensions != null)
            {
                return RIMFolderTypeExtensions.GetRIMFolderTypeExtensionForFolder(folder).RIMRetPlanSetNum;
            }
            return 0;
        }

        private long GetEventSetID(Folder folder)
        {
            if (RIMFolderTypeExtensions != null)
            {
                return RIMFolderTypeExtensions.GetRIMFolderTypeExtensionForFolder(folder).EventSetID;
            }
            return 0;
        }

        public RimEventSet GetEventSet(Folder folder)
        {
            RimEventSet eventSet = null;
            long eventSetId = GetEventSetID(folder);

            // Zero or a negative ID means no event set, and the method returns null without a
            // lookup.
            if (eventSetId > 0)
            {
                eventSet = RimEventSet.GetEventSets(DataSourceName).Find(eventSetId);
            }

            return eventSet;
        }

        internal RimEvent GetEventWhileIgnoringInstitutions(Session session,
                                                            long eventTypeId)
        {
            RimEvent foundEvent = null;

            if (RIMFolderTypeExtensions != null)
            {
                RimEventSetList eventSets = RimEventSet.GetEventSets(DataSourceName);
                // Searches every extension's event set in order and returns the first event with
                // this type ID, whatever institution the folder belongs to.
                foreach (RIMFolderTypeExtension folderTypeExtension in RIMFolderTypeExtensions)
                {
                    RimEventSet evtSet = eventSets.Find(folderTypeExtension.EventSetID);

                    if (evtSet != null)
                    {
                        foundEvent = evtSet.GetEvents(session).Find(eventTypeId);

                        if (foundEvent != null)
                            break;
                    }
                }
            }

            return foundEvent;
        }

        private long GetHoldReasonSetID(Folder folder)
        {
            if (RIMFolderTypeExtensions != null)
            {
                return RIMFolderTypeExtensions.GetRIMFolderTypeExtensionForFolder(folder).HoldReasonSetID;
            }
            return 0;
        }

        /// <summary>
        /// Returns the hold reason set for the folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public HoldReasonSet GetHoldReasonSet(Folder folder)
        {
            HoldReasonSet set = null;
            Int64 setNum = GetHoldReasonSetID(folder);

            // Zero or a negative ID means no hold reason set.
            if (setNum > 0)
            {
                set = HoldReasonSet.GetReasonSets(DataSourceName).Find(setNum);
            }
            return set;
        }

        /// <summary>
        /// Returns the hold reasons for the folder.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="folder"></param>
        /// <returns></returns>
        public HoldReasonList GetHoldReasons(Session session, Folder folder)
        {
            // Callers always get a list, which is empty when no set is configured or the set is
            // not found. The list is sorted by localized name only when it comes from a set.
            HoldReasonList list = new HoldReasonList();
            Int64 setNum = GetHoldReasonSetID(folder);

            if (setNum > 0)
            {
                HoldReasonSet set = HoldReasonSet.GetReasonSets(DataSourceName).Find(setNum);
                if (set != null)
                {
                    list = set.GetReasons(session);
                    list.SortByNameLocalized();
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the Records Management hold reason having the specified ID.  This function ignores 
        /// the institution-institution selection.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="reasonID"></param>
        /// <returns>The HoldReason or null if not found</returns>
        public HoldReason GetHoldReasonWhileIgnoringInstitutions(Session session,
                                                                 long reasonID)
        {
            HoldReason foundReason = null;

            if (RIMFolderTypeExtensions != null)
            {
                HoldReasonSetList holdSets = HoldReasonSet.GetReasonSets(DataSourceName);
                // Returns the first matching reason across all extensions' hold reason sets, in
                // extension order.
                foreach (RIMFolderTypeExtension folderTypeExtension in RIMFolderTypeExtensions)
                {
                    HoldReasonSet holdSet = holdSets.Find(folderTypeExtension.HoldReasonSetID);

                    if (holdSet != null)
                    {
                        foundReason = holdSet.GetReasons(session).Find(reasonID);

                        if (foundReason != null)
                            break;
                    }
                }
            }

            return foundReason;
        }

        IHoldReason IFolderType.GetHoldReasonWhileIgnoringInstitutions(ISession session, long reasonID)
        {
            return this.GetHoldReasonWhileIgnoringInstitutions((Session)session, reasonID);
        }
                
        internal bool AutoNameContainsRealTimeDate
        {
            get
            {
                // Evaluated once and cached. Races are harmless, since every thread computes the
                // same value from the same autoname string.
                if (!_autoNameContainsRealTimeDate.HasValue)
                    _autoNameContainsRealTimeDate = _folderTypeRealTimeDateRegEx.IsMatch(this.AutoNameString);

                return _autoNameContainsRealTimeDate.Value;

            }
        }

        /// <summary>
        /// Gets the autoname string for this folder type
        /// </summary>
        public string AutoNameString
        {
            get
            {
                // A null or empty stored autoname falls back to the default. Callers therefore
                // always get a pattern, and StaticNameText always has something to trim.
                if (string.IsNullOrEmpty(dataObject.autonamestring))
                {
                    return DEFAULT_FOLDERTYPE_AUTONAME;
                }

                return dataObject.autonamestring;
            }
        }


        /// <summary>
        /// Gets the translated autoname string for this folder type or <c>null</c> if no translation exists.
        /// </summary>
        string IAutoNameStringLocalized.AutoNameStringLocalized
        {
            get
            {
                LocalizedConfigItem value = LocalizedConfigItem.GetLocalizedAutoName(
                    this.DataSourceName, ConfigurationItemType.FolderType, ID);

                // Unlike NameLocalized, this returns null when there is no translation, so callers
                // must apply their own fallback.
                return value == null ? null : value.TranslatedValue;
            }
        }

        /// <summary>
        /// Creates a new, unsaved static folder object, using <c>this</c> object as a template.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public Folder CreateFolder(Session session)
        {
            Folder newFolder = new Folder(session, this);

            // Create and modified dates both come from one read of the datasource clock, not the
            // local machine, so the two values start out identical.
            DateTime currentTime = DataSource.GetDataSourceTime(DataSourceName);
            newFolder.FolderCreateDate = currentTime;
            newFolder.FolderModifiedDate = currentTime;

            return newFolder;
        }

        IFolder IFolderType.CreateFolder(ISession session)
        {
            return this.CreateFolder((Session)session);
        }

        /// <summary>
        /// Gets the folder content type (<c>FolderContentType.DynamicDocuemntType</c> or
        /// <c>FolderContentType.Static</c>)
        /// </summary>
        public FolderTypeContentType FolderContentType
        {
            get
            {
                Int64 contentType = Convert.ToInt64(FolderTypeFlags);
                // Keeps only the low four bits, which hold the Dynamic, Static, DocumentTypeGroup
                // and RecordsMgmtFolderType flags. Display, creation and other flags above bit 3
                // must not leak into the content type.
                contentType &= 0xF;
                // When the records-management bit is set, the value is 0x8 on its own or 0xA with
                // Static (0x2 | 0x8), and both map to DocumentOnly. Every other low-bit
                // combination is cast through unchanged, so a new combination here needs a
                // matching FolderTypeContentType value.
                if (contentType == 0x8 || contentType == 0xA)
                {
                    return FolderTypeContentType.DocumentOnly;
                }
                else
                {
                    return (FolderTypeContentType)contentType;
                }
            }
        }

        /// <summary>
        /// Gets the usage to which the folder type is assigned. A workflow folder type cannot
        /// be used for a static folder, even if the static flag is turned on. The usage options
        /// derive from the flags that are turned on in <c>FolderTypeFlags</c>.
        /// </summary>
        public FolderUsage Usage
        {
            get
            {
                // Workflow is tested before records management, so a type with both flags reports
                // Workflow.
                if (FolderTypeFlags.IsFlagSet(TypeFlags.WorkflowFolderType))
                    return FolderUsage.Workflow;
                else if (FolderTypeFlags.IsFlagSet(TypeFlags.RecordsMgmtFolderType))
                    return FolderUsage.RecordsManaged;

                return FolderUsage.Client;
            }
        }

        /// <summary>
        /// Gets the sorting/ordering which this folder type will have.
        /// </summary>
        public SortOrder FolderSortOrder
        {
            get { return (SortOrder)dataObject.ordercolumn; }
            set { dataObject.ordercolumn = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Gets the sorting/ordering which child folders of this folder type will have.
        /// </summary>
        public ChildFolderOrder ChildFolderSortOrder
        {
            get { return (ChildFolderOrder)dataObject.folderorder; }
            set { dataObject.folderorder = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Gets and sets the minumum characters needed to initiate a query that uses keyword
        /// popup lists. This is normally only used with search and master query folders.
        /// </summary>
        public long MinCharactersForPopupQuery
        {
            get { return dataObject.mincharspopup; }
            set { dataObject.mincharspopup = value; }
        }

        /// <summary>
        /// Gets whether the global settings in the OnBase client configuration define this folder
        /// type as sealable.
        /// </summary>
        public bool IsSealable
        {
            get
            {
                // Sealable counts only on static (DocumentOnly) content types. On a dynamic type
                // the flag is ignored.
                return IsContentTypeStatic &&
                    this.FolderTypeFlags.IsFlagSet(TypeFlags.Sealable);
            }
        }

        /// <summary>
        /// Gets the type of child folders retrieved after displaying a folder's contents.
        /// NOTE: Usage has been modified to allow for other user interfaces.
        /// </summary>
        public String ChildFolderDisplayOption
        {
            get
            {
                String childFolderDisplayOption = "normal";

                // Popup wins over NoDisplayChildFolders, which wins over Tabs. If several display
                // flags are set, only the first one in this order applies.
                if ((FolderTypeFlags & TypeFlags.Popup) > 0)
                {
                    childFolderDisplayOption = "popup";
                }
                else if ((FolderTypeFlags & TypeFlags.NoDisplayChildFolders) > 0)
                {
                    childFolderDisplayOption = "searchOnly";
                }
                else if ((FolderTypeFlags & TypeFlags.Tabs) > 0)
                {
                    childFolderDisplayOption = "tabs";
                }
                return childFolderDisplayOption;
            }
        }

        public ChildFolderDisplayType ChildFolderDisplayType
        {
            get
            {
                ChildFolderDisplayType childFolderType = ChildFolderDisplayType.Normal;

                // Uses the same precedence as ChildFolderDisplayOption, so the string and enum
                // forms always agree. Any change to the order must be made in both places.
                if ((FolderTypeFlags & TypeFlags.Popup) > 0)
                {
                    childFolderType = ChildFolderDisplayType.Popup;
                }
                else if ((FolderTypeFlags & TypeFlags.NoDisplayChildFolders) > 0)
                {
                    childFolderType = ChildFolderDisplayType.SearchOnly;
                }
                else if ((FolderTypeFlags & TypeFlags.Tabs) > 0)
                {
                    childFolderType = ChildFolderDisplayType.Tabs;
                }
                return childFolderType;
            }
        }

        public TabsDisplayLocation TabsDisplayLocation
        {
            get
            {
                TabsDisplayLocation tabsDisplayLocation;
                // Tab position uses two bits (0x30) of flags2 as one small value rather than as
                // independent flags. Masking first keeps the other flags2 bits out of the match,
                // and 0x00 (Right) falls to the default branch.
                switch (FolderTypeFlags2 & TypeFlags2.MaskTabPosition)
                {
                    case TypeFlags2.LeftTabPosition:
                        tabsDisplayLocation = TabsDisplayLocation.Left;
                        break;
                    case TypeFlags2.TopTabPosition:
                        tabsDisplayLocation = TabsDisplayLocation.Top;
                        break;
                    case TypeFlags2.BottomTabPosition:
                        tabsDisplayLocation = TabsDisplayLocation.Bottom;
                        break;
                    default: //TypeFlags2.RightTabPosition
                        tabsDisplayLocation = TabsDisplayLocation.Right;
                        break;
                }
                return tabsDisplayLocation;
            }
        }

        /// <summary>
        /// Gets the collection of keyword record types, this folder type has.
        /// </summary>
        public KeywordRecordTypeList KeywordRecordTypes
        {
            get
            {
                if (_keywordRecordTypes == null)
                {
                    lock (_lock)
                    {
                        if (_keywordRecordTypes == null)
                        {
                            _keywordRecordTypes =
                                KeywordRecordType.GetKeywordRecordTypes(DataSourceName, this);
                        }
                    }
                }
                return _keywordRecordTypes;
            }
        }

        ICoreObjectList<IKeywordRecordType> IKeywordTypeContainer.KeywordRecordTypes
        {
            get { return this.KeywordRecordTypes; }
        }

        /// <summary>
        /// Gets whether the folder name is used in tab displays when the <c>FolderTypeOption</c> is set to Tabs.
        /// </summary>
        public bool FolderNameAsTabName
        {
            get
            {
                return FolderTypeFlags.IsFlagSet(TypeFlags.FolderNameAsTabName);
            }
        }

        /// <summary>
        /// Gets whether the first folder and document are displayed after
        /// a query is performed. A value of <c>true</c> causes the client application
        /// to either create a document in a static folder or interact with a keyword
        /// query.
        /// </summary>
        public bool NoDisplayFirst
        {
            get
            {
                return FolderTypeFlags.IsFlagSet(TypeFlags.NoDisplayFirst);
            }
        }

        /// <summary>
        /// Gets whether the <c>FolderTypeFilter</c> list should be used to limit available
        /// filters for a query.
        /// </summary>
        public bool UseAssignedFilters
        {
            get
            {
                return FolderTypeFlags.IsFlagSet(TypeFlags.UseAssignedFilters);
            }
        }

        /// <summary>
        /// Gets whether queries available to this folder type may access documents
        /// associated with child folders.
        /// </summary>
        public bool DocumentTrackingParent
        {
            get
            {
                return FolderTypeFlags2.IsFlagSet(TypeFlags2.DocumentTrackingParent);
            }
        }

        /// <summary>
        /// Gets whether queries available to this folder type may access parent type
        /// folders through this type.
        /// </summary>
        public bool DocumentTrackingChild
        {
            get
            {
                return FolderTypeFlags2.IsFlagSet(TypeFlags2.DocumentTrackingChild);
            }
        }

        /// <summary>
        /// Gets whether associated keyword indexing templates are restricted to folders assigned
        /// that template.
        /// </summary>
        public bool RestrictFolderTemplates
        {
            get
            {
                return FolderTypeFlags2.IsFlagSet(TypeFlags2.RestrictFolderTemplates);
            }
        }

        /// <summary>
        /// Gets a collection of the folder types that can be created as children
        /// of a folder with this folder type.
        /// </summary>
        /// <returns></returns>
        public FolderTypeList GetCreatableFolderTypes()
        {
            if (_creatableFolderTypes == null)
            {
                lock (_lock)
                {
                    if (_creatableFolderTypes == null)
                    {
                        FolderTypeList creatableFolderTypes =
                            new FolderTypeList();
                        // Workflow types and types flagged NoCreateChildFolders end up with an
                        // empty list, which is cached like any other result.
                        if (!FolderTypeFlags.IsFlagSet(TypeFlags.WorkflowFolderType)
                            && !FolderTypeFlags.IsFlagSet(TypeFlags.NoCreateChildFolders))
                        {
                            // With OnlyCreateChildFolderTypes, the candidates are only the types
                            // whose parent is this type. Without it, every folder type in the
                            // datasource is a candidate.
                            if (FolderTypeFlags.IsFlagSet(TypeFlags.OnlyCreateChildFolderTypes))
                            {
                                FolderTypeList childFolderTypes = GetConfiguredChildFolderTypes();
                                filterCreateableFolders(childFolderTypes,
                                    creatableFolderTypes);
                            }
                            else
                            {
                                FolderTypeList configuredFolderTypes =
                                    FolderType.GetFolderTypes(DataSourceName);
                                filterCreateableFolders(configuredFolderTypes,
                                    creatableFolderTypes);
                            }
                        }
                        // The list is built locally and assigned only once complete, so a reader
                        // outside the lock never sees a partly filled list.
                        _creatableFolderTypes = creatableFolderTypes;
                    }
                }
            }
            return _creatableFolderTypes;
        }

        /// <summary>
        /// Returns a list of folder types the user can actually create.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public FolderTypeList GetCreatableFolderTypes(Session session)
        {
            FolderTypeList creatableFolderTypes = new FolderTypeList();
            FolderTypeList sessionFolderTypeList = GetFolderTypes(session);

            foreach (FolderType ft in GetCreatableFolderTypes())
            {
                // The entry added is the session's copy of the folder type, not the datasource
                // copy. A type that is not in the session's list is dropped even if the create
                // privilege is granted.
                FolderType sessionFolderType = sessionFolderTypeList.Find(ft.ID);
                if (sessionFolderType != null
                    && User.GetFolderTypePrivileges(session,
                        Meldanix.Foldering.FolderPrivilege.CreateFolders, ft.ID))
                {
                    creatableFolderTypes.Add(sessionFolderType);
                }
            }
            return creatableFolderTypes;
        }

        /// <summary>
        /// Gets a collection of the custom queries that are available to a folder
        /// with this folder type.
        /// </summary>
        /// <param name="session">Session object for the current user.</param>
        /// <param name="callback">Delegate function to determine if a specific custom query should be included in filters list.</param>
        /// <returns></returns>
        public CustomQueryList GetFilters(Session session, CustomQuery.AllowCustomQueryInUICallbackDelegate callback)
        {
            Guard.VerifyArgumentNotNull(callback, "AllowCustomQueryInUICallbackDelegate");

            CustomQueryList filters = new CustomQueryList();
            // Filter IDs are loaded only when assigned filters are in use. They are cached for the
            // life of this object, so later changes to assigned filters are not picked up here.
            if (UseAssignedFilters && _filterIDs == null)
            {
                lock (_lock)
                {
                    if (_filterIDs == null)
                    {
                        FolderDataAccess folderDAC = new FolderDataAccess(DataSourceName);
                        _filterIDs = folderDAC.LoadFilterIDs(ID);
                    }
                }
            }

            CustomQueryList allCustomQueries = CustomQuery.GetCustomQueries(session, callback);
            if (UseAssignedFilters)
            {
                // Assigned filters come out in the order of the stored IDs, not the order of the
                // custom query list. IDs that the session cannot see, or that are not valid filter
                // types, are skipped.
                foreach (long filterID in _filterIDs)
                {
                    CustomQuery cq = allCustomQueries.Find(filterID);
                    if (cq != null && isCustomQueryValidFilter(cq))
                    {
                        filters.Add(cq);
                    }
                }
            }
            else
            {
                foreach (CustomQuery customQuery in allCustomQueries)
                {
                    if (isCustomQueryValidFilter(customQuery))
                    {
                        filters.Add(customQuery);
                    }
                }
            }

            return filters;
        }
        #endregion

        #region Internal Properties

        internal bool IsContentTypeDynamicDocumentTypeGroup
        {
            get
            {
                return FolderContentType.IsFlagSet(FolderTypeContentType.DynamicDocumentTypeGroup);
            }
        }

        internal bool IsContentTypeDynamicDocumentType
        {
            get
            {
                return FolderContentType.IsFlagSet(FolderTypeContentType.DynamicDocumentType);
            }
        }

        internal bool IsContentTypeStatic
        {
            get
            {
                return FolderContentType.IsFlagSet(FolderTypeContentType.DocumentOnly);
            }
        }

        internal bool IsContentTypeRecordsManaged
        {
            get
            {
                // Reads bit 0x8 of the raw flags directly rather than going through
                // FolderContentType. It is therefore true for both 0x8 and 0xA.
                return ((Convert.ToInt64(FolderTypeFlags) & 0x8) == 0x8);
            }
        }

        /// <summary>
        /// [Internal]
        /// The ID of the document template used for creating new folders with
        /// this folder type.
        /// </summary>
        public Int64 DefaultTemplateID
        {
            get { return dataObject.templatenum; }
        }

        /// <summary>
        /// [Internal]
        /// The ID of the filter used as the default view for queries in folders
        /// which match this folder type.
        /// </summary>
        public long DefaultFilterID
        {
            get { return dataObject.cqnum; }
        }

        /// <summary>
        /// Gets the collection of flags which determine folder type behavior.
        /// </summary>
        public TypeFlags FolderTypeFlags
        {
            get { return (TypeFlags)dataObject.foldertypeflags; }
        }

        /// <summary>
        /// Gets the collection of flags which determine folder type behavior.
        /// </summary>
        internal TypeFlags2 FolderTypeFlags2
        {
            get { return (TypeFlags2)dataObject.flags2; }
        }

        /// <summary>
        /// Gets the color of this folder type, represented by an RGB value.
        /// </summary>
        public Int64 FolderColor
        {
            get { return dataObject.foldercolor; }
        }

        /// <summary>
        /// The folder type ID of the parent folder type.
        /// </summary>
        public Int64 ParentFolderTypeID
        {
            get { return dataObject.prntfoldertypenum; }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns a folder type that has been tapped to act as a file cabinet.
        /// </summary>
        internal FolderType GetAutoFolderFileCabinetType()
        {
            FolderType fcft;
            //we have to walk the parent and grandparent chain until we get to the root
            if (ParentFolderTypeID == 0)
            {
                fcft = this;
            }
            else
            {
                fcft = this;
                FolderTypeList ftl = GetFolderTypes(DataSourceName);
                // Walks up to the root type, meaning the first one whose parent ID is 0 or less.
                // If a parent ID is not found in the list, Find yields null and the next loop test
                // dereferences it.
                while (fcft.ParentFolderTypeID > 0)
                {
                    fcft = ftl.Find(fcft.ParentFolderTypeID);
                }
            }
            return fcft;
        }

        /// <summary>
        /// Gets a list of all the folder types in datasource that have a parent of this folder type.
        /// </summary>
        /// <returns></returns>
        internal FolderTypeList GetConfiguredChildFolderTypes()
        {
            if (_childFolderTypes == null)
            {
                lock (_lock)
                {
                    if (_childFolderTypes == null)
                    {
                        FolderTypeList ftl = GetFolderTypes(DataSourceName);
                        FolderTypeList subset = new FolderTypeList();
                        foreach (FolderType ft in ftl)
                        {
                            if (ft.ParentFolderTypeID == this.ID)
                            {
                                subset.Add(ft);
                            }
                        }
                        _childFolderTypes = subset;
                    }
                }
            }

            return _childFolderTypes;
        }

        internal CustomQuery GetDefaultFilter(Session session)
        {
            CustomQuery defaultFilter = null;
            // An ID of 0 means no default filter. Otherwise it is found only among the filters
            // this folder type offers, so a default that is not offered gives null.
            if (DefaultFilterID != 0)
            {
                CustomQueryList filters = GetFilters(session, CustomQuery.AllCustomQueriesCallbackDelegate);
                defaultFilter = filters.Find(DefaultFilterID);
            }
            return defaultFilter;
        }

        /// <summary>
        /// Gets the template patterns associated with this FolderType.
        /// </summary>
        public List<string> GetFolderTemplatePatterns(string datasource)
        {
            Guard.VerifyArgumentNotNull(datasource, "datasource");

            // Cached after the first call whatever datasource is passed. Later calls with a
            // different datasource still get the first result. This cache is filled without taking
            // the lock.
            if (_templatePatterns == null)
            {
                // cache the result since patterns don't change that often.
                FolderDataAccess dataAccess = new FolderDataAccess(datasource);
                _templatePatterns = dataAccess.GetTemplatePatternsForFolderType(this);
            }
            return _templatePatterns;
        }

        internal FilterByDateOption FilterByDateFlags
        {
            get { return (FilterByDateOption)dataObject.intervalflags; }
        }

        /// <summary>
        /// [Internal]
        /// Returns IconID of this folder type.  IconID determines folder icons.
        /// </summary>
        public long IconID
        {
            get { return dataObject.iconnum; }
        }

        /// <summary>
        /// [Internal]
        /// Returns BitmapID of folder type.  BitmapID contains old icons;
        /// no longer used by OnBase applications.
        /// </summary>
        public Int64 SmallIconID
        {
            get { return dataObject.bitmapnum; }
        }

        #endregion

        private HashSet<Int64> getDynamicFolderItemTypeIDs()
        {
            if (_dynamicItemTypeIDs == null)
            {
                lock (_lock)
                {
                    if (_dynamicItemTypeIDs == null)
                    {
                        _dynamicItemTypeIDs = DynamicDocumentContentInfo.GetDynamicFolderItemTypeIDs(DataSourceName, this);
                    }
                }
            }

            return _dynamicItemTypeIDs;
        }

        private HashSet<Int64> getDynamicFolderTypeIDs()
        {
            if (_dynamicFolderTypeIDs == null)
            {
                lock (_lock)
                {
                    if (_dynamicFolderTypeIDs == null)
                    {
                        _dynamicFolderTypeIDs = DynamicFolderContentInfo.GetDynamicFolderTypeIDs(DataSourceName, this);
                    }
                }
            }

            return _dynamicFolderTypeIDs;
        }

        internal HashSet<Int64> GetDynamicKeywordRelationsForFolderType(FolderType childFolderType)
        {
            if (_dynamicFolderTypeKeyTypeRelations == null)
            {
                lock (_lock)
                {
                    if (_dynamicFolderTypeKeyTypeRelations == null)
                    {
                        _dynamicFolderTypeKeyTypeRelations = new Dictionary<Int64, HashSet<long>>();
                    }
                }
            }

            HashSet<Int64> keyRelations;

            // Uses double-checked lookup per child type. Additions replace the dictionary with a
            // new copy under the lock, so a read outside the lock always sees a complete dictionary.
            if (!_dynamicFolderTypeKeyTypeRelations.TryGetValue(childFolderType.ID, out keyRelations))
            {
                lock (_lock)
                {
                    if (!_dynamicFolderTypeKeyTypeRelations.TryGetValue(childFolderType.ID, out keyRelations))
                    {
                        keyRelations = DynamicFolderContentInfo.GetDynamicFolderTypeKeywordRelationsForFolderType(DataSourceName, this, childFolderType);
                        var relations = new Dictionary<Int64, HashSet<long>>(_dynamicFolderTypeKeyTypeRelations);
                        relations.Add(childFolderType.ID, keyRelations);
                        Interlocked.Exchange(ref _dynamicFolderTypeKeyTypeRelations, relations);
                    }
                }
            }

            return keyRelations;
        }

        internal HashSet<Int64> GetDynamicKeywordRelationsForItemType(Int64 itemTypeNum)
        {
            if (_dynamicItemTypeKeyTypeRelations == null)
            {
                lock (_lock)
                {
                    if (_dynamicItemTypeKeyTypeRelations == null)
                    {
                        _dynamicItemTypeKeyTypeRelations = new Dictionary<Int64, HashSet<long>>();
                    }
                }
            }

            HashSet<Int64> keyRelations;

            // Same double-checked pattern as the folder-type relations, keyed by item type number.
            if (!_dynamicItemTypeKeyTypeRelations.TryGetValue(itemTypeNum, out keyRelations))
            {
                lock (_lock)
                {
                    if (!_dynamicItemTypeKeyTypeRelations.TryGetValue(itemTypeNum, out keyRelations))
                    {
                        keyRelations = DynamicDocumentContentInfo.GetDynamicFolderTypeKeywordRelationsForItem(DataSourceName, this.ID, itemTypeNum);
                        var relations = new Dictionary<Int64, HashSet<long>>(_dynamicItemTypeKeyTypeRelations);
                        relations.Add(itemTypeNum, keyRelations);
                        Interlocked.Exchange(ref _dynamicItemTypeKeyTypeRelations, relations);
                    }
                }
            }

            return keyRelations;
        }


        /// <summary>
        /// Folder types flagged with WorkflowFolderType cannot be used for static folders.
        /// </summary>
        /// <param name="inputList"></param>
        /// <param name="outputList"></param>
        private void filterCreateableFolders(FolderTypeList inputList, FolderTypeList outputList)
        {
            foreach (FolderType ft in inputList)
            {
                if (!ft.FolderTypeFlags.IsFlagSet(TypeFlags.WorkflowFolderType)
                   && !ft.FolderTypeFlags.IsFlagSet(TypeFlags.NoCreate))  //folder cannot be created
                {
                    outputList.Add(ft);
                }
            }
        }

        private DocumentTypeRelationshipList getDocumentTypeRelationships()
        {
            DocumentTypeRelationshipList dtrl = new DocumentTypeRelationshipList();

            FolderTypeContentType cType = this.FolderContentType;
            // Only the four recognised content types and positive IDs are accepted. Any other bit
            // combination, or an unsaved type with ID 0 or less, throws rather than returning an
            // empty list, and callers of DocumentTypeRelationships see that exception.
            if ((cType != FolderTypeContentType.DynamicDocumentType &&
                 cType != FolderTypeContentType.DynamicDocumentTypeGroup &&
                 cType != FolderTypeContentType.DocumentOnly &&
                 cType != FolderTypeContentType.Static)
                || this.ID <= 0)
            {
                throw new InvalidOperationException(string.Format("FolderType with ID #({0}) is not recognized.",
                    ID));
            }

            DocumentTypeList docTypes = DocumentType.GetDocumentTypes(DataSourceName);
            DocumentTypeGroupList docTypeGroups = DocumentTypeGroup.GetDocumentTypeGroups(DataSourceName);
            KeywordTypeList keyTypes = KeywordType.GetKeywordTypes(DataSourceName);

            HashSet<Int64> ftDocTypeIDs = getDynamicFolderItemTypeIDs();

            // Each ID is a document type or a document type group, depending on the content type.
            // An ID that no longer resolves in the matching list is skipped, so no relationship is
            // added for it.
            foreach (Int64 docTypeGroupNum in ftDocTypeIDs)
            {
                DocumentTypeRelationship dtr = new DocumentTypeRelationship();

                // The document type test comes first. If both dynamic bits were set, the IDs would
                // be resolved as document types only.
                if ((cType & FolderTypeContentType.DynamicDocumentType) == FolderTypeContentType.DynamicDocumentType)
                {
                    dtr.DocumentType = docTypes.Find(docTypeGroupNum);
                    if (dtr.DocumentType == null)
                    { continue; }
                    else
                    { dtr.Content |= DocumentTypeRelationship.ContentType.DocumentType; }
                }
                else if ((cType & FolderTypeContentType.DynamicDocumentTypeGroup) ==
                    FolderTypeContentType.DynamicDocumentTypeGroup)
                {
                    dtr.DocumentTypeGroup = docTypeGroups.Find(docTypeGroupNum);
                    if (dtr.DocumentTypeGroup == null)
                    { continue; }
                    else
                    { dtr.Content |= DocumentTypeRelationship.ContentType.DocumentTypeGroup; }
                }

                KeywordTypeList dktl = new KeywordTypeList();
                HashSet<Int64> dynamicKeyTypes = GetDynamicKeywordRelationsForItemType(docTypeGroupNum);
                foreach (Int64 kyNum in dynamicKeyTypes)
                {
                    KeywordType kt = keyTypes.Find(kyNum);
                    if (kt != null)
                    { dktl.Add(kt); }
                }

                // KeywordTypes is set, and its content bit raised, only when at least one keyword
                // type resolved. Otherwise the relationship carries the document type or group
                // alone.
                if (dktl.Count > 0)
                {
                    dtr.KeywordTypes = dktl;
                    dtr.Content |= DocumentTypeRelationship.ContentType.KeywordTypes;
                }

                dtrl.Add(dtr);
            }

            return dtrl;
        }

        private FolderTypeRelationshipList getFolderTypeRelationships()
        {
            FolderTypeRelationshipList ftrl = new FolderTypeRelationshipList();

            KeywordTypeList keyTypes = KeywordType.GetKeywordTypes(DataSourceName);
            FolderTypeList folderTypes = GetFolderTypes(DataSourceName);

            HashSet<Int64> dynamicFolderTypeRelations = getDynamicFolderTypeIDs();

            foreach (Int64 folderTypeNum in dynamicFolderTypeRelations)
            {
                FolderTypeRelationship ftr = new FolderTypeRelationship();

                ftr.FolderType = folderTypes.Find(folderTypeNum);
                if (ftr.FolderType != null)
                {
                    ftr.Content |= FolderTypeRelationship.ContentType.FolderType;

                    KeywordTypeList keyTypesForRelation = new KeywordTypeList();
                    HashSet<Int64> dynamicKeyTypes = GetDynamicKeywordRelationsForFolderType(ftr.FolderType);
                    foreach (Int64 kyNum in dynamicKeyTypes)
                    {
                        KeywordType kt = keyTypes.Find(kyNum);
                        if (kt != null)
                        { keyTypesForRelation.Add(kt); }
                    }

                    if (keyTypesForRelation.Count > 0)
                    {
                        ftr.KeywordTypes = keyTypesForRelation;
                        ftr.Content |= FolderTypeRelationship.ContentType.KeywordTypes;
                    }

                    ftrl.Add(ftr);
                }
            }

            return ftrl;
        }

        internal FolderTypeKeywordOrderList GetFolderTypeKeywordOrderList()
        {
            // This cache is filled without the lock. Outside keyword sort orders it stays an empty
            // list.
            if (_folderTypeKeywordOrderList == null)
            {
                _folderTypeKeywordOrderList = new FolderTypeKeywordOrderList();
                if (ChildFolderSortOrder == ChildFolderOrder.KeywordAscending ||
                    ChildFolderSortOrder == ChildFolderOrder.KeywordDescending)
                {
                    FolderTypeKeywordOrderList allKeywordOrders =
                        FolderTypeKeywordOrder.GetFolderTypeSubfolderKeywordOrders(DataSourceName,
                        FolderTypeKeywordOrderType.Folder);
                    foreach (FolderTypeKeywordOrder fklo in allKeywordOrders)
                    {
                        if (fklo.FolderTypeID == this.ID)
                        { _folderTypeKeywordOrderList.Add(fklo); }
                    }
                }
            }

            return _folderTypeKeywordOrderList;
        }

        internal static void DeleteKeywordsOnFolder(Folder folder)
        {
            KeywordDataAccess kda = new KeywordDataAccess(folder.Session);
            // Keyword types held at folder level are deleted one at a time. Any other storage type
            // is deleted as whole keyword records.
            foreach (KeywordRecordType krt in folder.FolderType.KeywordRecordTypes)
            {
                if (krt.Type == KeywordStorageType.FolderLevel)
                {
                    foreach (KeywordType kt in krt.KeywordTypes)
                    {
                        kda.DeleteKeywords(kt, KeyQueryType.FolderKeywords, folder.ID);
                    }
                }
                else
                {
                    kda.DeleteKeywordRecords(krt, KeyQueryType.FolderKeywords, folder.ID);
                }
            }
        }

        public KeyQueryType KeywordQueryType
        {
            get
            {
                return KeyQueryType.FolderKeywords;
            }
        }

        public ICoreObjectList<IKeywordType> GetHiddenKeywordTypes(
            ISession session)
        {
            // Folder types hide, mask and lock no keyword types. Every caller shares the same
            // static empty list.
            return _emptyList;
        }

        public ICoreObjectList<IKeywordType> GetReadOnlyKeywordTypes(
            ISession session)
        {
            return _emptyList;
        }

        public ICoreObjectList<IKeywordType> GetSecurityMaskedKeywordTypes(
            ISession session)
        {
            return _emptyList;
        }

        public bool IsKeywordTypeHiddenForSession(ISession session, IKeywordType keywordType)
        {
            return false;
        }

        public bool IsKeywordTypeReadOnlyForSession(ISession session, IKeywordType keywordType)
        {
            return false;
        }

        public bool IsKeywordTypeSecurityMaskedForSession(ISession session, IKeywordType keywordType)
        {
            return false;
        }

        public bool GetKeywordRecordTypeForKeywordType(
            IKeywordType keywordType,
            out IKeywordRecordType keywordGroupType)
        {
            return KeywordRecordType.GetKeywordRecordTypeForKeywordType(this.KeywordRecordTypes,
                keywordType, out keywordGroupType);
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.ReadOnlyKeywordTypes
        {
            get { return _emptyList; }
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.HiddenKeywordTypes
        {
            get { return _emptyList; }
        }

        ICoreObjectList<IKeywordType> IKeywordTypeContainer.SecurityMaskedKeywordTypes
        {
            get { return _emptyList; }
        }
        /// <summary>
        /// Matches &lt;d1&gt; to &lt;d4&gt; or &lt;K digits.digits&gt; in any case. For example,
        /// "&lt;D2&gt;" and "&lt;k12.3&gt;" both match, but "%D2" does not.
        /// </summary>
        static Regex _folderTypeRealTimeDateRegEx = new Regex(@"<(d1|d2|d3|d4|K\d+\.\d+)>",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public String StaticNameText
        {
            get
            {
                string returnName = AutoNameString;
                returnName = returnName.Replace("%N", this.Name);
                returnName = returnName.Replace("%n", this.Name);

                // Cuts the name at the first remaining placeholder, leaving only the fixed prefix.
                // With the default "%N - %D2" and name "Invoices", the result is "Invoices - ". A
                // name that itself contains '%' is cut inside the name.
                int indexOfPercent = returnName.IndexOf('%');
                if (indexOfPercent >= 0)
                {
                    returnName = returnName.Substring(0, indexOfPercent);
                }

                return returnName;
            }
        }

        public string StaticNameTextForChildren
        {
            get
            {
                // Called for its side effect of filling _childFolderTypes, which the next line
                // reads directly.
                GetConfiguredChildFolderTypes();

                // A prefix is returned only when exactly one child type is configured. Zero
                // children, or two or more, give an empty string because no single prefix applies.
                if (_childFolderTypes.Count != 1)
                {
                    return "";
                }

                return _childFolderTypes[0].StaticNameText;
            }
        }

        public CascadingDataSetInfoList CascadingDataSetInfos
        {
            get
            {
                if (_cdsList == null)
                {
                    lock (_lock)
                    {
                        if (_cdsList == null)
                        {
                            var cdsList = new CascadingDataSetInfoList();
                            cdsList.AddRange(CascadingDataSet.ForFolderType(this));
                            // Publishes the fully built list with a full fence, so readers outside
                            // the lock never see a partly filled list.
                            Interlocked.Exchange(ref _cdsList, cdsList);
                        }
                    }
                }
                return _cdsList;
            }
        }

        public WorkItemType WorkItemType
        {
            get { return WorkItemType.FolderType; }
        }

        public override bool Equals(object other)
        {
            // Equality and the hash code use the ID only, so two instances loaded separately for
            // the same folder type compare equal.
            FolderType otherFolderType = other as FolderType;
            if (otherFolderType != null)
            {
                return this.ID.Equals(otherFolderType.ID);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }
    }
}
