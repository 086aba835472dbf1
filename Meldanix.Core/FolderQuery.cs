/*
 * Builds folder searches against a session's data source and runs them. Callers add criteria such
 * as folder types, a custom query, a parent folder, a document, ID or date ranges, a name filter
 * or a managed status. Some criteria go straight into FolderQueryState; others live in lazily
 * created custom elements that are added to State.CustomElements once and updated by later calls.
 * Execute first adds a default sort and any managed-status folder types, then runs a clone of the
 * query through FolderDataAccess, while GenerateQuery turns the state into SQL through a
 * QueryGenerator with four element builders. When query security is on and not overridden for the
 * session, Secure makes these paths filter folder types, folders and custom queries by the user's
 * rights.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Security;
using Meldanix.Data.DynamicQuery;
using Meldanix.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Adds folder-specific criteria on top of the keyword container query. Each kind of custom
    /// element is created on first use and kept in a field, so a repeat call updates that one
    /// element instead of appending a second one.
    /// </summary>
    public class FolderQuery : KeywordContainerQuery<FolderQueryState, FolderResults>, ISortableFolderQuery, IQueryHistory, IQueryWithConstraints

    {
        /// <summary>
        /// The generator options start with sorting, security and default sort allowed. Secure is
        /// turned off when signed properties disable query security or the session overrides folder
        /// query security, and Distinct comes from the data source's system properties.
        /// </summary>
        public FolderQuery(Session session) : base(session)
        {
            _session = session;
            GeneratorOptions = QueryGeneratorOptions.AllowSort | QueryGeneratorOptions.Secure | QueryGeneratorOptions.AllowDefaultSort;
            // This is the same condition the Secure getter tests, so the stored false agrees with
            // what the getter would report anyway.
            if (!_session.Authentication.SignedProperties.QuerySecurity || _session.Security.IsFolderQuerySecurityOverridden())
            {
                Secure = false;
            }
            Distinct = SystemProperties.GetSystemProperties(_session.DataSourceName).UseDistinctForDocumentAndFolderQuery;
        }

        /// <summary>
        /// Becomes true once AddCustomQuery has stored a custom query in the state, and stays false
        /// until then.
        /// </summary>
        public bool HasCustomFilter
        {
            get
            {
                return State.CustomQueryItem != null;
            }
        }
        public CustomQuery CustomQuery
        {
            get { return State.CustomQueryItem; }
        }

        /// <summary>
        /// The getter checks the session settings again on every read. Even after base.Secure is
        /// set to true, for example by GetDynamicFoldersForDocument copying another query's value,
        /// it reads false while query security is disabled or overridden.
        /// </summary>
        public override bool Secure
        {
            get
            {
                if (!_session.Authentication.SignedProperties.QuerySecurity || _session.Security.IsFolderQuerySecurityOverridden())
                {
                    return false;
                }
                return base.Secure;
            }
            protected set
            {
                base.Secure = value;
            }
        }

        /// <summary>
        /// The generic Execute already copies Secure onto the results. In secure mode,
        /// ForceRuntimeCheck is set when the state cannot add security keywords to the SQL, so the
        /// results fall back to checking security at run time.
        /// </summary>
        public override FolderResults Execute()
        {
            FolderResults results = Execute<FolderResults>();
            results.Secure = Secure;
            if (Secure)
            {
                results.ForceRuntimeCheck = !State.CanAddSecurityKeywords;
            }
            return results;
        }

        /// <summary>
        /// The default sort and the managed-status folder types are added to this query before
        /// cloning, so the clone carries them. Both helpers return early once their work is in
        /// place, so a second Execute adds nothing twice. checkManagedStatusCriteria can throw
        /// FolderQueryException before anything runs.
        /// </summary>
        public sealed override TcustomResults Execute<TcustomResults>()
        {
            checkDefaultSortCriteria();
            checkManagedStatusCriteria();
            // We have to clone this class before we execute it.  Certain data items get wiped
            // off of it as the query is processed.
            // If a user runs a folder query, then does a sort, we can't count on those fields to be
            // still set on the "this" object.  We need to set this clone as that object, and sort on this secure
            // object that has the item IDs set.
            ISortableFolderQuery tempQuery = this.Clone() as ISortableFolderQuery;
            TcustomResults tempResults = tempQuery.InternalExecute<TcustomResults>();
            // The executed clone is kept on the results so that a later sort reruns the same
            // criteria, which may be gone from this instance by then.
            tempResults.SortableFolderQuery = tempQuery;
            // If we ran the CQ off of our clone, we lost the Secure
            // state.  Set it to the secure state of our own querying
            // to make sure we run runtime security.
            tempResults.Secure = this.Secure;
            return tempResults;
        }

        /// <summary>
        /// Builds the operation with GenerateSQL(true) and returns the count from
        /// FolderDataAccess.GetCount. Unlike Execute, it does not clone the query and does not add
        /// the default sort or the managed-status folder types first.
        /// </summary>
        public long ExecuteCount()
        {
            // Execute a search using the existing folder data service
            Meldanix.Data.Legacy.CompiledOperation opToUse = GenerateSQL(true);
            return new Meldanix.Core.Data.FolderDataAccess(Session).GetCount(opToUse);
        }

        /// <summary>
        /// Reached through the interface from Execute&lt;T&gt;, where it runs on the clone.
        /// State.DisplayItems is passed so the results carry the configured display columns.
        /// </summary>
        TcustomResults ISortableFolderQuery.InternalExecute<TcustomResults>()
        {
            Meldanix.Data.Legacy.CompiledOperation opToUse = GenerateSQL(false);
            // Execute a search using the existing Folder Query data service
            Core.Data.FolderDataAccess folderDataService = new Core.Data.FolderDataAccess(Session);
            TcustomResults tempResults = folderDataService.GetFolderResults<TcustomResults>(opToUse, State.DisplayItems);
            tempResults.Secure = this.Secure;
            return tempResults;
        }

        /// <summary>
        /// A folder query is built from its state by <see cref="GenerateQuery"/>, as a document query is;
        /// building it into a dynamic query is not supported.
        /// </summary>
        public override void GenerateDynamicQuery(DynamicQuery query)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// When AddToHistory is set, every call appends to the query history, so each generation of
        /// SQL records another entry. The builders are added in a fixed order: keywords, records,
        /// custom clauses, then display items.
        /// </summary>
        public override List<Meldanix.Data.ParameterInfo> GenerateQuery(System.Text.StringBuilder queryString)
        {
            if (AddToHistory)
            {
                QueryHistory.Append(Session, this);
            }
            // GeneratorOptions holds the flags chosen in the constructor; Clone copies them so the
            // executed clone generates SQL with the same options.
            QueryGenerator<KeywordTypeContainerDescriptionBuilder> generator = new QueryGenerator<KeywordTypeContainerDescriptionBuilder>(Session, State, this.GeneratorOptions);
            generator.QueryElementBuilders.Add(new KeywordQueryElementBuilder());
            generator.QueryElementBuilders.Add(new RecordQueryElementBuilder());
            generator.QueryElementBuilders.Add(new CustomClauseElementBuilder());
            generator.QueryElementBuilders.Add(new DisplayItemQueryElementBuilder());
            return generator.Generate(queryString);
        }

        /// <summary>
        ///  Given a document id will return a list of static folder ids on which it is filed.
        ///  If this query is secure, the result is filtered for folder types the user cannot access
        ///  and for folders that fail the retrieval security keyword check.
        /// </summary>
        /// <param name="documentId">document id</param>
        /// <returns>list of folder ids containing the document</returns>
        public Meldanix.Core.FolderList GetStaticFoldersForDocument(long documentId)
        {
            // In secure mode the result is rebuilt from scratch with only the folders that pass
            // both checks. Otherwise the data access list is returned as it is.
            Meldanix.Core.FolderList fullResult = new Meldanix.Core.FolderList();

            Meldanix.Core.Data.FolderDataAccess folderDataService = new Meldanix.Core.Data.FolderDataAccess(Session);
            Meldanix.Core.FolderList foldersByDocumentId = folderDataService.GetStaticFoldersForDocument(documentId);

            if (Secure)
            {
                foreach (Folder folder in foldersByDocumentId)
                {
                    // A folder is dropped when its type is missing from the session-filtered type
                    // list, and otherwise when it fails the retrieval security keyword check. The
                    // keyword check runs only for folders whose type is visible to the user.
                    bool mustPrune = false;

                    // Filter out any folder that the user does not have the rights to retrieve.
                    if (FolderType.GetFolderTypes(Session).Find(folder.FolderTypeID) == null)
                    {
                        mustPrune = true;
                    }
                    else
                    {
                        // Filter out any folders that fail the retrieval security keyword check.
                        if (!SecurityManager.GetSecurityManager(Session).CheckRetrievalSecurityKeywordsOnFolder(folder, true))
                        {
                            mustPrune = true;
                        }
                    }

                    if (!mustPrune)
                    {
                        fullResult.Add(folder);
                    }
                }
            }
            else
            {
                // The list from FolderDataAccess is returned directly, with no copy and no
                // filtering.
                fullResult = foldersByDocumentId;
            }

            return fullResult;
        }

        /// <summary>
        /// Get dynamic folders for a document. This uses properties from the document and runs a new folder query containing the
        /// configured relationship between dynamic folder types and document types to find the matches.
        /// </summary>
        /// <param name="document">Document to search for dynamic folders</param>
        /// <returns>List of folder ids found dynamically for this document. The list may be filtered for rights and runtime security.</returns>
        public Meldanix.Core.FolderList GetDynamicFoldersForDocument(Document document)
        {
            Meldanix.Core.FolderList results = new Meldanix.Core.FolderList();
            // Get the dynamic item type cache for the current datasource.
            var dynamicItemCache = DynamicItemTypeFolderTypeCache.GetDynamicItemTypeFolderTypeCache(Session.DataSourceName);
            // These are the folder type IDs configured as dynamic for this document, taken from
            // the data source's cached relationships.
            var folderTypeIdsForDocument = dynamicItemCache.GetDynamicFolderTypesForDocument(document);
            // Secure uses the types the session's user may access; otherwise every folder type of
            // the data source is used. A configured type that is missing from this list is skipped
            // below.
            var folderTypes = Secure ? Meldanix.Core.FolderType.GetFolderTypes(this.Session) : Meldanix.Core.FolderType.GetFolderTypes(Session.DataSourceName);

            // Perform a new folder query with the same security as this query.
            FolderQuery folderQuery = new FolderQuery(this.Session);
            // The helper query shares this query's Secure flag. Its own getter still re-checks the
            // session, so it cannot become more secure than the session allows.
            folderQuery.Secure = this.Secure;

            foreach (long folderTypeId in folderTypeIdsForDocument)
            {
                var folderType = folderTypes.Find(folderTypeId);
                if (folderType != null)
                {
                    // Find the match between the content type of the document and the properties we configured we should match on.
                    var itemTypeId = document.DocumentTypeID;

                    // For folder types whose content type is a document type group, relationships
                    // are looked up by the document's type group instead of its document type.
                    if (folderType.IsContentTypeDynamicDocumentTypeGroup)
                    {
                        itemTypeId = document.DocumentTypeGroupID;
                    }

                    var keywordTypesToMatch = folderType.GetDynamicKeywordRelationsForItemType(itemTypeId);
                    var dynamicKeywordTypes = new Meldanix.Common.Core.Keywords.KeywordTypeList();
                    // Tracks whether the document has at least one keyword of the related types. A
                    // folder type whose related keywords are all absent on the document is not
                    // searched at all.
                    bool hasAddedCheck = false;
                    foreach (var keywordTypeId in keywordTypesToMatch)
                    {
                        dynamicKeywordTypes.Add(Meldanix.Common.Core.Keywords.KeywordType.FromID(Session.DataSourceName, keywordTypeId));
                    }

                    // Add the document's keywords of the related keyword types to the query.
                    foreach (var keyword in document.GetKeywordsOfType(dynamicKeywordTypes))
                    {
                        // Keywords from every matching folder type accumulate on the single
                        // folderQuery with the Or relation, and that one query is then run across
                        // all the folder types that were added.
                        folderQuery.AddKeyword(keyword, Meldanix.Keywords.KeywordOperator.Equals, Meldanix.Keywords.KeywordRelation.Or);
                        hasAddedCheck = true;
                    }

                    // If we have actual keywords we check for, add the folder type so we find it below.
                    if (hasAddedCheck)
                    {
                        // Avoids adding the same folder type twice. AddFolderType(FolderType)
                        // still runs its secure-mode rights checks and can throw.
                        if (folderQuery.State.KeywordTypeContainers == null || !folderQuery.State.KeywordTypeContainers.Contains(folderType))
                        {
                            folderQuery.AddFolderType(folderType);
                        }
                    }
                }
            }
            // If no folder type was added, nothing is executed and an empty list is returned.
            if (folderQuery.State.KeywordTypeContainers != null && folderQuery.State.KeywordTypeContainers.Count > 0)
            {
                // Execute the results created above, which will show us which folders this document matches
                using (FolderResults dynamicFolderResults = folderQuery.Execute())
                {
                    // The results object is disposed by the using block once every matching folder
                    // has been copied into the returned list.
                    while (dynamicFolderResults.MoveNext())
                    {
                        results.Add(dynamicFolderResults.Current);
                    }
                }
            }
            return results;
        }

        public void AddDocument(Document doc)
        {
            AddDocument(doc.ID);
        }

        /// <summary>
        /// There is only one document element. A later call replaces its ID, so AddDocument(5)
        /// followed by AddDocument(9) filters on document 9 only.
        /// </summary>
        public void AddDocument(long documentID)
        {
            if (_documentElement == null)
            {
                _documentElement = new DocumentFolderQueryElement();
                State.CustomElements.Add(_documentElement);
            }
            _documentElement.DocumentID = documentID;
        }

        /// <summary>
        /// The ID is looked up among all folder types of the data source, and an unknown ID throws.
        /// User rights are checked afterwards, in AddFolderType(FolderType), when Secure is set.
        /// </summary>
        public void AddFolderType(long id)
        {
            FolderType folderType = FolderType.GetFolderTypes(Session.DataSourceName).Find(id);
            if (folderType == null)
            {
                throw new ArgumentException(String.Format("Invalid folder type ID ({0}) specified", id), "id");
            }

            AddFolderType(folderType);
        }

        /// <summary>
        /// Looks the type up by name among all folder types of the data source and throws for an
        /// unknown name. Rights are checked as in the ID overload.
        /// </summary>
        public void AddFolderType(string name)
        {
            FolderType folderType = FolderType.GetFolderTypes(Session.DataSourceName).Find(name);
            if (folderType == null)
            {
                throw new ArgumentException(String.Format("Invalid folder type name ({0}) specified", name), "name");
            }
            AddFolderType(folderType);
        }

        /// <summary>
        /// In secure mode the user needs the RetrieveFolder privilege (with overrides), and the
        /// type must appear in the session-filtered list; otherwise this throws. There is no
        /// duplicate check here, so callers such as GetDynamicFoldersForDocument test Contains
        /// themselves.
        /// </summary>
        public void AddFolderType(FolderType folderType)
        {
            Common.Guard.VerifyArgumentNotNull(folderType, "FolderType");
            if (Secure)
            {
                //Check to ensure that the user has search privileges on this folder
                if (!User.AccessPermissionsWithOverrides(this.Session, ClientPrivilege.RetrieveFolder))
                {
                    throw new InvalidOperationException("User does not have rights to Retrieve/View folders.");
                }

                //Ensure that the user has all folder type rights since we need it for building the query.
                if (FolderType.GetFolderTypes(Session).Find(folderType.ID) == null)
                {
                    throw new ArgumentException("User does not have rights to the specified folder type", "folderType");
                }
            }
            State.KeywordTypeContainers.Add(folderType);
        }

        /// <summary>
        /// Resolves the ID among all custom queries of the data source and throws if it is not
        /// found. The overload taking a CustomQuery decides whether the query is added.
        /// </summary>
        public bool AddCustomQuery(long id)
        {
            CustomQuery query = CustomQuery.GetCustomQueries(Session.DataSourceName).Find(id);
            if (query == null)
            {
                throw new ArgumentException(String.Format("Invalid custom query ID ({0}) specified", id), "id");
            }
            return AddCustomQuery(query);
        }

        public bool AddCustomQuery(string name)
        {
            CustomQuery query = CustomQuery.GetCustomQueries(Session.DataSourceName).Find(name);
            if (query == null)
            {
                throw new ArgumentException(String.Format("Invalid custom query name ({0}) specified", name), "name");
            }
            return AddCustomQuery(query);
        }

        /// <summary>
        /// Returns false when a secure user cannot see the query or when the query yields no folder
        /// types. It throws when a custom query is already set or when the query's type does not
        /// search folders.
        /// </summary>
        public bool AddCustomQuery(CustomQuery query)
        {
            Common.Guard.VerifyArgumentNotNull(query, "CustomQuery");

            _isCQ = true;
            _iconID = query.IconID;

            // Only one custom query per folder query is allowed; the message names both the
            // existing query and the rejected one.
            if (State.CustomQueryItem != null)
            {
                throw new ArgumentException(
                    String.Format("Cannot add custom query {0} to document query; The custom query {1} has already been added.",
                        query.Name, State.CustomQueryItem.Name));
            }

            // The visibility check fetches the session-filtered custom queries and looks the query
            // up by ID. On a miss it writes a trace entry and returns false without touching the
            // state.
            if (Secure)
            {
                // Check if the user can see this custom query, and don't run it otherwise.
                CustomQueryList listOfQueriesWithThisName = CustomQuery.GetCustomQueries(this.Session, CustomQuery.AllCustomQueriesCallbackDelegate);
                // If we don't have a value, do not query.

                if (listOfQueriesWithThisName.Find(query.ID) == null)
                {
                    TraceLogWriter.Write(
                        string.Format("Custom Query '{0}' ({1}) cannot be added to the folder query; user '{2}' lacks privileges.", query.Name, query.ID, this.Session.User.Name)
                    );
                    return false;
                }
            }

            // The query is stored before its folder types are resolved, so it stays set even when
            // the method then returns false for zero types or throws for a non-folder type.
            State.CustomQueryItem = query;

            switch (query.Type)
            {
                case CustomQueryType.NestedAndRegularFolderQuery:
                case CustomQueryType.FolderQuery:
                    FolderTypeList folderTypes = new FolderTypeList() ;
                    // Secure asks the custom query only for the folder types the session's user
                    // may access.
                    if (Secure)
                    {
                        folderTypes = query.GetFolderTypes(Session);
                    }
                    else
                    {
                        folderTypes = query.GetFolderTypes();
                    }
                    // If no folder types are available, the method returns false and adds no
                    // folder types, sort or display settings.
                    if (folderTypes.Count == 0)
                    {
                        return false;
                    }

                    foreach (FolderType type in folderTypes)
                    {
                        // Each type goes through AddFolderType(FolderType), so in secure mode the
                        // privilege checks can still throw here.
                        AddFolderType(type);
                    }
                    break;
                default:
                    throw new ArgumentException(
                        String.Format("Cannot add custom query {0} ({1}) to folder query; this custom query does not search folders.",
                            query.Name, query.ID));
            }

            // Set the sort order using the custom query's sort order settings if no sort criteria already exist.
            if (getSortItemCount() == 0)
            {
                // Sort tokens apply only when no sort items exist yet, for example when no parent
                // folder sort was added first. Keyword tokens and folder-specific columns are
                // added; any other column is logged and skipped.
                foreach (CustomQueryToken sortToken in query.GetSortTokens())
                {
                    if (sortToken.IsKeyword() || QueryDisplayItem.IsFolderSpecificColumn(QueryDisplayItem.AttributeFromName(sortToken.Field2)))
                    {
                        AddSortAttribute(sortToken);
                    }
                    else
                    {
                        TraceLogWriter.Write(string.Format("Sort Column '{0}' that does not work with folders has been configured for Custom Query '{1}' ({2}).", sortToken.Field2, query.Name, query.ID));
                    }
                }
            }

            // Set the display order using the custom query's column information if there are no current display items set for the query.
            if (getDisplayItemCount() == 0)
            {
                // The same rule applies to display columns: they are taken only when no display
                // items are set, and columns that do not apply to folders are traced and left out.
                foreach (CustomQueryToken displayToken in query.GetDisplayTokens(Session))
                {
                    if (displayToken.IsKeyword() || QueryDisplayItem.IsFolderSpecificColumn(QueryDisplayItem.AttributeFromName(displayToken.Field2)))
                    {
                        AddDisplayAttribute(displayToken);
                    }
                    else
                    {
                        TraceLogWriter.Write(string.Format("Display Column '{0}' that does not work with folders has been configured for Custom Query '{1}' ({2}).", displayToken.Field2, query.Name, query.ID));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing when no custom query has been added, because the column settings are saved
        /// on the custom query.
        /// </summary>
        public void SaveDisplayColumns(Session session, long sequenceNum, long width, long groupSequenceNum)
        {
            // Only stores sequence number, width, and group sequence number
            if (null != State.CustomQueryItem)
            {
                State.CustomQueryItem.SaveUserColumns(session, sequenceNum, width, groupSequenceNum);
            }
        }

        /// <summary>
        /// Marks the folder filter flags in state as dynamic, then builds one
        /// DynamicFolderQueryElement for each reference relationship of the folder's type that
        /// yields any keyword values or records. Each call replaces the "DynamicFolderItems" state
        /// item.
        /// </summary>
        internal void AddReferenceFolder(Folder folder)
        {
            Common.Guard.VerifyArgumentNotNull(folder, "referenceFolder");

            // Assume this query is dynamic
            Core.DocumentQuery.FolderFilterFlags flags = State.GetItem<Core.DocumentQuery.FolderFilterFlags>("folderflags");
            flags = Common.FlagUtility.SetFlag(flags, Core.DocumentQuery.FolderFilterFlags.Dynamic, true);
            State.SetItem<Core.DocumentQuery.FolderFilterFlags>("folderflags", flags);

            // For each referenced folder type configured dynamically, construct the necessary query sub-items...

            List<Core.DynamicFolderQueryElement> dynamicFolderItems = new List<Core.DynamicFolderQueryElement>();

            // In secure mode a related folder type is skipped when it is not in the
            // session-filtered list, or when the user lacks the Retrieve folder type privilege on
            // it.
            foreach (FolderTypeRelationship referenceRelationship in folder.FolderType.ReferenceFolderTypeRelationships)
            {
                // security check
                if (Secure)
                {
                    //Does this user have rights to work with this folder type or has overrides
                    if (FolderType.GetFolderTypes(Session).Find(referenceRelationship.FolderType.ID) == null)
                    {
                        continue;
                    }
                    else if (!User.GetFolderTypePrivileges(Session, Meldanix.Foldering.FolderPrivilege.Retrieve, referenceRelationship.FolderType.ID))
                    {
                        continue;
                    }
                }

                // query the relationship keywords on the folderType, and the values on the folder param
                HashSet<Meldanix.Common.Core.Keywords.KeywordRecordType> keywordRecordTypes = new HashSet<Meldanix.Common.Core.Keywords.KeywordRecordType>();
                Meldanix.Common.Core.Keywords.KeywordTypeList dynamicKeywords = new Meldanix.Common.Core.Keywords.KeywordTypeList();

                foreach (KeywordType keywordType in referenceRelationship.KeywordTypes)
                {
                    // Keyword types that sit in the same keyword record type on both folder types,
                    // where that record type is MultiType, are matched as records. All other
                    // keyword types are matched as single keywords.
                    if (CoreUtility.IsKeywordTypeInSameKeywordRecordTypeOnBothKeywordContainers(folder.FolderType, referenceRelationship.FolderType, keywordType))
                    {
                        Meldanix.Keywords.IKeywordRecordType iKeywordRecordType;
                        if (Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(referenceRelationship.FolderType, keywordType, out iKeywordRecordType))
                        {
                            if (iKeywordRecordType.Type == Meldanix.Keywords.KeywordStorageType.MultiType) // is a record
                            {
                                Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType = (Meldanix.Common.Core.Keywords.KeywordRecordType)iKeywordRecordType;
                                if (!keywordRecordTypes.Contains(keywordRecordType))
                                {
                                    keywordRecordTypes.Add(keywordRecordType);
                                }

                                dynamicKeywords.Add(keywordType);
                            }
                        }
                    }
                }

                // Record values are read from the given folder for the collected record types,
                // limited to the keyword types gathered in dynamicKeywords.
                HashSet<QueryRecord> records = BuildQueryRecordsForKeywordRecordTypes(folder, keywordRecordTypes, dynamicKeywords);

                // The list is cloned so that removing the record-matched types does not change the
                // relationship's own list. For example, with relationship types {A, B, C} where B
                // and C form a multi-instance record, folderKeywords becomes {A} and only A's
                // values become plain keywords.
                var folderKeywords = (Meldanix.Common.Core.Keywords.KeywordTypeList)referenceRelationship.KeywordTypes.Clone();
                foreach (KeywordType keywordType in dynamicKeywords)
                {
                    folderKeywords.Remove(keywordType);
                }

                HashSet<Meldanix.Common.Core.Keywords.Keyword> keywords = new HashSet<Meldanix.Common.Core.Keywords.Keyword>();
                // The HashSet keeps each keyword value from the folder only once.
                foreach (Meldanix.Common.Core.Keywords.Keyword keyword in folder.GetKeywordsOfType(folderKeywords))
                {
                    if (!keywords.Contains(keyword))
                    {
                        keywords.Add(keyword);
                    }
                }


                // add the dynamic folder item to the config array'ed item
                if ((keywords.Count > 0) || (records.Count > 0))
                {
                    // A relationship is added only when the folder supplied at least one keyword
                    // or one record. Relationships with nothing to match on are dropped.
                    dynamicFolderItems.Add(new DynamicFolderQueryElement(Meldanix.Keywords.KeyQueryType.StandardKeywordQuery, referenceRelationship.FolderType, null, keywords, records, null));
                }
            }

            State.SetItem<List<Core.DynamicFolderQueryElement>>("DynamicFolderItems", dynamicFolderItems);
        }

        public void AddParentFolderID(long parentFolderID)
        {
            // Negative IDs are rejected here; zero passes this check and goes on to the folder
            // lookup.
            if (parentFolderID < 0)
            {
                throw new ArgumentException(String.Format("Invalid parent folder ID ({0}) specified. Value cannot be negative.", parentFolderID), "parentFolderID");
            }

            Core.Folder parentFolder = null;

            // ignore security checks for finding the parent folder id as it really doesn't impact query directly, just filters
            using (this.Session.Security.OverrideFolderQuerySecurityChecks())
            {
                // The parent folder is loaded with folder query security checks overridden. The
                // override ends when the using block disposes it, before the parent element is
                // configured.
                parentFolder = Folder.FromID(this.Session, parentFolderID);
            }

            AddParentFolder(parentFolder);
        }

        /// <summary>
        /// There is one parent element, so a later call replaces the parent ID. The sort criteria
        /// for the parent's child order are added again on every call.
        /// </summary>
        public void AddParentFolder(Folder parentFolder)
        {
            Common.Guard.VerifyArgumentNotNull(parentFolder, "parentFolder");

            if (_parentIdElement == null)
            {
                _parentIdElement = new FolderParentIDElement();
                _parentIdElement.Session = this.Session;
                State.CustomElements.Add(_parentIdElement);
            }

            _parentIdElement.ParentFolderID = parentFolder.ID;

            addParentFolderSortCriteria(parentFolder);
        }

        /// <summary>
        /// Maps the parent type's child folder order to sort criteria; Default and any unlisted
        /// value sort by name ascending. None turns off both sort flags, which makes
        /// checkDefaultSortCriteria skip, until ClearSort or ClearSortAndDisplay turn them back on.
        /// </summary>
        private void addParentFolderSortCriteria(Folder parentFolder)
        {
            Common.Guard.VerifyArgumentNotNull(parentFolder, "parentFolder");

            FolderType.ChildFolderOrder order = parentFolder.FolderType.ChildFolderSortOrder;
            switch (order)
            {
                case FolderType.ChildFolderOrder.Default:
                default:
                    // Default is sorted by name
                    AddSortAttribute(DisplayItemAttribute.FolderName, DisplayItemOrder.Ascending);
                    break;
                case FolderType.ChildFolderOrder.None:
                    //Explicitly configured as no sorting
                    this.AllowSort = false;             //Disallow users beginning a sort
                    this.AllowDefaultSort = false;      //Prevent default sort
                    break;
                case FolderType.ChildFolderOrder.CreationDateDescending:
                    AddSortAttribute(DisplayItemAttribute.FolderOnBaseDate, DisplayItemOrder.Descending);
                    break;
                case FolderType.ChildFolderOrder.CreationDateAscending:
                    AddSortAttribute(DisplayItemAttribute.FolderOnBaseDate, DisplayItemOrder.Ascending);
                    break;
                case FolderType.ChildFolderOrder.ModificationDateAscending:
                    AddSortAttribute(DisplayItemAttribute.FolderCreateDateTime, DisplayItemOrder.Ascending);
                    break;
                case FolderType.ChildFolderOrder.NameDescending:
                    AddSortAttribute(DisplayItemAttribute.FolderName, DisplayItemOrder.Descending);
                    break;
                case FolderType.ChildFolderOrder.KeywordAscending:
                    // Keyword orders also add the parent's configured child folder types, because
                    // keyword sorting needs those types in the query.
                    addParentFolderSortByKeywordCriteria(parentFolder.FolderType, DisplayItemOrder.Ascending);
                    break;
                case FolderType.ChildFolderOrder.KeywordDescending:
                    addParentFolderSortByKeywordCriteria(parentFolder.FolderType, DisplayItemOrder.Descending);
                    break;
            }

            // Secure child folder queries always use distinct results. The user group folder type
            // privileges flag is stored in state and later handed to FolderQueryElement by
            // CreatePrimaryQueryElement.
            if (Secure)
            {
                // Mark the query results as distinct for secure child folder queries.
                this.Distinct = true;

                // Apply user group folder type privileges unless the child folders are sorted by keyword.
                if (parentFolder.FolderType.ChildFolderSortOrder != FolderType.ChildFolderOrder.KeywordAscending &&
                    parentFolder.FolderType.ChildFolderSortOrder != FolderType.ChildFolderOrder.KeywordDescending)
                {
                    this.State.ApplyUserGroupFolderTypePrivileges = true;
                }
            }
        }

        /// <summary>
        /// The session-filtered types are fetched even when the query is not secure, but they are
        /// only consulted when Secure is set. For example, if a parent allows child types X and Y
        /// and a secure user sees only X, then X is added along with the keyword sorts; if the user
        /// sees neither, no type and no sort is added.
        /// </summary>
        private void addParentFolderSortByKeywordCriteria(FolderType parentFolderType, DisplayItemOrder order)
        {
            FolderTypeList types = FolderType.GetFolderTypes(this.Session);
            bool folderTypeFound = false;
            foreach (FolderType folderType in parentFolderType.GetConfiguredChildFolderTypes())
            {
                if (Secure && !types.Contains(folderType))
                {
                    continue;
                }

                AddFolderType(folderType);
                folderTypeFound = true;
            }

            if (folderTypeFound)
            {
                foreach (FolderTypeKeywordOrder keywordOrder in parentFolderType.GetFolderTypeKeywordOrderList())
                {
                    AddSortKeywordType(keywordOrder.KeywordTypeID, order);
                }
            }
        }

        /// <summary>
        /// Ranges accumulate on a single element. No order or sign check is made here; AddRange
        /// receives the values exactly as given.
        /// </summary>
        public void AddIDRange(long startID, long endID)
        {
            if (_rangeElement == null)
            {
                _rangeElement = new FolderIDRangeElement();
                State.CustomElements.Add(_rangeElement);
            }
            _rangeElement.AddRange(startID, endID);
        }

        /// <summary>
        /// A fully open range is rejected, as is an end before the start. For example, MinValue to
        /// MaxValue throws, MinValue to a specific day passes as an open start, and equal dates
        /// pass. A later call overwrites both values, which CreatePrimaryQueryElement reads.
        /// </summary>
        public void AddStartAndEndDate(DateTime startDate, DateTime endDate)
        {
            if (startDate.Ticks == DateTime.MinValue.Ticks && endDate.Ticks == DateTime.MaxValue.Ticks)
            {
                throw new ArgumentException("Either the start date or the end date must be a specific value");
            }
            if (endDate < startDate)
            {
                throw new ArgumentException("End date must be greater than or equal to start date");
            }

            State.StartDate = startDate;
            State.EndDate = endDate;
        }

        /// <summary>
        /// Uses the same checks as AddStartAndEndDate, but each range is appended to one
        /// DateRangeQueryElement instead of overwriting state. It returns true whenever it does not
        /// throw.
        /// </summary>
        public bool AddDateRange(DateTime startDate, DateTime endDate)
        {
            if (startDate.Ticks == DateTime.MinValue.Ticks && endDate.Ticks == DateTime.MaxValue.Ticks)
            {
                throw new ArgumentException("Either the start date or the end date must be a specific value");
            }
            if (endDate < startDate)
            {
                throw new ArgumentException("End date must be greater than or equal to start date");
            }

            DateRange range = new DateRange(startDate, endDate);

            if (_dateRangeElement == null)
            {
                _dateRangeElement = new DateRangeQueryElement(Session.DataSourceName, DateRangeQueryElement.DateRangeQueryType.Folder);
                State.CustomElements.Add(_dateRangeElement);
            }

            _dateRangeElement.DateRanges.Add(range);
            return true;
        }

        /// <summary>
        /// A null or empty filter is ignored, keeping any earlier name. Otherwise the single name
        /// element's filter is replaced.
        /// </summary>
        public void AddFolderName(string filter)
        {
            if (!StringUtils.IsNullOrEmpty(filter))
            {
                if (_folderNameElement == null)
                {
                    _folderNameElement = new FolderNameElement(_session);
                    State.CustomElements.Add(_folderNameElement);
                }
                _folderNameElement.Name = filter;
            }
        }

        /// <summary>
        /// Only a value that is exactly one defined member of the enumeration is accepted. A
        /// combined value that is not itself a defined member, or an undefined number, throws.
        /// </summary>
        public void AddManagedStatus(Meldanix.Foldering.FolderManagedStatus managedStatus)
        {
            bool isValid = false;
            foreach (Meldanix.Foldering.FolderManagedStatus managedStatusValue in Enum.GetValues(typeof(Meldanix.Foldering.FolderManagedStatus)))
            {
                if (managedStatusValue == managedStatus)
                {
                    isValid = true;
                    break;
                }
            }

            if (!isValid)
            {
                throw new ArgumentException("managedStatus must be a single value from the FolderManagedStatus enumeration; no combinations are allowed.");
            }

            if (_folderManagedStatusElement == null)
            {
                _folderManagedStatusElement = new FolderManagedStatusElement();
                _folderManagedStatusElement.Session = this.Session;
                State.CustomElements.Add(_folderManagedStatusElement);
            }

            _folderManagedStatusElement.ManagedStatus = managedStatus;
        }

        /// <summary>
        /// Skipped when sorting or default sorting is disallowed, when sort items already exist, or
        /// when a primary element is set. Because the sort is added to this query, a later Execute
        /// finds the count above zero and adds nothing.
        /// </summary>
        private void checkDefaultSortCriteria()
        {
            if (!AllowSort || !AllowDefaultSort || getSortItemCount() > 0 || State.PrimaryElement != null)
            {
                return;
            }

            // A custom query that sorts by folder type gets folder type ascending; every other
            // case gets folder name ascending.
            if (State.CustomQueryItem != null && State.CustomQueryItem.SortByFolderType)
            {
                AddSortAttribute(DisplayItemAttribute.FolderType, DisplayItemOrder.Ascending);
            }
            else
            {
                AddSortAttribute(DisplayItemAttribute.FolderName, DisplayItemOrder.Ascending);
            }
        }

        /// <summary>
        /// Acts only when a managed status was added and no folder types were given. It then adds
        /// every records-managed folder type, taken from the session-filtered list when Secure is
        /// set.
        /// </summary>
        private void checkManagedStatusCriteria()
        {
            if (_folderManagedStatusElement == null)
            {
                return;
            }

            if (State.KeywordTypeContainers.Count > 0)
            {
                // Folder types already provided, assume the user knows what they are doing
                return;
            }

            FolderTypeList folderTypes;
            if (Secure)
            {
                folderTypes = FolderType.GetFolderTypes(this.Session);
            }
            else
            {
                folderTypes = FolderType.GetFolderTypes(this.Session.DataSourceName);
            }
            bool foundManageableFolderTypes = false;
            foreach (FolderType folderType in folderTypes)
            {
                if (folderType.IsContentTypeRecordsManaged)
                {
                    AddFolderType(folderType);
                    if (!foundManageableFolderTypes)
                    {
                        foundManageableFolderTypes = true;
                    }
                }
            }

            // The query cannot run with a managed status but no records-managed folder type, so
            // this throws FolderQueryException before execution.
            if (!foundManageableFolderTypes)
            {
                throw new FolderQueryException();
            }
        }


        /// <summary>
        /// Sets the _queryName member with the details of the query.
        /// </summary>
        private void generateQueryName()
        {
            // The name is either the custom query's localized name or the folder type names joined
            // by ", ", followed by " - Type: Value" for each query keyword and record keyword. For
            // example, types Case and Claim with keyword Account = 42 give "Case, Claim - Account:
            // 42".
            System.Text.StringBuilder name = new System.Text.StringBuilder(128);

            // Get the folder type names that are searched
            if (null != State.CustomQueryItem)
            {
                name.Append(State.CustomQueryItem.NameLocalized);
            }
            else
            {
                foreach (Meldanix.Keywords.IKeywordTypeContainer o in State.KeywordTypeContainers)
                {
                    if (name.Length > 0)
                    {
                        name.Append(", "); // There is more than one folder type
                    }
                    // Containers that are folder types use their localized name; any other
                    // container falls back to its plain Name.
                    var folderType = o as FolderType;
                    if (folderType != null)
                    {
                        name.Append(folderType.NameLocalized);
                    }
                    else
                    {
                        name.Append(o.Name);
                    }
                }
            }

            //append query keyword types
            foreach (QueryKeyword qKey in QueryKeywords)
            {
                name.Append(" - ").Append(qKey.Keyword.KeywordType.GetLocalizedName()).Append(": ").Append(qKey.Keyword.Value);
            }

            //append query record types
            foreach (QueryRecord qRec in QueryRecords)
            {
                foreach (QueryKeyword rKey in qRec.Keywords)
                {
                    name.Append(" - ").Append(rKey.Keyword.KeywordType.GetLocalizedName()).Append(": ").Append(rKey.Keyword.Value);
                }
            }
            _queryName = name.ToString();
        }

        public override void RequireKeywordType(Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void RequireKeywordType(long id)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void RequireKeywordType(string name)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        internal override Meldanix.Keywords.KeyQueryType KeywordQueryType
        {
            // Folder queries always report the standard keyword query type.
            get { return Meldanix.Keywords.KeyQueryType.StandardKeywordQuery; }
        }

        public override void Clear()
        {
            // The cached element fields must be nulled, because the Add methods only append a new
            // element to State.CustomElements while their field is null.
            base.Clear();
            // The managed-status element is reset here, like the other cached elements.
            _folderManagedStatusElement = null;
            _folderNameElement = null;
            _dateRangeElement = null;
            _rangeElement = null;
            _parentIdElement = null;
            _documentElement = null;
            // The name, the custom query flag and the icon ID also go back to their field
            // defaults.
            _queryName = String.Empty;
            _isCQ = false;
            _iconID = 0;
        }

        /// <summary>
        /// Undoes the ChildFolderOrder.None setting from addParentFolderSortCriteria, so default
        /// sorting applies again on the next Execute.
        /// </summary>
        public override void ClearSort()
        {
            // re-allow the query for future queries
            this.AllowSort = true;
            this.AllowDefaultSort = true;
            base.ClearSort();
        }

        /// <summary>
        /// Re-enables both sort flags for the same reason as ClearSort before clearing sort and
        /// display items.
        /// </summary>
        public override void ClearSortAndDisplay()
        {
            // re-allow the query for future queries
            this.AllowSort = true;
            this.AllowDefaultSort = true;
            base.ClearSortAndDisplay();
        }

        /// <summary>
        /// Execute relies on this clone carrying the document, parent and ID range elements plus
        /// the generator options into InternalExecute.
        /// </summary>
        public override object Clone()
        {
            FolderQuery clone = base.Clone() as FolderQuery;
            clone._documentElement = cloneIfNotNull(_documentElement);
            clone._parentIdElement = cloneIfNotNull(_parentIdElement);
            clone._rangeElement = cloneIfNotNull(_rangeElement);
            clone.GeneratorOptions = this.GeneratorOptions;
            return clone;
        }

        /// <summary>
        /// Auto generates the query name.
        /// </summary>
        public void AutoName()
        {
            generateQueryName();
        }

        /// <summary>
        /// Each field caches the one element of its kind added to State.CustomElements. Each is
        /// null until the first matching Add call and again after Clear.
        /// </summary>
        private DocumentFolderQueryElement _documentElement = null;
        private FolderIDRangeElement _rangeElement = null;
        private FolderParentIDElement _parentIdElement = null;
        private DateRangeQueryElement _dateRangeElement = null;
        private FolderNameElement _folderNameElement = null;
        private FolderManagedStatusElement _folderManagedStatusElement;

        /// <summary>
        /// A name for this query.
        /// </summary>
        public string Name
        {
            get { return _queryName; }
            set { _queryName = value; }
        }

        /// <summary>
        /// Set by AutoName or the Name setter, and emptied by Clear.
        /// </summary>
        private string _queryName = String.Empty;

        /// <summary>
        /// The type of query this object represents.
        /// </summary>
        public Meldanix.Keywords.KeyQueryType QueryType
        {
            get { return State.QueryType; }
        }

        /// <summary>
        /// Whether this query is for a custom query search or not.
        /// </summary>
        public bool IsCQ
        {
            get { return _isCQ; }
            private set { _isCQ = value; }
        }
        /// <summary>
        /// Set by AddCustomQuery and reset by Clear.
        /// </summary>
        private bool _isCQ = false;

        /// <summary>
        /// The icon ID of the custom query.
        /// </summary>
        public long IconID
        {
            get { return _iconID; }
            private set { _iconID = value; }
        }
        /// <summary>
        /// Holds the icon of the last custom query passed to AddCustomQuery; Clear sets it back to
        /// 0.
        /// </summary>
        private long _iconID = 0;

        /// <summary>
        /// Holds the session passed to the constructor; used by the constructor, the Secure getter
        /// and AddFolderName.
        /// </summary>
        private Session _session = null;
    }


    /// <summary>
    /// A plain list type for FolderQuery, with no behavior of its own.
    /// </summary>
    public class FolderQueryList : System.Collections.Generic.List<FolderQuery>
    {
        public FolderQueryList() : base() { }
    }

    #region FolderQueryState
    /// <summary>
    /// Keeps folder-specific values in the state's keyed item store and passes them into
    /// FolderQueryElement when the primary element is built.
    /// </summary>
    public class FolderQueryState : QueryState
    {
        public FolderQueryState()
        {
            QueryType = Keywords.KeyQueryType.StandardKeywordQuery;
        }

        /// <summary>
        /// Written by addParentFolderSortCriteria for secure child folder queries and read only in
        /// CreatePrimaryQueryElement.
        /// </summary>
        internal bool ApplyUserGroupFolderTypePrivileges
        {
            private get { return GetItem<bool>("applyUserGroupFolderTypePrivileges"); }
            set { SetItem<bool>("applyUserGroupFolderTypePrivileges", value); }
        }

        internal long? ParentFolderID
        {
            get { return GetItem<long?>("ParentFolderID"); }
            set { SetItem<long?>("ParentFolderID", value); }
        }

        /// <summary>
        /// StartDate and EndDate are written together by AddStartAndEndDate and read privately when
        /// the primary element is built.
        /// </summary>
        internal DateTime? StartDate
        {
            private get { return GetItem<DateTime?>("startDate"); }
            set { SetItem<DateTime?>("startDate", value); }
        }

        internal DateTime? EndDate
        {
            private get { return GetItem<DateTime?>("endDate"); }
            set { SetItem<DateTime?>("endDate", value); }
        }

        /// <summary>
        /// The list is read through GetItemList under the "IDRanges" key.
        /// </summary>
        internal System.Collections.Generic.IList<IDRange> IDRanges
        {
            get { return GetItemList<IDRange>("IDRanges"); }
        }

        /// <summary>
        /// Combines the folder and keyword types from the clause description with this state's
        /// privilege flag and date bounds to build the primary folder element.
        /// </summary>
        public override IQueryElement CreatePrimaryQueryElement(Session session, QueryClauseDescription qcd)
        {
            return new FolderQueryElement()
            {
                Session = session,
                ApplyUserGroupFolderTypePrivileges = this.ApplyUserGroupFolderTypePrivileges,
                FolderTypeList = qcd.KeywordTypeContainers,
                KeywordTypeList = qcd.KeywordTypes,
                StartDate = this.StartDate,
                EndDate = this.EndDate
            };
        }
    }
    #endregion
}
