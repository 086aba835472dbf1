using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Data.DynamicQuery;
using DisplayItemAttribute = Meldanix.DisplayItemAttribute;
using DisplayItemOrder = Meldanix.DisplayItemOrder;
using Meldanix.Keywords;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Constructs and executes queries
    /// </summary>
    /// <remarks>
    /// <para>This class is used to conduct a query against OnBase documents and returns document IDs.</para>
    /// <para>To conduct a search, call AddKeywordxxx() and/or AddName() methods to specify the criteria to use in
    /// searching. Add object ID info with AddObjectXXXX() methods. Add Custom Queries via AddCustomQuery() method.
    /// Then call Execute() to conduct the search.  Execute returns all object IDs meeting the specified criteria.
    /// </para>
    /// <para>If a search is attempted on invalid or incorrect criteria, such as searching on a keyword not in the object type,
    /// or conflicting criteria such as searching the same keyword for conflicting values, the search will still
    /// execute but will return no results.</para>
    /// <para>Note: When adding keywordTypes using the AddKeywordxxxxxx() methods, it is important to note the
    /// difference between adding a keywordTypes (using AddKeywordType()) and a keyword
    /// search expression (using AddKeyword()).  You need to use AddKeywordType() if you wish to search for a
    /// keywordType independent of its actual keyword data.  In this case, you would like to find all objects having the
    /// specified keyword, no matter what the contents are (i.e. find any object having an account number). If you use AddKeyword(),
    /// you will search for any object having an account number which has a value of “123456”.
    /// </para>
    /// <para>It is possible to call Execute() multiple times on the same DocumentQuery.
    /// </para>
    /// </remarks> 
    public class DocumentQuery : KeywordContainerQuery<DocumentQueryState, DocumentResults>, ISortableDocumentQuery, Meldanix.IDocumentQuery, IQueryHistory, IQueryWithConstraints
    {
        #region Flags Enums
        /// <summary>
        /// Describes the document status attributes which may be used as constraints during queries, by using
        /// <see cref="DocumentQuery.DocumentStatus"/>. Specific statuses may be chosen individually, combined, or
        /// a few common "groupings" may be used instead for convenience.
        /// </summary>
        [Flags]
        public enum DocumentStatusOption : long
        {
            /// <summary>
            /// No documentstatus attribute is provided or should be used as a constraint; the OnBase Manager default will be used.
            /// </summary>
            None = 0,
            /// <summary>
            /// The document identified status is provided or should be used as a constraint.
            /// </summary>
            Active = 1,
            ActiveDocumentsOnly = Active,
            /// <summary>
            /// The document unidentified status is provided or should be used as a constraint.
            /// </summary>
            Unidentified = 2,
            UnIndexed = Unidentified,
            /// <summary>
            /// The document purged status is provided or should be used as a constraint.
            /// </summary>
            Purged = 4,
            /// <summary>
            /// The document deleted status is provided or should be used as a constraint.
            /// </summary>
            Deleted = 8,
            /// <summary>
            /// The document lockbox decisioning status is provided or should be used as a constraint.
            /// </summary>
            LockBoxDecisioning = 16,
            /// <summary>
            /// The document lockbox error status is provided or should be used as a constraint.
            /// </summary>
            LockBoxError = 32,
            /// <summary>
            /// The document needs attention identified status is provided or should be used as a constraint.
            /// </summary>
            NeedsAttention = 64,
            /// <summary>
            /// The document needs attention unidentified status is provided or should be used as a constraint.
            /// </summary>
            NeedsAttentionUnidentified = 128,
            /// <summary>
            /// The document needs manager attention identified status is provided or should be used as a constraint.
            /// </summary>
            NeedsManagerAttention = 256,
            /// <summary>
            /// The document needs manager attention unidentified status is provided or should be used as a constraint.
            /// </summary>
            NeedsManagerAttentionUnidentified = 512,
            /// <summary>
            /// The document needs rescan identified status is provided or should be used as a constraint.
            /// </summary>
            NeedsRescan = 1024,
            /// <summary>
            /// The document needs rescan unidentified status is provided or should be used as a constraint.
            /// </summary>
            NeedsRescanUnidentified = 2048,
            /// <summary>
            /// No PURGED or DELETED, include ELECTRONIC (default for OnBase v7.0+ clients)
            /// </summary>
            NotPurgedOrDeleted = (Active | Unidentified | LockBoxDecisioning | LockBoxError | NeedsAttention | NeedsAttentionUnidentified | NeedsManagerAttention | NeedsManagerAttentionUnidentified | NeedsRescan | NeedsRescanUnidentified),
            INACTIVE = 4096,
            NoFilter = 8192,
            // The workflow core's name for an active document, as DocumentStatus.Normal.
            Normal = Active,
            ONLINE = 16384,
            // The Canvas document query's names: a document by handle as the default query finds
            // it (active), and active or unidentified documents for a results export.
            OnlyLatestRevision = Active,
            Both = Active | Unidentified,
        }

        /// <summary>
        /// Describes how a folder constrains the documents of a query.
        /// </summary>
        [Flags]
        internal enum FolderFilterFlags : long
        {
            None = 0,
            Static = 1,
            Dynamic = 2,
            Intersect = 4
        }
        #endregion

        /// <summary>
        /// Constructs a <see cref="DocumentQuery"/> object
        /// </summary>
        /// <param name="session">A reference to the <see cref="Session"/> under which to execute the query.</param>
        public DocumentQuery(Session session)
            : base(session)
        {
            // Every query starts sortable, secured, default-sorted and metered; the checks below
            // only ever turn security or metering off, never on.
            GeneratorOptions = QueryGeneratorOptions.AllowSort
                | QueryGeneratorOptions.Secure
                | QueryGeneratorOptions.AllowDefaultSort
                | QueryGeneratorOptions.ConsumeQuery;

            // Security is dropped when the signed session properties disable query security or the
            // user's privileges override it. The Secure getter repeats this test, so the getter
            // still reports false even if a caller later sets Secure back to true.
            if (!session.Authentication.SignedProperties.QuerySecurity
                || session.Security.IsDocumentQuerySecurityOverridden())
            {
                Secure = false;
            }

            // Metering works the same way. ConsumeQuery is cleared when metering is disabled or
            // overridden, so Execute never calls consumeQuery for this session.
            if (!session.Authentication.SignedProperties.QueryMetering
                || session.Security.IsDocumentQueryMeterOverridden())
            {
                GeneratorOptions = GeneratorOptions.SetFlag(QueryGeneratorOptions.ConsumeQuery, false);
            }

            // The DISTINCT default comes from the data source's system properties. AddCustomQuery
            // can later force it to true, but nothing in this class sets it back to false.
            Distinct = SystemProperties.GetSystemProperties(session.DataSourceName).UseDistinctForDocumentAndFolderQuery;
        }

        #region fields
        /// <summary>
        /// Document types whose group has OleAPIEnabled are kept here instead of in
        /// State.KeywordTypeContainers. Execute runs them through ExternalDocumentQuery and merges
        /// the results with the internal ones.
        /// </summary>
        private DocumentTypeList _externalDocumentTypes = new DocumentTypeList();
 
        /// <summary>
        /// These two flags record that the caller asked for document types or groups, even when
        /// none could be added. checkDocTypeAndDocTypeGroupCounts uses them to return empty results
        /// instead of an unrestricted search.
        /// </summary>
        private bool _documentTypeQueryAttempted = false;
        private bool _documentTypeGroupQueryAttempted = false;

        private string _queryName = string.Empty;

        // Flag variable to track when a custom query has been added.
        // Differentiates between regular DTG queries and CQ-powered queries.
        private bool _isCQ = false;

        private long _iconID = 0;

        // Flag variable to track whether a custom query is being applyed as a filter.
        private bool _isWorkFlowFilter = false;

        /// <summary>
        /// These three elements are created on first use and registered with AddQueryElement once;
        /// later calls add to the same element. Clone copies each of them separately.
        /// </summary>
        private DocumentIDRangeQueryElement _idRangeElement = null;
        private DateRangeQueryElement _dateRangeElement = null;
        private BatchIDQueryElement _batchElement = null;
        #endregion fields

        #region constants
        public bool ReturnItemNumOnly
        {
            get 
            {
                return GeneratorOptions.IsFlagSet(QueryGeneratorOptions.ReturnItemNumOnly); 
            }
            set 
            { 
                // Setting this flag also turns off AllowSort and AllowDefaultSort. Clearing it
                // does not turn them back on; ClearSort and ClearSortAndDisplay do that.
                GeneratorOptions = GeneratorOptions.SetFlag(QueryGeneratorOptions.ReturnItemNumOnly, value);
                if (GeneratorOptions.IsFlagSet(QueryGeneratorOptions.ReturnItemNumOnly))
                {
                    GeneratorOptions = GeneratorOptions
                        .SetFlag(QueryGeneratorOptions.AllowDefaultSort, false)
                        .SetFlag(QueryGeneratorOptions.AllowSort, false);
                }
                // State.IDOnlyQuery must mirror the generator flag, so both are written together
                // here.
                State.IDOnlyQuery = GeneratorOptions.IsFlagSet(QueryGeneratorOptions.ReturnItemNumOnly);
            }
        }
        #endregion constants

        /// <summary>
        /// Indicates the <see cref="DocumentStatusOption"/> which should be used to constrain results by document status.
        /// </summary>
        public DocumentStatusOption DocumentStatus
        {
            get
            {
                return State.DocumentStatus;
            }
            set
            {
                State.DocumentStatus = value;
            }
        }

        #region properties

        /// <summary>
        /// Indicates whether a custom filter has been added to the <see cref="DocumentQuery"/>.
        /// </summary>
        public bool HasCustomFilter
        {
            get { return State.CustomQueryItem != null; }
        }

        /// <summary>
        /// The <see cref="CustomQuery"/> assigned to the <see cref="DocumentQuery"/>.
        /// </summary>
        public CustomQuery CustomQuery
        {
            get { return State.CustomQueryItem; }
        }

        public bool IsExternal
        {
            get { return _externalDocumentTypes.Count > 0; }
        }

        /// <summary>
        /// Indicates whether a document ID range has been added to the <see cref="DocumentQuery"/>.
        /// </summary>
        internal bool HasIDRange
        {
            get { return _idRangeElement != null; }
        }

        /// <summary>
        /// Gets the <see cref="DocumentIDRangeQueryElement"/> assigned to the <see cref="DocumentQuery"/>.
        /// </summary>
        internal DocumentIDRangeQueryElement IDRange
        {
            get { return _idRangeElement; }
        }

        /// <inheritdoc />
        public override bool Secure
        {
            get
            {
                // This repeats the constructor's check on every read, so security is re-evaluated
                // against the current session properties whatever base.Secure holds.
                if (!Session.Authentication.SignedProperties.QuerySecurity || Session.Security.IsDocumentQuerySecurityOverridden())
                {
                    return false;
                }
                else
                {
                    return base.Secure;
                }
            }
            protected set
            {
                base.Secure = value;
            }
        }

        /// <summary>
        /// Indicates if the document query should add zero to the list of waiting statuses when building the status.
        /// <para>
        /// Used specifically for the thin client.
        /// </para>
        /// </summary>
        public bool DoNotAddPlusZeroToStatusInWF
        {
            get { return GeneratorOptions.IsFlagSet(QueryGeneratorOptions.DoNotAddPlusZeroToStatus); }
            set
            {
                // Only the generator flag is stored. The name and summary describe the thin
                // client's workflow status list, but this class never reads the flag itself.
                GeneratorOptions = GeneratorOptions.SetFlag(QueryGeneratorOptions.DoNotAddPlusZeroToStatus, value);
            }
        }
        #endregion properties

        #region methods

        /// <summary>
        /// Adds a keyword type/value of folder objects.
        /// </summary>
        /// <param name="id">ID (<see cref="KeywordType.ID"/>) of Folder to be added.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified folder.</returns>
        /// <exception cref="System.ArgumentException">The ID provided does not match an existing Folder.</exception>
        public bool AddFolder(long id)
        {
            return AddFolder(Folder.FromID(this.Session, id), false);
        }

        /// <summary>
        /// Adds a keyword type/value type of folder objects.
        /// </summary>
        /// <param name="folder">Folder to add</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified folder.</returns>
        /// <exception cref="System.ArgumentException">The ID provided does not match an existing Folder.</exception>
        /// <exception cref="System.ArgumentNullException"> if the Folder parameter is null.</exception>
        public bool AddFolder(Meldanix.IFolder folder)
        {
            return AddFolder((Folder)folder, false);
        }

        /// <summary>
        /// Adds a keyword type/value type of folder objects.
        /// <para>
        /// If staticOnly is false (default), then documents shown when clicking the folder will be dependant on whether the
        /// folders are static or dynamic.  Static folders will only show documents currently stored in the folder, dynamic folders
        /// will show documents that match the criteria of the folder, but are not necessarily stored in the folder.
        /// </para>
        /// </summary>
        /// <param name="id">Folder ID (<see cref="KeywordType.ID"/>) to add</param>
        /// <param name="staticOnly">Only list documents in static folders.</param>
        /// <exception cref="Meldanix.Common.Core.ObjectNotFoundException">An object corresponding with <paramref name="id"/> doesn't exist</exception>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified folder.</returns>
        public bool AddFolder(long id, bool staticOnly)
        {
            return AddFolder(Folder.FromID(this.Session, id), staticOnly);
        }

        /// <summary>
        /// Adds a keyword type/value type of folder objects.
        /// <para>
        /// If staticOnly is false (default), then documents shown when clicking the folder will be dependant on whether the
        /// folders are static or dynamic.  Static folders will only show documents currently stored in the folder, dynamic folders
        /// will show documents that match the criteria of the folder, but are not necessarily stored in the folder.
        /// </para>
        /// </summary>
        /// <param name="folder">Folder to add</param>
        /// <param name="staticOnly">Only list documents in static folders.</param>
        public bool AddFolder(Folder folder, bool staticOnly)
        {
            return AddFolder(folder, staticOnly, false);
        }

        /// <summary>
        /// Adds a keyword type/value type of folder objects.
        /// <para>
        /// If <paramref name="staticOnly"/> is false (default), then documents shown when clicking the folder will be dependant on whether the
        /// folders are static or dynamic.  Static folders will only show documents currently stored in the folder, dynamic folders
        /// will show documents that match the criteria of the folder, but are not necessarily stored in the folder.
        /// </para>
        /// <para>
        /// If <paramref name="intersectKeywordContainers"/> is true, then only documents stored in entities contained in both
        /// the receiving query and the given folder's keyword type container will be returned.
        /// </para>
        /// </summary>
        /// <param name="folder">Folder to be added.</param>
        /// <param name="staticOnly">Only list documents in static folders.</param>
        /// <param name="intersectKeywordContainers">Only show documents located in a type in the query and whose index is in the folder.</param>
        /// <exception cref="ArgumentNullException">The folder parameter is null.</exception>
        /// <exception cref="ArgumentException">An object corresponding with <paramref name="folder"/> doesn't exist.</exception>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified folder.</returns>
        public bool AddFolder(Folder folder, bool staticOnly, bool intersectKeywordContainers)
        {
            // The folder type's content settings decide the mode: a dynamic document type or
            // dynamic group folder filters by the folder's criteria, a static folder filters by
            // its stored contents, and a type can set both.
            FolderType folderType = folder.FolderType;
            FolderFilterFlags flags = FolderFilterFlags.None;
            if (folderType.IsContentTypeDynamicDocumentType || folderType.IsContentTypeDynamicDocumentTypeGroup)
            {
                flags = flags.SetFlag(FolderFilterFlags.Dynamic, true);
            }
            if (folderType.IsContentTypeStatic)
            {
                flags = flags.SetFlag(FolderFilterFlags.Static, true);
            }
            // This overrides the 'Folder automatically determined' results of
            // isContentTypeStatic or isContentTypeDynamicDocumentTypeGroup
            if (staticOnly)
            {
                // staticOnly replaces the derived flags entirely rather than adding to them, so a
                // dynamic folder passed with staticOnly gets only Static. addStaticFolder then
                // adds nothing for it, because it checks the type again, and the call returns
                // false.
                flags = FolderFilterFlags.Static;
            }

            if (intersectKeywordContainers)
            {
                // Intersect is added after the staticOnly override, so staticOnly together with
                // intersect gives Static | Intersect.
                flags = flags.SetFlag(FolderFilterFlags.Intersect, true);
            }

            return addFolderToQuery(folder, flags);
        }

        /// <summary>
        /// Flags accumulate across folders: a second folder can only add Static, Dynamic or
        /// Intersect to the stored "folderflags", never remove one. The last folder added also
        /// replaces the stored "FolderType". Only the current call's own flags decide which folder
        /// elements are built here.
        /// </summary>
        private bool addFolderToQuery(Folder folder, FolderFilterFlags flags)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull<Folder>(folder, "Folder");

            FolderType folderType = folder.FolderType;
            State.SetItem("FolderType", folderType);

            // If nothing has been stored yet, GetItem returns the enum default of 0, which is why
            // the zero test below means "first folder".
            FolderFilterFlags newFlags = State.GetItem<FolderFilterFlags>("folderflags");
            // no flags set yet, copy the original
            if ((long)newFlags == 0)
            {
                newFlags = flags;
            }
            else
            {
                if (flags.IsFlagSet(FolderFilterFlags.Static))
                {
                    newFlags = newFlags.SetFlag(FolderFilterFlags.Static, true);
                }
                if (flags.IsFlagSet(FolderFilterFlags.Dynamic))
                {
                    newFlags = newFlags.SetFlag(FolderFilterFlags.Dynamic, true);
                }
                if (flags.IsFlagSet(FolderFilterFlags.Intersect))
                {
                    newFlags = newFlags.SetFlag(FolderFilterFlags.Intersect, true);
                }
            }
            State.SetItem("folderflags", newFlags);

            bool isDynamicAdded = false;
            // The dynamic branch runs first, because addSortByKeywordCriteria below looks for the
            // "DynamicFolderItems" list that addDynamicFolder stores.
            if (flags.IsFlagSet(FolderFilterFlags.Dynamic)) isDynamicAdded = addDynamicFolder(folder);

            bool isStaticAdded = false;
            if (flags.IsFlagSet(FolderFilterFlags.Static)) isStaticAdded = addStaticFolder(folder, flags);
            else
            {
                // A folder without the Static flag clears any static element left by an earlier
                // folder, so only the most recent folder decides whether a static element takes
                // part.
                State.SetItem<StaticFolderQueryElement>("StaticFolderItem", null);
                isStaticAdded = false;
            }


            // The folder's sort order applies only when the caller has set no sort and the folder
            // actually contributed something. An explicit sort always wins, and a folder that was
            // refused leaves sorting alone.
            if (getSortItemCount() == 0 && (isDynamicAdded || isStaticAdded))
            {
                switch (folderType.FolderSortOrder)
                {
                    // Note: Setting AllowDefaultSort to false will change the sort to the primary sort of the folder
                    // If FolderSortOrder is 'FolderOrderType' do not change the sort
                    case FolderType.SortOrder.CaseAndDocPageCountDescending:
                        AddSortAttribute(DisplayItemAttribute.PageCount, DisplayItemOrder.Descending);
                        break;
                    case FolderType.SortOrder.CaseAndDocPageCountAscending:
                        AddSortAttribute(DisplayItemAttribute.PageCount, DisplayItemOrder.Ascending);
                        break;
                    case FolderType.SortOrder.DocAndCasePageCountDescending:
                        AddSortAttribute(DisplayItemAttribute.DocPageCount, DisplayItemOrder.Descending);
                        break;
                    case FolderType.SortOrder.DocAndCasePageCountAscending:
                        AddSortAttribute(DisplayItemAttribute.DocPageCount, DisplayItemOrder.Ascending);
                        break;
                    case FolderType.SortOrder.CaseKeywordAttributionDateDescending:
                        AddSortAttribute(DisplayItemAttribute.HistoryDate, DisplayItemOrder.Descending);
                        break;
                    case FolderType.SortOrder.CaseKeywordAttributionDateAscending:
                        AddSortAttribute(DisplayItemAttribute.HistoryDate, DisplayItemOrder.Ascending);
                        break;
                    case FolderType.SortOrder.CaseAndDocumentNameDescending:
                        AddSortAttribute(DisplayItemAttribute.Description, DisplayItemOrder.Descending);
                        break;
                    case FolderType.SortOrder.CaseAndDocumentNameAscending:
                        AddSortAttribute(DisplayItemAttribute.Description, DisplayItemOrder.Ascending);
                        break;
                    case FolderType.SortOrder.CaseAndDocumentIdDescending:
                        // The case name says DocumentId, but the sort is on
                        // DisplayItemAttribute.DocumentName, the same attribute
                        // GetSubSelectQuerySQL treats as the document ID column.
                        AddSortAttribute(DisplayItemAttribute.DocumentName, DisplayItemOrder.Descending);
                        break;
                    case FolderType.SortOrder.CaseAndDocumentIdAscending:
                        AddSortAttribute(DisplayItemAttribute.DocumentName, DisplayItemOrder.Ascending);
                        break;
                    case FolderType.SortOrder.CaseAndDocContentMarkedAsPrimary:
                        // Which contents column to use follows the folder's content type: static
                        // and dynamic-group folders sort on FolderContents, dynamic document type
                        // folders on DocContents. Any other content type adds no sort.
                        if (folderType.IsContentTypeStatic || folderType.IsContentTypeDynamicDocumentTypeGroup)
                        {
                            AddSortAttribute(DisplayItemAttribute.FolderContents);
                        }
                        else if (folderType.IsContentTypeDynamicDocumentType)
                        {
                            AddSortAttribute(DisplayItemAttribute.DocContents);
                        }
                        break;
                    case FolderType.SortOrder.ItemSequenceAscending:
                        AddSortAttribute(DisplayItemAttribute.ItemSequence, DisplayItemOrder.Ascending);
                        break;
                    case FolderType.SortOrder.CaseKeywordAscending:
                        addSortByKeywordCriteria(folder, DisplayItemOrder.Ascending);
                        // A keyword sort can produce one row per keyword value for the same
                        // document, so results are forced to be distinct to avoid duplicates.
                        ForceDistinctResults = true;
                        break;
                    case FolderType.SortOrder.CaseKeywordDescending:
                        addSortByKeywordCriteria(folder, DisplayItemOrder.Descending);
                        ForceDistinctResults = true;
                        break;
                    case FolderType.SortOrder.FolderOrderType:
                        // FolderOrderType adds no sort attribute. It switches off the document
                        // type default sort so that checkDefaultSortCriteria does not replace the
                        // folder's own order.
                        AllowDefaultSort = false;
                        break;
                    default:
                        break;
                }
            }
            return isDynamicAdded || isStaticAdded;
        }

        /// <summary>
        /// Adds a sort for every subfolder keyword order configured for this folder's type, in the
        /// order the data source returns them. Nothing is added unless a dynamic or static folder
        /// element exists in State.
        /// </summary>
        private void addSortByKeywordCriteria(Folder folder, DisplayItemOrder order)
        {
            foreach (FolderTypeKeywordOrder orderItem in FolderTypeKeywordOrder.GetFolderTypeSubfolderKeywordOrders(folder.Session.DataSourceName, FolderTypeKeywordOrderType.Document))
            {
                if (orderItem.FolderTypeID == folder.FolderTypeID)
                {
                    List<DynamicFolderQueryElement> dynamicItems = State.GetItem<List<DynamicFolderQueryElement>>("DynamicFolderItems");
                    // addStaticFolder stores a single StaticFolderQueryElement under this key.
                    StaticFolderQueryElement staticItem = State.GetItem<StaticFolderQueryElement>("StaticFolderItem");

                    if ((dynamicItems != null && dynamicItems.Count > 0) || staticItem != null)
                    {
                        AddSortKeywordType(orderItem.KeywordTypeID, order);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false, and stores nothing, when the folder type is not static even if the Static
        /// flag was passed. The first static folder creates the element using the caller's flags;
        /// later folders are only appended to that element, so their flags are not passed in.
        /// </summary>
        private bool addStaticFolder(Folder folder, FolderFilterFlags flags)
        {
            bool result = false;
            if (folder.FolderType.IsContentTypeStatic)
            {
                StaticFolderQueryElement data = State.GetItem<StaticFolderQueryElement>("StaticFolderItem");
                if (data == null)
                {
                    State.SetItem<StaticFolderQueryElement>("StaticFolderItem", new StaticFolderQueryElement(folder, flags));
                }
                else
                {
                    data.AddStaticFolder(folder);
                }
                result = true;
            }
            return result;
        }

        private bool addDynamicFolder(Folder folder)
        {
            bool result = false;
            FolderType folderType = folder.FolderType;
            bool queryUsingDateCriteria = false;
            // Date filtering is used only when the folder type has date filter flags set and the
            // folder's end date is not the data source's empty time value.
            if (folderType.FilterByDateFlags != 0 && !BelviZaEmptyTime.IsBelviZaNull(folder.EndDate))
            {
                queryUsingDateCriteria = true;
            }

            // One element is built per document type relationship. They are stored together so the
            // query generator can OR them, meaning a document matching any relationship qualifies.
            List<DynamicFolderQueryElement> orBranches = new List<DynamicFolderQueryElement>();
            foreach (DocumentTypeRelationship documentTypeRelationship in folderType.DocumentTypeRelationships)
            {
                //--Keyword Types-- 
                if (folderType.IsContentTypeDynamicDocumentType)
                {
                    _documentTypeQueryAttempted = true;
                    // A relationship whose document type the user may not search is skipped
                    // entirely and adds no branch. The "attempted" flag is still set, so if every
                    // type is refused the query returns nothing instead of running unrestricted.
                    if (!canAddDocumentType(documentTypeRelationship.DocumentType, false)) continue;
                    result = true;
                }
                else if (folderType.IsContentTypeDynamicDocumentTypeGroup)
                {
                    _documentTypeGroupQueryAttempted = true;
                    // check the document type group first
                    if (canAddDocumentTypeGroup(documentTypeRelationship.DocumentTypeGroup, false))
                    {
                        result = true;
                    }
                    else if (!canAddAnyDocumentTypeFromGroup(documentTypeRelationship.DocumentTypeGroup))
                    {
                        continue;
                    }
                    else
                    {
                        result = true;
                    }
                }

                HashSet<KeywordRecordType> recordsNeedingRequires = new HashSet<KeywordRecordType>();
                KeywordTypeList keywordTypesOnBothSides = new KeywordTypeList();

                // Require the destination KeywordType if we're using a Document Type
                if (folderType.IsContentTypeDynamicDocumentType)
                {
                    foreach (KeywordType keywordType in documentTypeRelationship.KeywordTypes)
                    {
                        IKeywordRecordType keywordRecordType;
                        if (CoreUtility.IsKeywordTypeInSameKeywordRecordTypeOnBothKeywordContainers(folder.FolderType, documentTypeRelationship.DocumentType, keywordType)
                            && KeywordRecordType.GetKeywordRecordTypeForKeywordType(documentTypeRelationship.DocumentType, keywordType, out keywordRecordType)
                            && keywordRecordType.Type == KeywordStorageType.IndexRecord
                            )
                        {
                            // HashSet.Add already ignores duplicates, so the Contains test only
                            // avoids a second hash lookup.
                            if (!recordsNeedingRequires.Contains(keywordRecordType))
                            {
                                recordsNeedingRequires.Add((KeywordRecordType)keywordRecordType);
                            }
                            keywordTypesOnBothSides.Add(keywordType);
                        }
                    }
                }

                HashSet<QueryRecord> records = BuildQueryRecordsForKeywordRecordTypes(folder, recordsNeedingRequires, keywordTypesOnBothSides);

                // The relationship's own list is cloned before the shared keyword types are
                // removed, so the folder type's configuration is not changed.
                KeywordTypeList keywordTypesToUse = (KeywordTypeList)documentTypeRelationship.KeywordTypes.Clone();
                foreach (var keywordTypeToIgnore in keywordTypesOnBothSides)
                {
                    keywordTypesToUse.Remove(keywordTypeToIgnore);
                }

                HashSet<Keyword> keywords = new HashSet<Keyword>();
                foreach (Keyword keyword in folder.GetKeywordsOfType(keywordTypesToUse))
                {
                    // The same keyword value is used only once per relationship. result becomes
                    // true only when at least one new keyword value was found.
                    if (!keywords.Contains(keyword))
                    {
                        keywords.Add(keyword);
                        result = true;
                        //--Keywords in DTGs must use MODE=Require--
                        if (folderType.IsContentTypeDynamicDocumentTypeGroup)
                        {
                            // In document type group folders every keyword type found is marked as
                            // required for the whole query, not just for this branch.
                            RequireKeywordType(keyword.KeywordType);
                        }
                    }
                }

                DateRange? dates = null;
                // canAddDateRange with addToQuery false adds nothing to the query. The range is
                // only validated, and an invalid range throws instead of returning false.
                if (queryUsingDateCriteria && canAddDateRange(folder.StartDate, folder.EndDate, false))
                {
                    dates = new DateRange(folder.StartDate, folder.EndDate);
                }

                //--Check For Errors--
                //1. If there are keywords or records to filter on.
                if (keywords.Count != 0 || records.Count != 0)
                {
                    orBranches.Add(new DynamicFolderQueryElement(KeyQueryType.Document, documentTypeRelationship.DocumentType, documentTypeRelationship.DocumentTypeGroup, keywords, records, dates));
                }
            }
            //set the branches so they can be ORed together by the Auto Field code
            State.SetItem<List<DynamicFolderQueryElement>>("DynamicFolderItems", orBranches);
            return result;
        }
        /// <summary>
        /// Checks visibility for the current session only; it does not look at whether the user can
        /// search the group itself.
        /// </summary>
        private bool canAddAnyDocumentTypeFromGroup(DocumentTypeGroup documentTypeGroup)
        {
            return documentTypeGroup.GetDocumentTypes(this.Session).Count > 0;
        }
        /// <summary>
        /// Adds a document type, identified by ID, to the query.
        /// </summary>
        /// <param name="id">The ID of the document type to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified document type.</returns>
        /// <exception cref="System.ArgumentException">The ID provided does not match an existing DocumentType.</exception>
        public bool AddDocumentType(long id)
        {
            DocumentType docType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(id);

            if (docType == null)
                throw new ArgumentException("Invalid document type ID (" + id.ToString() + ") specified", nameof(id));

            return AddDocumentType(docType);
        }

        /// <summary>
        /// Adds a document type to the query.
        /// </summary>
        ///<param name="name"> The document type name.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified document type.</returns>
        /// <exception cref="System.ArgumentException">The name provided does not match an existing DocumentType.</exception>
        public bool AddDocumentType(string name)
        {
            DocumentType docType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(name);
            if (docType == null)
                throw new ArgumentException(string.Format("Invalid document type name ({0}) specified", name), nameof(name));

            return AddDocumentType(docType);
        }

        /// <summary>
        /// Adds a document type to the query.
        /// </summary>
        /// <param name="docType">DocumentType to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified document type.</returns>
        /// <exception cref="System.ArgumentNullException">Attempted to add a null document type to the query.</exception>
        public bool AddDocumentType(DocumentType docType)
        {
            Guard.VerifyArgumentNotNull(docType, "DocumentType");
            return canAddDocumentType(docType, true);
        }

        /// <summary>
        /// Shared by the public add and by folder checks. With addToQuery false it only validates:
        /// it returns true or false and changes nothing, apart from the privilege trace being
        /// skipped. A null type returns false instead of throwing, unlike the public overload.
        /// </summary>
        private bool canAddDocumentType(DocumentType docType, bool addToQuery)
        {
            // RFE 20249: Damned if we do, damned if we don't, so go ahead and do it.
            if (docType == null)
            {
                return false;
            }
            else if (Secure && DocumentType.GetDocumentTypes(Session).Find(docType.ID) == null)
            {
                if (addToQuery)
                {
                    _documentTypeQueryAttempted = true;
                    TraceLogWriter.Write(string.Format("Document Type '{0}' ({1}) cannot be added to the document query; user '{2}' lacks privileges.", docType.Name, docType.ID, Session.User.Name));
                }
                return false; // RFE 20250 don't check for below tests if we're not even allowed to add the document type.
            }

            DocumentTypeGroup docTypeGrp = docType.GetDocumentTypeGroup(Session.DataSourceName);
            if (docTypeGrp == null)
            {
                // This throws even when addToQuery is false, so a folder or custom query with an
                // orphaned document type stops the whole add.
                throw new ArgumentException("Unable to retrieve DocumentTypeGroup for DocumentType: " + docType.Name);
            }

            if (addToQuery)
            {
                //--Set the DocTypeQuery flag--
                _documentTypeQueryAttempted = true;

                //--Add to List--
                if (docTypeGrp.OleAPIEnabled)
                {
                    // External Document Types
                    if (!_externalDocumentTypes.Contains(docType))
                        _externalDocumentTypes.Add(docType);
                }
                else
                {
                    State.KeywordTypeContainers.Add(docType);
                }
            }
            return true;
        }

        /// <summary>
        /// Adds a document type group to the query.
        /// </summary>
        /// <param name="id">The ID of the document type group to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified document type.</returns>
        /// <exception cref="System.ArgumentException">The id provided does not match an existing DocumentTypeGroup.</exception>
        public bool AddDocumentTypeGroup(long id)
        {
            DocumentTypeGroup docTypeGroup = DocumentTypeGroup.GetDocumentTypeGroups(Session.DataSourceName).Find(id);
            if (docTypeGroup == null)
            {
                throw new ArgumentException(string.Format("Invalid document type group ID ({0}) specified", id), nameof(id));
            }
            return AddDocumentTypeGroup(docTypeGroup);
        }

        /// <summary>
        /// Adds a document type group to the query.
        /// </summary>
        /// <param name="name">The document type group name</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified document type</returns>
        /// <exception cref="System.ArgumentException">The name provided does not match an existing DocumentTypeGroup.</exception>
        public bool AddDocumentTypeGroup(string name)
        {
            DocumentTypeGroup docTypeGroup = DocumentTypeGroup.GetDocumentTypeGroups(Session.DataSourceName).Find(name);
            if (docTypeGroup == null)
            {
                throw new ArgumentException(string.Format("Invalid document type group name ({0}) specified", name), nameof(name));
            }
            return AddDocumentTypeGroup(docTypeGroup);
        }

        /// <summary>
        /// Adds a document type group to the query.
        /// </summary>
        /// <param name="group">DocumentTypeGroup to add to the query</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified document type</returns>
        /// <exception cref="System.ArgumentNullException">The group parameter is null.</exception>
        public bool AddDocumentTypeGroup(DocumentTypeGroup group)
        {
            Guard.VerifyArgumentNotNull(group, "DocumentTypeGroup");
            return canAddDocumentTypeGroup(group, true);
        }

        /// <summary>
        /// Adding a group clears the document type "attempted" flag, so a group query is not cut
        /// short because no document types were listed. With security on, visibility is checked for
        /// the session; with it off, for the whole data source. A group with no document types is
        /// refused either way.
        /// </summary>
        private bool canAddDocumentTypeGroup(DocumentTypeGroup group,  bool addToQuery)
        {
            if (group == null)
            {
                return false;
            }
            if (addToQuery)
            {
                _documentTypeGroupQueryAttempted = true;
                _documentTypeQueryAttempted = false;
            }
            //--Check Client Rights--
            if (Secure)
            {
                if (DocumentTypeGroup.GetDocumentTypeGroups(Session).Find(group.ID) == null)
                {
                    if (addToQuery)
                    {
                        TraceLogWriter.Write(string.Format("Document Type Group '{0}' ({1}) cannot be added to the document query; user '{2}' lacks privileges.", group.Name, group.ID, Session.User.Name));
                    }
                    return false; // RFE 20250 don't check for below tests if we're not even allowed to add the document type group.
                }

                if (group.GetDocumentTypes(Session).Count == 0)
                {
                    //--No Document Types can be found.--
                    return false;
                }
            }
            else
            {
                if (group.GetDocumentTypes().Count == 0)
                {
                    //--No Document Types can be found.--
                    return false;
                }
            }

            //--Add to List--
            if (addToQuery)
            {
                State.KeywordTypeContainerGroups.Add(group);
            }
            return true;
        }

        /// <summary>
        /// Adds a custom query to the query.
        /// </summary>
        /// <param name="id">The ID of the custom query to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to execute the specified custom query.</returns>
        /// <exception cref="System.ArgumentException">The ID provided does not match an existing CustomQuery.</exception>
        public bool AddCustomQuery(long id)
        {
            // The data source list is searched first. A user-defined custom query is only looked
            // up when the ID is not found there, and an unknown ID throws.
            CustomQuery query = CustomQuery.GetCustomQueries(Session.DataSourceName).Find(id);
            if (query == null)
            {
                // we may not find this custom query in the CustomQueries table, but it may exist in the
                // user defined CQs list.
                query = CustomQuery.GetUserDefinedCustomQueryByID(Session, id);
                if (query == null)
                {
                    throw new ArgumentException(string.Format("Invalid custom query ID ({0}) specified", id), nameof(id));
                }
            }
            return AddCustomQuery(query);
        }

        /// <summary>
        /// Adds a custom query to the query.
        /// </summary>
        /// <param name="name">The name of the custom query to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to execute the specified custom query.</returns>
        /// <exception cref="System.ArgumentException">The name provided does not match an existing CustomQuery.</exception>
        public bool AddCustomQuery(string name)
        {
            CustomQuery query = CustomQuery.GetCustomQueries(Session.DataSourceName).Find(name);
            if (query == null)
            {
                // Try the user-defined CQs.
                query = CustomQuery.GetUserDefinedCustomQueries(Session.DataSourceName).Find(name);
                if (query == null)
                {
                    throw new ArgumentException(string.Format("Invalid custom query name ({0}) specified", name), nameof(name));
                }
            }
            return AddCustomQuery(query);
        }

        /// <summary>
        /// Adds a custom query to the query as a workflow filter.
        /// </summary>
        /// <param name="query">The CQ to use as a filter.</param>
        /// <returns>True if successfully added, false if the user is not allowed to execute the specified custom query.</returns>
        public bool AddWorkFlowFilter(CustomQuery query)
        {
            // The flag is never cleared afterwards, not even by Clear, so every later custom query
            // added to this object is also treated as a filter and does not set IsCQ.
            _isWorkFlowFilter = true;
            return AddCustomQuery(query);
        }

        #region IDocumentQuery Implementation

        bool Meldanix.IDocumentQuery.AddCustomQuery(Meldanix.ICustomQuery query)
        {
            return AddCustomQuery((CustomQuery)query);
        }

        /// <summary>
        /// Adds a custom query to the query.
        /// </summary>
        /// <param name="query">
        /// Instance of <see cref="CustomQuery"/> to be added.
        /// </param>
        /// <returns>True if successfully added, false if the user is not allowed to execute the specified custom query.</returns>
        /// <exception cref="System.ArgumentNullException">The query parameter is null.</exception>
        public bool AddCustomQuery(CustomQuery query)
        {
            Guard.VerifyArgumentNotNull(query, "CustomQuery");

            // IsCQ is set before the validity and privilege checks, so a query that is then
            // refused still marks this object as custom-query powered.
            _isCQ = !_isWorkFlowFilter;

            _iconID = query.IconID;

            bool result = false;

            // Only one custom query is allowed per DocumentQuery. A second one throws
            // ArgumentException before any state changes except the flags and icon ID set above.
            if (State.CustomQueryItem != null)
            {
                throw new ArgumentException(string.Format("Cannot add custom query {0} to document query; The custom query {1} has already been added.", query.Name, State.CustomQueryItem.Name));
            }
            // When secured, a query is refused only if it is missing from both the session's
            // visible custom queries and the data source's user-defined queries. A refused query
            // is logged and false is returned without storing it.
            if (Secure 
                && CustomQuery.GetCustomQueries(Session, CustomQuery.AllCustomQueriesCallbackDelegate).Find(query.ID) == null 
                    && CustomQuery.GetUserDefinedCustomQueries(Session.DataSourceName).Find(query.ID) == null)
            {
                TraceLogWriter.Write(string.Format("Custom Query '{0}' ({1}) cannot be added to the document query; user '{2}' lacks privileges.", query.Name, query.ID, Session.User.Name));
                return false;
            }

            // The query is stored before its type is checked, so an unsupported type throws in the
            // default branch with the query already attached.
            State.CustomQueryItem = query;

            // If the query specifies distinct, this query will be distinct
            if (query.Distinct)
            {
                Distinct = true;
            }
            switch (query.Type)
            {
                // document only queries
                case CustomQueryType.ECMSearch:
                case CustomQueryType.ECMSearchWithoutFolderType:
                case CustomQueryType.IntegratedSearch:
                case CustomQueryType.UserDefined:
                    result = addQCDocumentTypesToQuery(query);
                    break;

                case CustomQueryType.DocTypeGroupSearch:
                case CustomQueryType.ReportImagesView:
                    result = addQCDocumentTypeGroupsToQuery(query);
                    break;

                case CustomQueryType.SQLStatement:
                    SQLCustomQueryElement sqlElement = new SQLCustomQueryElement(query);
                    SetItemDataQueryElement(sqlElement);
                    result = true;
                    break;

                case CustomQueryType.XPath:
                case CustomQueryType.InboundTransmissionSearch:
                    // For these types nothing is added here and the query is reported as accepted.
                    result = true;
                    break;

                case CustomQueryType.SearchDTsDTGs:
                    //--Query By Doc Type--
                    bool qcDocTypes = false, qcDocTypeGroups = false;
                    // A type list or group list is only processed when the query defines one, so
                    // an empty list does not set the matching "attempted" flag and cut the search
                    // short.
                    if (query.GetDocumentTypes().Count > 0)
                    {
                        qcDocTypes = addQCDocumentTypesToQuery(query);
                    }
                    //--Query By Doc Type Group--
                    if (query.GetDocumentTypeGroups().Count > 0)
                    {
                        qcDocTypeGroups = addQCDocumentTypeGroupsToQuery(query);
                    }

                    //--Query By Keyword--
                    IList<Object> qKeywords = query.GetUserDefinedKeywords(Session);
                    foreach (object obj in qKeywords)
                    {
                        if (obj is QueryRecord)
                        {
                            QueryRecord record = obj as QueryRecord;
                            AddKeywordRecord(record);
                        }
                        else if (obj is QueryKeyword)
                        {
                            QueryKeyword key = obj as QueryKeyword;
                            AddKeyword(key);
                            // A keyword from a custom query is added and its type is marked as
                            // required, the same way keywords are handled in dynamic group
                            // folders.
                            RequireKeywordType(key.KeywordType);
                        }
                    }

                    //--Query By Date Range--
                    bool qcDocDates = false;
                    // With only a start date the range covers just that single moment, start to
                    // start. A query with only an end date adds no date range.
                    if (query.DateOptions != CustomQuery.CQDateConstant.NoDate)
                    {
                        DateTime? docDateStart = query.GetDefaultDateRangeStart();
                        DateTime? docDateEnd = query.GetDefaultDateRangeEnd();
                        if (docDateStart.HasValue && docDateEnd.HasValue)
                        {
                            AddDateRange(docDateStart.Value, docDateEnd.Value);
                            qcDocDates = true;
                        }
                        else if (docDateStart.HasValue)
                        {
                            AddDateRange(docDateStart.Value, docDateStart.Value);
                            qcDocDates = true;
                        }

                    }
                    // The query counts as added if any part contributed. Keywords count even if
                    // they were not all accepted, because only the count of the returned list is
                    // checked.
                    result = (qcDocTypes || qcDocTypeGroups || qKeywords.Count > 0 || qcDocDates);
                    break;

                default:
                    throw new ArgumentException(string.Format("Cannot add custom query {0} ({1}) to document query; this custom query does not search documents.", query.Name, query.ID));
            }
            // Add any non-default sort and display.
            if (getSortItemCount() == 0)
            {
                foreach (CustomQueryToken token in query.GetSortTokens())
                {
                    if (!token.IsKeyword() &&
                        QueryDisplayItem.IsFolderSpecificColumn(QueryDisplayItem.AttributeFromName(token.Field2)))
                    {
                        TraceLogWriter.Write(string.Format("Sort Column '{0}' that does not work with documents has been configured for Custom Query '{1}' ({2}).", token.Field2, query.Name, query.ID));
                        continue;
                    }
                    AddSortAttribute(token);
                }
            }

            if (getDisplayItemCount() == 0)
            {
                foreach (CustomQueryToken token in query.GetDisplayTokens(Session))
                {
                    if (!token.IsKeyword() &&
                        QueryDisplayItem.IsFolderSpecificColumn(QueryDisplayItem.AttributeFromName(token.Field2)))
                    {
                        TraceLogWriter.Write(string.Format("Display Column '{0}' that does not work with documents has been configured for Custom Query '{1}' ({2}).", token.Field2, query.Name, query.ID));
                        continue;
                    }

                    AddDisplayAttribute(token);
                }
            }

            return result;
        }

        // Internal Auto Field Code
        private bool addQCDocumentTypesToQuery(CustomQuery query)
        {
            bool result = false;
            DocumentTypeList docTypes;
            if (Secure)
            {
                docTypes = query.GetDocumentTypes(Session);
            }
            else
            {
                docTypes = query.GetDocumentTypes();
            }

            foreach (DocumentType docType in docTypes)
            {
                AddDocumentType(docType);
            }

            // return code meaning
            // TRUE --> no document types were specified, use existing search criteria.
            // FALSE --> some doc types were specified, but the client can't search on them.
            if (query.Type == CustomQueryType.ECMSearch || query.Type == CustomQueryType.ECMSearchWithoutFolderType || query.Type == CustomQueryType.SearchDTsDTGs)
            {
                _documentTypeQueryAttempted = true;
                if (docTypes.Count > 0) result = true;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Tries each group first. For a group the user cannot search, it adds whichever member
        /// types the user can search, and a single success clears the group "attempted" flag so the
        /// query still runs. Returns true if any group or any member type was added.
        /// </summary>
        private bool addQCDocumentTypeGroupsToQuery(CustomQuery query)
        {
            _documentTypeGroupQueryAttempted = true;
            bool result = false;

            // add the doc type group to the group list.
            foreach (DocumentTypeGroup docTypeGroup in query.GetDocumentTypeGroups())
            {
                // AddDocumentTypeGroup sets the group flag again, so a later group that succeeds
                // through its member types clears a flag an earlier failure left set.
                if (!AddDocumentTypeGroup(docTypeGroup))
                {
                    TraceLogWriter.Write(string.Format("User: '{0}' is not allowed to add Document Type Group: '{1}' ({2}) to Custom Query: '{3}' ({4}).  Attempting now to add component Document Types from the Document Type Group.", new object[] { Session.User.Name, docTypeGroup.Name, docTypeGroup.ID.ToString(), query.Name, query.ID.ToString() }));

                    bool addedADocType = false;
                    foreach (DocumentType docType in docTypeGroup.GetDocumentTypes(Session))
                    {
                        bool success = AddDocumentType(docType);

                        if (!addedADocType)
                        {
                            addedADocType = success;
                        }
                    }

                    if (addedADocType)
                    {
                        // this has been overridden and the query may proceed.
                        _documentTypeGroupQueryAttempted = false;
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }


        /// <summary>Updates the user's Desktop Column width and sequence.</summary>
        /// <param name="session">Session</param>
        /// <param name="sequenceNum">Desired column sequence.</param>
        /// <param name="width">The width of the column.</param>
        /// <param name="groupSequenceNum">Desired group sequence.</param>
        public void SaveDisplayColumns(Session session, long sequenceNum, long width, long groupSequenceNum)
        {
            // Column layout is saved only against the attached custom query. Without one, the call
            // does nothing.
            if (State.CustomQueryItem != null)
            {
                State.CustomQueryItem.SaveUserColumns(session, sequenceNum, width, groupSequenceNum);
            }
            // any other attempts at a save will be silently ignored.
        }

        #endregion

        /// <summary>
        /// Adds a note type, identified by ID, to the query.  The note query will find any documents which have a note
        /// matching the specified note type <i>AND</i> any other critera.
        /// For example, if both a note type and a note text string are added, only notes meeting <i>BOTH</i> the note type and text string
        /// critera will be returended.  In addition, should more then one note type be added, only documents having a note of type #2 <i>AND</i> note type #2
        /// will be returned.)
        /// </summary>
        /// <param name="id">The ID of the note type to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified note type.</returns>
        /// <exception cref="System.ArgumentException">The ID provided does not match an existing NoteType.</exception>
        public bool AddNoteType(long id)
        {
            NoteType note = NoteType.GetNoteTypes(Session.DataSourceName).Find(id);
            if (note == null)
            {
                throw new ArgumentException(string.Format("Invalid note type ID ({0}) specified", id), nameof(id));
            }
            return AddNoteType(note);
        }

        /// <summary>
        /// Adds a note type to the query.  The note query will find any documents which have a note
        /// matching the specified note type <i>AND</i> any other critera.
        /// For example, if both a note type and a note text string are added, only notes meeting <i>BOTH</i> the note type and text string
        /// critera will be returended.  In addition, should more then one note type be added, only documents having a note of type #2 <i>AND</i> note type #2
        /// will be returned.)
        /// </summary>
        /// <param name="name"> The note type name.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified note type.</returns>
        /// <exception cref="System.ArgumentException">The name provided does not match an existing NoteType.</exception>
        public bool AddNoteType(string name)
        {
            NoteType noteType = NoteType.GetNoteTypes(Session.DataSourceName).Find(name);
            if (noteType == null)
            {
                throw new ArgumentException(string.Format("Invalid note type name ({0}) specified", name), nameof(name));
            }
            return AddNoteType(noteType);
        }

        /// <summary>
        /// Adds a note type to the query.  The note query will find any documents which have a note
        /// matching the specified note type <i>AND</i> any other critera.
        /// For example, if both a note type and a note text string are added, only notes meeting <i>BOTH</i> the note type and text string
        /// critera will be returended.  In addition, should more then one note type be added, only documents having a note of type #2 <i>AND</i> note type #2
        /// will be returned.)
        /// </summary>
        /// <param name="noteType">Note to add</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified note type.</returns>
        /// <exception cref="System.ArgumentNullException">The noteType parameter is null</exception>
        public bool AddNoteType(NoteType noteType)
        {
            Guard.VerifyArgumentNotNull(noteType, "NoteType");

            // check for Security
            if (Secure && NoteType.GetNoteTypes(Session).Find(noteType.ID) == null)
            {
                TraceLogWriter.Write(string.Format("Note Type '{0}' ({1}) cannot be added to the document query; user '{2}' lacks privileges.", noteType.Name, noteType.ID, Session.User.Name));
                return false;
            }

            // Add to query
            State.NoteTypes.Add(noteType);
            return true;
        }

        /// <summary>
        /// Adds a note file type, identified by ID, to the query.
        /// </summary>
        /// <param name="filetype">The filetype of the note to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to search on the specified note type.</returns>
        /// <exception cref="System.ArgumentException">The file type provided is not a valid <see cref="Meldanix.FileTypes"/> value.</exception>
        public bool AddFileType(Meldanix.FileTypes filetype)
        {
            // FileTypes with a value of zero is rejected by the guard; any other value, including
            // combinations, is added as is.
            Guard.VerifyArgumentNotZero((long)filetype, "FileType");
            State.FileTypes.Add(filetype);
            return true;
        }

        /// <summary>
        /// Adds note search text
        /// </summary>
        /// <remarks>
        /// <para>This searches the text of all notes.</para>
        /// <para>If the query sets a note type, that is, searches for notes of a certain
        /// category, this text comparison will be performed only on notes in that category.</para>
        /// </remarks>
        /// <param name="text">The text in the note to search on.  Can contain standard wildcards "*", "%" and "?".</param>
        /// <returns>True if successfully added.</returns>
        public bool AddNoteText(string text)
        {
            // No null or empty check is made; whatever text is passed becomes a criterion.
            State.NoteText.Add(text);
            return true;
        }

        /// <summary>
        /// Adds a note creation date range.  The note query will find any documents which have a note createed within the specified creation date range.
        /// </summary>
        /// <param name="startDate">The starting date, inclusive, of the date range to add.</param>
        /// <param name="endDate">The ending date, inclusive, of the date range to add.</param>
        /// <returns>True if successfully added, false if the user is not allowed to add this note date range search criteria.</returns>
        public bool AddNoteCreationDateRange(DateTime startDate, DateTime endDate)
        {
            // Only one note creation range is kept. Each successful call replaces the previous
            // one, and invalid dates throw instead of returning false.
            if (canAddDateRange(startDate, endDate, false))
            {
                State.NoteCreationDateRange = new DateRange(startDate, endDate);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a note owner, identified by ID, to the query
        /// </summary>
        /// <remarks>
        /// <para>The note query will find any documents which have a note created by the specified owner.</para>
        /// <para>This result will be 'anded' together with any other note search criteria being applied to the query.</para>
        /// <para>For example, if both a note type and a note owner are specified, only notes with <i>both</i>
        /// the correct type and ownership will return, if a document also contains notes that are of a different type 
        /// with the same owner, those notes will not cause documents with matches to show up.</para>
        /// <para>This is usually combined with the AddDateRange method to produce a combined "which notes have I added today?" query</para>
        /// </remarks>
        /// <param name="id">The ID of the owner to add.</param>
        /// <returns>True on success.</returns>
        public bool AddNoteOwner(long id)
        {
            UserInfo userInfo = UserInfoList.GetCachedUserInfo(Session.DataSourceName).Find(id);
            if (userInfo == null)
            {
                throw new ArgumentException(string.Format("Invalid user id ({0}) specified", id), nameof(id));
            }
            return AddNoteOwner(userInfo);
        }

        /// <summary>
        /// Adds a note owner, identified by name, to the query
        /// </summary>
        /// <remarks>
        /// <para>The note query will find any documents which have a note created by the specified owner.</para>
        /// <para>This result will be 'anded' together with any other note search criteria being applied to the query.</para>
        /// <para>For example, if both a note type and a note owner are specified, only notes with <i>both</i>
        /// the correct type and ownership will return, if a document also contains notes that are of a different type 
        /// with the same owner, those notes will not cause documents with matches to show up.</para>
        /// <para>This is usually combined with the AddNoteCreationDateRange method to produce a combined "which notes have I added today?" query</para>
        /// </remarks>
        /// <param name="name">The name of the owner to add.</param>
        /// <returns>True on success.</returns>
        public bool AddNoteOwner(string name)
        {
            // Name lookup is limited to users of the same user type as the current session user.
            UserInfo userInfo = UserInfoList.GetCachedUserInfo(Session.DataSourceName).Find(name, Session.User.UserType);
            if (userInfo == null)
            {
                throw new ArgumentException(string.Format("Invalid user name ({0}) specified", name), nameof(name));
            }
            return AddNoteOwner(userInfo);
        }

        /// <summary>
        /// Adds a note owner to the query
        /// </summary>
        /// <remarks>
        /// <para>The note query will find any documents which have a note created by the specified owner.</para>
        /// <para>This result will be 'anded' together with any other note search criteria being applied to the query.</para>
        /// <para>For example, if both a note type and a note owner are specified, only notes with <i>both</i>
        /// the correct type and ownership will return, if a document also contains notes that are of a different type 
        /// with the same owner, those notes will not cause documents with matches to show up.</para>
        /// <para>This is usually combined with the AddNoteCreationDateRange method to produce a combined "which notes have I added today?" query</para>
        /// </remarks>
        /// <param name="userInfo">The owner to add.</param>
        /// <returns>True on success.</returns>
        public bool AddNoteOwner(UserInfo userInfo)
        {
            // Only one note owner is kept; a new owner replaces the old one. Passing null removes
            // the note owner constraint.
            State.NoteOwner = userInfo;
            return true;
        }

        /// <summary>
        /// Include all valid keyword criteria from the given KeywordRecordList
        /// </summary>
        /// <param name="keywordRecordList">Any keyword record list.</param>
        /// <param name="whitelistKeywordTypes">Keyword Types in the whitelist that are allowed to be addded.</param>
        /// <returns>Whether anything was added.</returns>
        public bool AddKeywordRecordListToDocumentQueryWithFilter(KeywordRecordList keywordRecordList, KeywordTypeList whitelistKeywordTypes)
        {
            bool result = false;
            // A null or empty whitelist means every non-blank keyword is allowed. Without a
            // whitelist the method still adds keywords but always returns false.
            bool hasWhiteList = whitelistKeywordTypes != null && whitelistKeywordTypes.Count > 0;
            if (keywordRecordList == null)
                return result;

            // These filters run lazily; filteredKeywords is a deferred query, evaluated again by
            // Any and by SafeForEach.
            Func<Keyword, bool> isWhitelisted = k => whitelistKeywordTypes.Find(k.KeywordType.ID) != null;
            Func<Keyword, bool> isNotBlank = k => !k.IsBlank;
            foreach (KeywordRecord kwrec in keywordRecordList)
            {
                KeywordStorageType keywordStorageType = kwrec.KeywordRecordType.Type;
                IEnumerable<Keyword> filteredKeywords = kwrec.Keywords.Where(isNotBlank);
                if (hasWhiteList)
                    filteredKeywords = filteredKeywords.Where(isWhitelisted);

                // Once one record has produced a whitelisted keyword, the result stays true; later
                // records are not tested again.
                if (hasWhiteList && !result)
                     result = filteredKeywords.Any();

                switch (keywordStorageType)
                {
                    case KeywordStorageType.IndexRecord:
                    case KeywordStorageType.MultiRecord:
                        // An index or multi record is added as a record with an AND relation even
                        // when filtering removed all of its keywords.
                        QueryRecord qr = new QueryRecord(Session, kwrec.KeywordRecordType);
                        filteredKeywords.SafeForEach(k => qr.AddKeyword(k));
                        AddKeywordRecord(qr, KeywordRelation.And);
                        break;
                    case KeywordStorageType.IndexField:
                        filteredKeywords.SafeForEach(k => AddKeyword(k));
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds an ID of a document to be included in the query.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method begins or continues a search expression limiting the number of results by the
        /// value of the ID of the Document object.If any ranges are added using this method, the
        /// results returned will only contain Document objects whose ID is inside one or more of these
        /// ranges.
        /// </para>
        /// </remarks>
        /// <param name="id">The ID of the document to include.</param>
        /// <exception cref="Meldanix.Common.QueryException">Thrown when a problem is encountered adding this constraint to the query.</exception>
        public void AddID(long id)
        {
            AddIDRange(id, id);
        }

        /// <summary>
        /// Adds a range of document IDs to include in the query.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method begins or continues a search expression limiting the number of results by the
        /// value of the ID of the Document object.If any ranges are added using this method, the
        /// results returned will only contain Document objects whose ID is inside one or more of these
        /// ranges.
        /// </para>
        /// </remarks>
        /// <param name="startID">The starting ID, inclusive, of the range of document IDs to include.</param>
        /// <param name="endID">The ending ID, inclusive, of the range of document IDs to include.</param>
        /// <exception cref="Meldanix.Common.QueryException">Thrown when a problem is encountered adding this constraint to the query.</exception>
        public void AddIDRange(long startID, long endID)
        {
            // Ranges are inclusive; a single ID is the range id..id. A reversed range throws
            // before the element is created.
            if (endID < startID)
            {
                throw new ArgumentException("endID must be greater than or equal to startID");
            }

            // The first range creates the element and registers it once; later ranges are added to
            // it, so a document matching any range qualifies.
            if (_idRangeElement == null)
            {
                _idRangeElement = new DocumentIDRangeQueryElement();
                AddQueryElement(_idRangeElement);
            }
            _idRangeElement.AddRange(startID, endID);
        }

        /// <summary>
        /// Adds a list of document IDs to include in the query.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method begins or continues a search expression limiting the number of results by the
        /// value of the ID of the Document object.If any ranges are added using this method, the
        /// results returned will only contain Document objects whose ID is inside one or more of these
        /// values.
        /// </para>
        /// </remarks>
        /// <param name="listOfIDs">A list of IDs to include in the query.</param>
        /// <exception cref="Meldanix.Common.QueryException">Thrown when a problem is encountered adding this constraint to the query.</exception>
        public void AddIDList(IEnumerable<long> listOfIDs)
        {
            // A null list throws. Each ID becomes its own one-value range.
            foreach (long l in listOfIDs)
            {
                AddID(l);
            }
        }

        /// <summary>
        /// Adds a date range to search.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method begins or continues a search expression limiting the number of results by the
        /// Date Stored value of the Document object.If any date ranges are added using this method,
        /// the results returned will only contain Document objects whose Date Stored is inside one or
        /// more of these ranges.
        /// </para>
        /// <para>
        /// If the query specifies one or both of the parameters as <see cref="DateTime.MinValue"/> or
        /// <see cref="DateTime.MaxValue"/>, endpoints will be adjusted based on the Autofield Behavior
        /// setting. While resulting parameters will be unchanged on this date range element, SQL will respect
        /// the Autofield Behavior and the Document results will always include grand parents.
        /// </para>
        /// </remarks>
        /// <param name="startDate">The starting date, inclusive, of the date range to add.</param>
        /// <param name="endDate">The ending date, inclusive, of the date range to add.</param>
        /// <exception cref="Meldanix.Common.QueryException">Thrown when a problem is encountered adding this constraint to the query.</exception>
        public bool AddDateRange(DateTime startDate, DateTime endDate)
        {
            return canAddDateRange(startDate, endDate, true);
        }

        /// <summary>
        /// Checks dates and adds non-null date ranges if permitted
        /// </summary>
        /// <exception cref="ArgumentException">dates are invalid.</exception>
        private bool canAddDateRange(DateTime startDate, DateTime endDate, bool addToQuery)
        {
            // check for dates
            if (startDate.Ticks == DateTime.MinValue.Ticks && endDate.Ticks == DateTime.MaxValue.Ticks)
            {
                throw new ArgumentException("Either the start date or the end date must be a specific value");
            }
            if (endDate < startDate)
            {
                throw new ArgumentException("End date must be greater than or equal to start date");
            }

            DateRange daterange = new DateRange(startDate, endDate);

            //don't need to check whether it's allowed because date range is dependent on what you can search on already
            if (addToQuery)
            {
                // The ranges share one element, so a document whose stored date is in any of them
                // qualifies. Validation alone, with addToQuery false, never creates the element.
                if (_dateRangeElement == null)
                {
                    _dateRangeElement = new DateRangeQueryElement(Session.DataSourceName, DateRangeQueryElement.DateRangeQueryType.Document);
                    AddQueryElement(_dateRangeElement);
                }
                _dateRangeElement.DateRanges.Add(daterange);
            }
            return true;
        }

        /// <summary>
        /// Adds a batch ID to search.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method begins or continues a search expression limiting the number of results by the
        /// batchID of the Document object.If any batchIDs are added using this method, the results
        /// returned will only contain Document objects whose batch id is inside of any of the batchIDs.
        /// </para>
        /// </remarks>
        /// <param name="id">The batchID for the search.</param>
        /// <exception cref="Meldanix.Common.QueryException">Thrown when a problem is encountered adding this constraint to the query.</exception>
        public bool AddBatch(long id)
        {
            // No validation is done on the batch ID; every call adds one more value to the same
            // element.
            if (_batchElement == null)
            {
                _batchElement = new BatchIDQueryElement();
                AddQueryElement(_batchElement);
            }

            _batchElement.AddBatch(id);
            return true;
        }

        /// <summary>
        /// Executes the query and generates a <see cref="DocumentResults"/> object.
        /// </summary>
        public override DocumentResults Execute()
        {
            // If the caller asked for document types or groups and none survived the privilege
            // checks, an empty result set is returned instead of running an unrestricted query.
            if (!checkDocTypeAndDocTypeGroupCounts())
            {
                // RFE 20249: We're done here.
                return new DocumentResults(Session)
                {
                    DocumentQuery = Clone() as ISortableDocumentQuery
                };
            }

            ExternalDocumentResults externalResults = null;
            // external results, do it first so we can get a count
            if (IsExternal)
            {
                // The external search runs first. It uses the stored keywords, the external types
                // and the first date range only.
                externalResults = executeExternalQuery();
                externalResults.DocumentQuery = this;
                externalResults.Secure = Secure;
                externalResults.ForceDistinctResults = ForceDistinctResults;

                if (Secure)
                {
                    // For external results the runtime security check is always forced, because
                    // they are not filtered in SQL.
                    externalResults.ForceRuntimeCheck = true;
                }
            }

            DocumentResults internalResults = null;
            // The internal query runs unless every requested type was external and no internal
            // type exists.
            if (_externalDocumentTypes.Count <= 0 || State.KeywordTypeContainers.Count != 0)
            {
                internalResults = Execute<DocumentResults>();
                internalResults.DocumentQuery = this;
                internalResults.Secure = Secure;
                internalResults.ForceDistinctResults = ForceDistinctResults;

                if (Secure)
                {
                    // Runtime checks are needed only when security keywords could not be added to
                    // the SQL.
                    internalResults.ForceRuntimeCheck = !State.CanAddSecurityKeywords;
                }
            }

            if (externalResults != null)
            {
                //--Both Internal & External--
                if (internalResults != null)
                {
                    CombinedDocumentResults allResults = new CombinedDocumentResults(Session);

                    allResults.AddResults(internalResults);
                    allResults.AddResults(externalResults);

                    return allResults;
                }
                else
                {
                    // Only the external-only path consumes metering here. Execute<T> consumes it
                    // on the internal path, so the combined path is metered once.
                    if (ConsumeQuery)
                        consumeQuery();

                    return externalResults;
                }
            }
            else if (internalResults != null)
            {
                return internalResults;
            }
            else
            {
                throw new InvalidOperationException("Failed to execute query. No results generated");
            }
        }

        /// <inheritdoc />
        Meldanix.IDocumentResults Meldanix.IDocumentQuery.Execute()
        {
            return this.Execute();
        }

        /// <summary>
        /// Executes the document query and generates the count of documents found.
        /// </summary>
        public long ExecuteCount()
        {
            if (!checkDocTypeAndDocTypeGroupCounts())
            {
                // RFE 20249: We're done here.
                return 0;
            }
            // With only external types, 1 is returned as a placeholder without counting the
            // external source.
            if (_externalDocumentTypes.Count > 0 && State.KeywordTypeContainers.Count == 0 && State.KeywordTypeContainerGroups.Count == 0)
                return 1;

            CompiledOperation queryOperation = GenerateSQL(true);
            return new DocumentDataAccess(Session).GetCount(queryOperation);
        }


        /// <summary>
        /// <note type="important">This method is not supported and throws a <see cref="NotSupportedException"/>.</note>
        /// </summary>
        /// <param name="query">Unused.</param>
        public override void GenerateDynamicQuery(Meldanix.Data.DynamicQuery.DynamicQuery query)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Generates the SQL query text based upon the present state of the DocumentQuery object by using
        /// the DynamicQueryGenerator class.  This is useful for debugging and for Logging.
        /// </summary>
        /// <param name="queryString">This parameter is unused when retrieving document results.</param>
        public override List<ParameterInfo> GenerateQuery(StringBuilder queryString)
        {
            // if no constraints, throw an exception
            checkForQueryConstraints();

            // History is appended whenever SQL is generated, including counts and sub-selects.
            if (AddToHistory)
            {
                QueryHistory.Append(Session, this);
            }

            QueryGenerator<KeywordTypeContainerDescriptionBuilder> qg = new QueryGenerator<KeywordTypeContainerDescriptionBuilder>(Session, State, GeneratorOptions);
            // Builders run in the order they are added.
            qg.QueryElementBuilders.Add(new CustomClauseElementBuilder());
            qg.QueryElementBuilders.Add(new KeywordQueryElementBuilder());
            qg.QueryElementBuilders.Add(new DisplayItemQueryElementBuilder());
            qg.QueryElementBuilders.Add(new RecordQueryElementBuilder());
            qg.QueryElementBuilders.Add(new NoteQueryElementBuilder());
            return qg.Generate(queryString);
        }

        #region DocumentQuery Helper Methods
        public string GetSubSelectQuerySQL()
        {
            // A sub-select can return at most one column. With none, the document ID column is
            // added, and it stays added afterwards.
            if (getDisplayItemCount() > 1)
            {
                throw new ArgumentException(string.Format("GetSubSelectQuerySQL() called with {0} Display Columns; must have exactly zero or one display columns", this.getDisplayItemCount()));
            }

            if (getDisplayItemCount() == 0)
            {
                AddDisplayAttribute(DisplayItemAttribute.DocumentName);
            }

            List<QueryDisplayItem> invisibleDisplayColumns = new List<QueryDisplayItem>();
            foreach (QueryDisplayItem item in State.DisplayItems)
            {
                // Hidden columns are removed for generation and put back later, at the end of the
                // list.
                if (item.Display == false)
                {
                    invisibleDisplayColumns.Add(item);
                }
                else if (item.Type != DisplayItemTokenType.Keyword && (item.Type != DisplayItemTokenType.Attribute || (DisplayItemAttribute)item.TokenValue != DisplayItemAttribute.DocumentName))
                {
                    throw new ArgumentException("GetSubSelectQuerySQL() called with invalid Display Column; only keywords and DocumentID permitted.");
                }
            }

            //--Remove invisible display columns--
            foreach (QueryDisplayItem item in invisibleDisplayColumns)
            {
                State.DisplayItems.Remove(item);
            }

            //--Set sub-select mode with the generate options flag--
            GeneratorOptions = GeneratorOptions.SetFlag(QueryGeneratorOptions.SubSelectSQL, true);
            // The current AllowSort setting is saved and sorting is switched off while the
            // sub-select is generated, then restored. If generation throws, both stay changed.
            bool secureMode = AllowSort;
            AllowSort = false;

            CompiledOperation queryApostrophes = GenerateSQL(false);
            // Parameters are inlined so that the SQL text can stand alone as a sub-select.
            queryApostrophes.SuppressParameterization = true;

            //--Remove sub-select flag--
            GeneratorOptions = GeneratorOptions.SetFlag(QueryGeneratorOptions.SubSelectSQL, false);
            AllowSort = secureMode;

            //--Re-Add invisible display columns--
            foreach (QueryDisplayItem item in invisibleDisplayColumns)
            {
                State.DisplayItems.Add(item);
            }

            return queryApostrophes.GetDebugString(OnBaseDatabase.GetOnBaseDatabaseProperties(this.Session.DataSourceName));
        }

        #endregion

        /// <inheritdoc />
        public override void Clear()
        {
            //--Custom Clear Objects--
            _documentTypeQueryAttempted = false;
            // Clear leaves _externalDocumentTypes and the workflow filter flag in place; only
            // base.Clear resets State.
            _documentTypeGroupQueryAttempted = false;
            _queryName = string.Empty;
            _idRangeElement = null;
            _dateRangeElement = null;
            _batchElement = null;
            _isCQ = false;
            _iconID = 0;

            base.Clear();
        }

        /// <summary>
        /// Removes any document ID ranges from the query
        /// </summary>
        public void ClearIDrange()
        {
            // The element already registered through AddQueryElement is not removed, so the ranges
            // may still reach the generated SQL.
            _idRangeElement = null;
        }

        /// <inheritdoc />
        public override void ClearSort()
        {
            // Clearing the sort re-enables both sorting flags, undoing ReturnItemNumOnly's changes
            // and the folder and default-sort overrides.
            AllowSort = true;
            AllowDefaultSort = true;
            base.ClearSort();
        }

        /// <inheritdoc />
        public override void ClearSortAndDisplay()
        {
            AllowSort = true;
            AllowDefaultSort = true;
            base.ClearSortAndDisplay();
        }

        /// <summary>
        /// Name query based on a defined algorithm
        /// </summary>
        /// <fordep name="9.0.0">Direct setting of <see cref="DocumentQuery.Name"/> is preffered.</fordep>
        public void AutoName()
        {
            generateQueryName();
        }

        /// <summary>
        /// Display name for this query so that it can be distinguished from other queries
        /// </summary>
        public string Name
        {
            get
            {
                return _queryName;
            }
            set
            {
                _queryName = value;
            }
        }

        public KeyQueryType QueryType
        {
            get{ return State.QueryType; }
        }

        /// <summary>
        /// Indicates if the document query was constructed with a keyword container query (i.e. CQ Admin,  Integration Services) 
        /// used to execute.
        /// </summary>
        public bool IsCQ
        {
            get { return _isCQ; }
            private set { _isCQ = value; }
        }

        /// <summary>
        /// The resource ID of the Custom Query Admin Tree Image selected during the construction of the Filter DT/DTG
        /// </summary>
        public long IconID
        {
            get { return _iconID; }
            private set { _iconID = value; }
        }
        #endregion methods

        #region abstract implementation
        /// <inheritdoc/>
        public sealed override TcustomResults Execute<TcustomResults>()
        {

            // Checked again here because callers can reach this method without going through
            // Execute().
            if (!checkDocTypeAndDocTypeGroupCounts())
            {
                // RFE 20249: We're done here.
                TcustomResults returnResults = new TcustomResults
                {
                    DocumentQuery = Clone() as ISortableDocumentQuery
                };
                return returnResults;
            }

            // Folders/DT/DTGs RTF: Document query stores keyword records added
            // when AtLeastOne is selected
            if (ConsumeQuery)
            {
                // Metering is consumed before the clone runs, so a query that later fails is still
                // metered.
                consumeQuery();
            }

            // The default sort is added to this object, not only to the clone, so it stays for
            // later runs.
            checkDefaultSortCriteria();
            TcustomResults results = new TcustomResults();
            // The clone runs the query, so further changes to this object do not affect results
            // being read.
            return (Clone() as ISortableDocumentQuery).InternalExecute<TcustomResults>();
        }

        TcustomResults ISortableDocumentQuery.InternalExecute<TcustomResults>()
        {
            CompiledOperation operation = GenerateSQL(false);

            DocumentDataAccess access = new DocumentDataAccess(Session);
            TcustomResults theResults = access.GetDocumentResults<TcustomResults>(operation, State.DisplayItems);
            theResults.Secure = Secure;
            theResults.IgnoreSecurityKeywords = IgnoreSecurityKeywords;
            // Each result set holds its own clone of the query, so the results can re-sort or
            // re-run without depending on later edits to this object.
            theResults.DocumentQuery = Clone() as ISortableDocumentQuery;
            return theResults;
        }

        private ExternalDocumentResults executeExternalQuery()
        {
            // External results
            ExternalDocumentResults externalResults = null;

            //--External Query Execution--
            if (_externalDocumentTypes.Count > 0)
            {
                ExternalDocumentQuery externalQuery = new ExternalDocumentQuery(Session);

                foreach (DocumentType type in _externalDocumentTypes)
                {
                    externalQuery.AddDocumentType(type);
                }

                foreach (QueryKeyword key in State.QueryKeywords)
                {
                    externalQuery.AddKeywordRelation(key);
                }

                if ((_dateRangeElement != null) && (_dateRangeElement.DateRanges.Count > 0))
                {
                    DateTime startDate = _dateRangeElement.DateRanges[0].Start;
                    DateTime endDate = _dateRangeElement.DateRanges[0].End;
                    externalQuery.AddDateRange(startDate, endDate);
                }
                externalResults = externalQuery.Execute(State.DisplayItems);
            }

            return externalResults;
        }

        /// <summary>
        /// Throws DocumentQueryException when no criterion of any kind has been added, so an empty
        /// query never selects every document.
        /// </summary>
        private void checkForQueryConstraints()
        {
            int numKTCs = State.KeywordTypeContainers.Count + _externalDocumentTypes.Count;
            int numKeywordTypeContainerGroups = State.KeywordTypeContainerGroups.Count;
            int numNoteText = State.NoteText.Count;
            int numNoteTypes = State.NoteTypes.Count;
            bool noteOwnerPresent = State.NoteOwner != null;
            // The note date range counts as present when either end is not MinValue, which is the
            // default for a range that was never set.
            bool noteDateRangePresent = State.NoteCreationDateRange.Start.Ticks != DateTime.MinValue.Ticks || State.NoteCreationDateRange.End.Ticks != DateTime.MinValue.Ticks;
            bool hasIDRange = (_idRangeElement != null);
            bool hasBatchQuery = (_batchElement != null);
            bool hasPrimaryElement = (State.PrimaryElement != null);
            bool hasCustomElements = State.CustomElements.Count > 0;
            bool hasKeywordSearchElements = State.QueryKeywords.Count > 0;
            bool hasKeywordRecordSearchElements = State.QueryRecords.Count > 0;
            bool customClauseSearch = (State.CustomClauseDescriptions.Count > 0);
            bool folderSecurityCheck = State.GetItem<FolderType>("FolderType") != null;

            // If none of the previous are not met...
            if (numKTCs == 0 && numKeywordTypeContainerGroups == 0 && numNoteText == 0 && numNoteTypes == 0 && !hasBatchQuery
                && !hasIDRange && !hasPrimaryElement && !hasCustomElements && !hasKeywordSearchElements
                && !hasKeywordRecordSearchElements && !customClauseSearch && !folderSecurityCheck
                && !noteOwnerPresent && !noteDateRangePresent
            )
            {
                throw new DocumentQueryException();
            }
        }

        private bool checkDocTypeAndDocTypeGroupCounts()
        {
            int numKTCs = State.KeywordTypeContainers.Count + _externalDocumentTypes.Count;
            int numKeywordTypeContainerGroups = State.KeywordTypeContainerGroups.Count;
            int filterItems = State.CustomClauseDescriptions.Count + State.CustomElements.Count;

            // A requested type or group list that ended up empty stops the query. The exception is
            // a filter-only query with custom clauses or elements, as long as it is not
            // custom-query powered; a folder that has built its dynamic branches also lets it run.
            if ((numKTCs == 0 && _documentTypeQueryAttempted)
                || (numKeywordTypeContainerGroups == 0 && _documentTypeGroupQueryAttempted)
                )
            {
                if (_isCQ || filterItems == 0)
                {
                    if (State.GetItem<List<DynamicFolderQueryElement>>("DynamicFolderItems") == null)
                    {
                        // RFE 20249: If there are no document types and there should be... get us out of here.
                        return false;
                    }
                }
            }
            return true;
        }

        private void generateQueryName()
        {
            StringBuilder sbQueryName = new StringBuilder(64);

            // check the Custom Queries first. 
            if (State.CustomQueryItem != null)
            {
                // With a custom query, its localized name replaces the list of types and groups.
                sbQueryName.Append(State.CustomQueryItem.NameLocalized);
            }
            else
            {
                // FIRST Do DT and DTGs
                foreach (IKeywordTypeContainerGroup group in State.KeywordTypeContainerGroups)
                {
                    if (sbQueryName.Length > 0)
                    {
                        sbQueryName.Append(", ");
                    }

                    DocumentTypeGroup documentTypeGroup = group as DocumentTypeGroup;
                    if (documentTypeGroup != null)
                    {
                        sbQueryName.Append(documentTypeGroup.NameLocalized);
                    }
                    else
                    {
                        sbQueryName.Append(group.Name);
                    }
                }

                foreach (IKeywordTypeContainer container in State.KeywordTypeContainers)
                {
                    if (sbQueryName.Length > 0)
                    {
                        sbQueryName.Append(", ");
                    }

                    DocumentType documentType = container as DocumentType;
                    if (documentType != null)
                    {
                        sbQueryName.Append(documentType.NameLocalized);
                    }
                    else
                    {
                        sbQueryName.Append(container.Name);
                    }
                }
            }

            // append the keyword value...
            foreach (QueryKeyword keyword in QueryKeywords)
            {
                sbQueryName.Append(" - ").Append(keyword.Keyword.KeywordType.GetLocalizedName()).Append(": ").Append(keyword.Keyword.GetLocalizedString());
            }

            // Institution keywords are named only when the institution level is document.
            if (SystemProperties.GetSystemProperties(Session.DataSourceName).InstitutionLevel == Meldanix.InstitutionLevel.Document)
            {
                InstitutionQueryElement inst = State.InstitutionElement;
                if (inst != null && inst.Count > 0)
                {
                    foreach (QueryKeyword keyword in inst.InstitutionKeywords)
                    {
                        sbQueryName.Append(" - ").Append(keyword.Keyword.KeywordType.GetLocalizedName()).Append(": ").Append(keyword.Keyword.GetLocalizedString());
                    }
                }
            }

            foreach (QueryRecord record in QueryRecords)
            {
                foreach (QueryKeyword keyword in record.Keywords)
                {
                    sbQueryName.Append(" - ").Append(keyword.Keyword.KeywordType.GetLocalizedName()).Append(": ").Append(keyword.Keyword.GetLocalizedString());
                }
            }

            _queryName = sbQueryName.ToString();
        }

        private void checkDefaultSortCriteria()
        {
            // do only if there is no setting...
            if (!AllowDefaultSort || !AllowSort || getSortItemCount() > 0 || State.PrimaryElement != null)
                return;

            DocumentType.DefaultSortOrder sortOrder = DocumentType.DefaultSortOrder.SortNone;

            // Document types are cast directly, so a non-document container here would throw.
            // SortDateDescending is the highest value and ends the search early.
            foreach (DocumentType docType in State.KeywordTypeContainers)
            {
                if (docType.Options.DefaultSort > sortOrder)
                {
                    sortOrder = docType.Options.DefaultSort;
                    if (sortOrder == DocumentType.DefaultSortOrder.SortDateDescending)
                    {
                        // we're max'ed out; quit worrying.
                        break;
                    }
                }
            }

            // check external doc types
            if (sortOrder < DocumentType.DefaultSortOrder.SortDateDescending)
            {
                foreach (DocumentType docType in _externalDocumentTypes)
                {
                    if (docType.Options.DefaultSort > sortOrder)
                    {
                        sortOrder = docType.Options.DefaultSort;
                        if (sortOrder == DocumentType.DefaultSortOrder.SortDateDescending)
                        {
                            // we're max'ed out; quit worrying.
                            break;
                        }
                    }
                }
            }

            if (sortOrder < DocumentType.DefaultSortOrder.SortDateDescending)
            {
                foreach (IKeywordTypeContainerGroup group in State.KeywordTypeContainerGroups)
                {
                    foreach (DocumentType docType in ((DocumentTypeGroup)group).GetDocumentTypes(Session))
                    {
                        if (docType.Options.DefaultSort > sortOrder)
                        {
                            sortOrder = docType.Options.DefaultSort;
                            if (sortOrder == DocumentType.DefaultSortOrder.SortDateDescending)
                            {
                                // we're max'ed out; quit worrying.
                                break;
                            }
                        }
                    }
                    if (sortOrder == DocumentType.DefaultSortOrder.SortDateDescending)
                    {
                        // we're max'ed out
                        break;
                    }
                }
            }

            // The document type sort is added before the default sort, so it is the primary key.
            if (State.CustomQueryItem != null && State.CustomQueryItem.SortByDocumentType)
            {
                AddSortAttribute(DisplayItemAttribute.DocTypeName, DisplayItemOrder.Ascending);
            }

            switch (sortOrder)
            {
                case DocumentType.DefaultSortOrder.SortNameDescending:
                    AddSortAttribute(DisplayItemAttribute.DocumentName, DisplayItemOrder.Descending);
                    break;

                case DocumentType.DefaultSortOrder.SortNameAscending:
                    AddSortAttribute(DisplayItemAttribute.DocumentName, DisplayItemOrder.Ascending);
                    break;

                case DocumentType.DefaultSortOrder.SortDateDescending:
                    AddSortAttribute(DisplayItemAttribute.HistoryDate, DisplayItemOrder.Descending);
                    break;

                case DocumentType.DefaultSortOrder.SortDateAscending:
                    AddSortAttribute(DisplayItemAttribute.HistoryDate, DisplayItemOrder.Ascending);
                    break;

                case DocumentType.DefaultSortOrder.SortNone:
                    // nothing.
                    AllowDefaultSort = false;
                    break;
            }
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            DocumentQuery newSearch = base.Clone() as DocumentQuery;

            // A new list is made so that adding types to the clone does not change the original.
            newSearch._externalDocumentTypes = new DocumentTypeList();
            newSearch._externalDocumentTypes.AddRange(_externalDocumentTypes);

            newSearch._idRangeElement = cloneIfNotNull(_idRangeElement);
            newSearch._dateRangeElement = cloneIfNotNull(_dateRangeElement);
            newSearch._batchElement = cloneIfNotNull(_batchElement);
            // GeneratorOptions is copied explicitly so that the clone runs with the same flags.
            newSearch.GeneratorOptions = GeneratorOptions;

            return newSearch;
        }
        #endregion abstract implementation

        #region IDocumentQuery Implementation
        internal override KeyQueryType KeywordQueryType { get { return KeyQueryType.Document; } }

        bool Meldanix.IDocumentQuery.AddDisplayKeywordType(Meldanix.Keywords.IKeywordType keywordType)
        {
            return AddDisplayKeywordType((KeywordType)keywordType);
        }

        bool Meldanix.IDocumentQuery.AddKeyword(Meldanix.Keywords.IKeyword keyword, Meldanix.Keywords.KeywordOperator udqOperator, Meldanix.Keywords.KeywordRelation relation)
        {
            return AddKeyword((Keyword)keyword, udqOperator, relation);
        }

        bool Meldanix.IDocumentQuery.AddKeyword(Meldanix.Keywords.IKeyword keyword)
        {
            return AddKeyword((Keyword)keyword);
        }

        bool Meldanix.IDocumentQuery.AddKeywordRecord(Meldanix.IQueryRecord record, Meldanix.Keywords.KeywordRelation relation)
        {
            return AddKeywordRecord((QueryRecord)record, relation);
        }

        bool Meldanix.IDocumentQuery.AddSortKeywordType(Meldanix.Keywords.IKeywordType keywordType, Meldanix.DisplayItemOrder order)
        {
            return AddSortKeywordType((KeywordType)keywordType, order);
        }

        void Meldanix.IDocumentQuery.RequireKeywordType(Meldanix.Keywords.IKeywordType keywordType)
        {
            RequireKeywordType((KeywordType)keywordType);
        }

        IEnumerable<IQueryKeyword> Meldanix.IDocumentQuery.QueryKeywords
        {
            get
            {
                return QueryKeywords.Cast<IQueryKeyword>();
            }
        }
        #endregion
    }
}
