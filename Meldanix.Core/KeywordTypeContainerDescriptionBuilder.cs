using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Builds query clause descriptions for document and folder queries
    /// </summary>
    /// <remarks>Object lifetime: Created and destroyed in per query lifetime 
    /// with possible reuse between sub queries to build in generation step.
    /// Possible multiple calls to AddClauses during generation step.
    /// </remarks>
    internal class KeywordTypeContainerDescriptionBuilder : QueryClauseDescriptionBuilder
    {
        #region Data

        /// <summary>
        /// Child builders run in insertion order in AddClauses, AddToClauseDictionaryKey and
        /// AddToNewDescription, so the order they are added in Initialize is the order they
        /// contribute clauses and key parts.
        /// </summary>
        private List<QueryClauseDescriptionBuilder> _childBuilders = new List<QueryClauseDescriptionBuilder>();
        private DocumentQuery.FolderFilterFlags _folderFilterFlags;
        /// <summary>
        /// Clause descriptions holding more than this many type containers are folded into one
        /// ItemtypeKeywordQueryElement instead of listing each container.
        /// </summary>
        private const int _DOCTYPEUPPERLIMIT = 100;

        #endregion

        #region CTor overrides
        /// <summary>
        /// Initializes the clause description builder with its child builders. Name is a 
        /// historical artifact.
        /// </summary>
        public override void Initialize(Session session, QueryState state, QueryGeneratorState generatorState)
        {
            base.Initialize(session, state, generatorState);
            // Folder filter flags decide both which child builders exist and whether AddClauses
            // takes the type container path at all.
            _folderFilterFlags = QueryState.GetItem<DocumentQuery.FolderFilterFlags>("folderflags");

            QueryClauseDescriptionBuilder keywordDescBuilder = new KeywordClauseDescriptionBuilder();
            keywordDescBuilder.Initialize(session, state, generatorState);
            _childBuilders.Add(keywordDescBuilder);
            
            /// Create the dynamic folder builder and add it to the collection of builders
            /// only if the dynamic folder flag is set.
            if (FlagUtility.IsFlagSet(_folderFilterFlags, DocumentQuery.FolderFilterFlags.Dynamic))
            {
                // The same local is reused for each child; each instance is initialized before it
                // is added, so no child ever sits in the list uninitialized.
                keywordDescBuilder = new DynamicFolderDescriptionBuilder(_folderFilterFlags);
                keywordDescBuilder.Initialize(session, state, generatorState);
                _childBuilders.Add(keywordDescBuilder);
            }
            if (FlagUtility.IsFlagSet(_folderFilterFlags, DocumentQuery.FolderFilterFlags.Static))
            {
                keywordDescBuilder = new StaticFolderDescriptionBuilder(_folderFilterFlags);
                keywordDescBuilder.Initialize(session, state, generatorState);
                _childBuilders.Add(keywordDescBuilder);
            }

            keywordDescBuilder = new KeywordRecordClauseDescriptionBuilder();
            keywordDescBuilder.Initialize(session, state, generatorState);
            _childBuilders.Add(keywordDescBuilder);
            
            keywordDescBuilder = new DisplayItemClauseDescriptionBuilder();
            keywordDescBuilder.Initialize(session, state, generatorState);
            _childBuilders.Add(keywordDescBuilder);
        }
        
        #endregion CTor overrides

        #region public methods
        public override bool AddClauses(List<QueryClauseDescription> clauseList)
        {
            // With no folder flags set, type containers are tried first; the child builders run
            // only when that yields nothing.
            if (_folderFilterFlags == 0)
            {
                if (QueryState.CustomClauseDescriptions.Count > 0)
                {
                    // Custom clauses go in before the type container clauses, so they are dropped
                    // again by the Clear below if no container clause is produced.
                    clauseList.AddRange(QueryState.CustomClauseDescriptions);
                }

                if (AddKeywordTypeContainers(clauseList))
                {
                    return true;
                }

                //Since we did not add any keyword type containers to the clauseList, remove any items
                //that were added in a custom clause builder.
                clauseList.Clear();
            }

            /// otherwise, delegate the work to the child builders.
            foreach (QueryClauseDescriptionBuilder childBuilder in _childBuilders)
            {
                // Child builders add to the same list; their return values are ignored and only
                // the final list count decides the result.
                childBuilder.AddClauses(clauseList);
            }

            if (0 < clauseList.Count)
            {
                return true;
            }

            // if we do not have any clauses at this point and we are trying a non intersecting
            // query, then they specifically want only keyword type containers that have the
            // provided keyword/recordtype pairs. So try generating clauses directly from the keywords.
            if (!FlagUtility.IsFlagSet(_folderFilterFlags, DocumentQuery.FolderFilterFlags.Intersect) &&
                QueryGeneratorState.KeyValues != null && QueryGeneratorState.KeyValues.Count > 0)
            {
                prepareKeywordOnlyQueryDesc(QueryGeneratorState.KeyValues, clauseList);
            }

            return 0 < clauseList.Count;
        }

        #region Helper Methods
        /// <summary>
        /// Groups type containers and container groups into clause descriptions keyed by shared
        /// storage. Returns true only when at least one clause ended up in clauseList, which may
        /// already hold custom clauses.
        /// </summary>
        private bool AddKeywordTypeContainers(List<QueryClauseDescription> clauseList)
        {
            bool addedTypeContainers = true;

            if (QueryState.KeywordTypeContainers.Count == 0 && QueryState.KeywordTypeContainerGroups.Count == 0)
                 // Since we don't have any KeywordTypeContainers, see if the KeywordTypes match any.
            {
                /// If there are KeywordRecordType groups, then we don't want to branch into logical "ORs" within the
                /// query. We are meaning to place them into the same query clause.
                QueryState.IsKeywordTypeCustomQuery = QueryState.QueryType == KeyQueryType.Custom;

                addedTypeContainers = false;
                // The containers derived here are appended to QueryState.KeywordTypeContainers,
                // which the loop below then reads.
                addedTypeContainers = AddKeywordTypeContainersForKeywordType(getUniqueKeywordTypeIDs());
            }

            if (addedTypeContainers)
            {
                /// Create a new dictionary to hold the query clauses based upon their hash codes. The idea here is to 
                /// place all of the type containers into their query clauses so that we can get an intial count. From 
                /// there we are  going to see if we can compress those object counts into an itemtype query so that we 
                /// will be counting storage objects only when using sa_ft_query.
                Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> queryClauseMap =
                    new Dictionary<QueryClauseDescriptionKey, QueryClauseDescription>();
                
                foreach (IKeywordTypeContainer typeContainer in QueryState.KeywordTypeContainers)
                {
                    AddKeywordTypeContainerToQueryClause(typeContainer, queryClauseMap);
                }

                // If we are getting document types then go ahead and check to see if we really need to break the
                // union of document type groups into individual ors. This is not the case when all doctype groups
                // have the DTGFlagType.MedicalRecords flag set. If so then we can compress them all into a single
                // tableID query that is called itemtype_xxx
                DocumentTypeGroupList allDTGs = DocumentTypeGroup.GetDocumentTypeGroups(Session.DataSourceName);
                // Compression needs at least one group; an empty group list must not count as all
                // groups being medical records.
                bool canCompressClauses = QueryState.KeywordTypeContainerGroups.Count > 0;

                foreach (IKeywordTypeContainerGroup dtg in QueryState.KeywordTypeContainerGroups)
                {
                    DocumentTypeGroup realDTG = allDTGs.Find(dtg.ID);
                    // Groups not found in the data source list do not block compression; only a
                    // found group without the MedicalRecords flag does.
                    if (realDTG != null &&
                        !FlagUtility.IsFlagSet(realDTG.Flags, DocumentTypeGroup.DTGFlagType.MedicalRecords))
                    {
                        canCompressClauses = false;
                        break;
                    }
                }

                if (canCompressClauses)
                {
                    AddKeywordTypeContainerGroupToQueryClause(QueryState.KeywordTypeContainerGroups, queryClauseMap);
                }
                else
                {
                    foreach (IKeywordTypeContainerGroup typeContainerGroup in QueryState.KeywordTypeContainerGroups)
                    {
                        AddKeywordTypeContainerGroupToQueryClause(typeContainerGroup, queryClauseMap);
                    }
                }

                if (QueryState.IsKeywordTypeCustomQuery)
                {
                    if (!QueryState.DisplayItems.Exists(qdi => qdi.Type == DisplayItemTokenType.Keyword))
                        // If QueryState has keyword as one of the display items, we can't optimize the query
                        // because we need to look up the KWTs in the storage tables.
                    {
                        // Copied so that removing the large descriptions' containers leaves
                        // QueryState untouched.
                        List<IKeywordTypeContainer> typeContainers =
                            new List<IKeywordTypeContainer>(QueryState.KeywordTypeContainers);
                        
                        // Remove the type containers that belong to a description holding a large number
                        // of type containers.
                        foreach (QueryClauseDescription description in queryClauseMap.Values)
                        {
                            // Containers of every large description are removed before any element
                            // is built, so each element is built from the same remainder list of
                            // small description containers.
                            if (_DOCTYPEUPPERLIMIT < description.KeywordTypeContainers.Count)
                            {
                                typeContainers.RemoveAll(typeContainer => description.KeywordTypeContainers.Contains(typeContainer));
                            }
                        }

                        // Large descriptions that produce an element equal to an earlier one are
                        // skipped entirely, both the element and the description itself.
                        List<ItemtypeKeywordQueryElement> generatedQueryElements =
                            new List<ItemtypeKeywordQueryElement>();
                        foreach (QueryClauseDescription description in queryClauseMap.Values)
                        {
                            bool isMatchFound = false;

                            // If we have a lot of type containers, then go on with the optimizations.
                            if (_DOCTYPEUPPERLIMIT < description.KeywordTypeContainers.Count)
                            {
                                /// Build the ItemtypeKeywordQueryElement from the KeywordRecordType list and the
                                /// remaining type containers.
                                ItemtypeKeywordQueryElement itemtypeKeywordQueryElement =
                                    new ItemtypeKeywordQueryElement(typeContainers);
                                
                                // External link record types are left out of the key set table
                                // IDs.
                                foreach (
                                    KeywordRecordType krt in
                                        description.KeywordRecordTypes.Where<KeywordRecordType>(krt =>
                                            krt.Type != KeywordStorageType.ExternalLink))
                                {
                                    if (!itemtypeKeywordQueryElement.KeySetTableIDs.Contains(krt.ID))
                                    {
                                        itemtypeKeywordQueryElement.KeySetTableIDs.Add(krt.ID);
                                    }
                                }

                                // Keyword type IDs come from all query keywords, not just this
                                // description, so they are the same for every element built here.
                                foreach (QueryKeyword keyword in QueryState.QueryKeywords)
                                {
                                    if (!itemtypeKeywordQueryElement.KeywordTypeIDs.Contains(keyword.Keyword.KeywordType.ID))
                                    {
                                        itemtypeKeywordQueryElement.KeywordTypeIDs.Add(keyword.Keyword.KeywordType.ID);
                                    }
                                }
                                
                                foreach (KeywordType displayKeywordType in description.DisplayOnlyKeywordTypes)
                                {
                                    if (!itemtypeKeywordQueryElement.DisplayKeywordTypeIDs.Contains(displayKeywordType.ID))
                                    {
                                        itemtypeKeywordQueryElement.DisplayKeywordTypeIDs.Add(displayKeywordType.ID);
                                    }
                                }

                                foreach (ItemtypeKeywordQueryElement itqe in generatedQueryElements)
                                {
                                    if (itqe.Equals(itemtypeKeywordQueryElement))
                                    {
                                        isMatchFound = true;
                                        break;
                                    }
                                }

                                if (!isMatchFound)
                                {
                                    generatedQueryElements.Add(itemtypeKeywordQueryElement);
                                    description.CustomElements.Add(itemtypeKeywordQueryElement);
                                    clauseList.Add(description);
                                }
                            }
                            else
                            {
                                clauseList.Add(description);
                            }
                        }
                    }
                    else
                    {
                        // A keyword display item needs the storage tables, so the descriptions are
                        // passed through without the itemtype optimization.
                        clauseList.AddRange(queryClauseMap.Values);
                    }
                }
                else
                {
                    clauseList.AddRange(queryClauseMap.Values);
                }

                return 0 < clauseList.Count;
            }

            return false;
        }

        /// <summary>
        /// Creates a dictionary key based upon the KeywordTypeContainer for inclusion into the
        /// queryClauseMap. This query clause map allows us to take multiple keywordtypecontainers
        /// and place them into clauses that can then become ItemtypeKeywordQueryElements.
        /// </summary>
        public override bool AddToClauseDictionaryKey(QueryClauseDescriptionKey keyBuilder, 
            IKeywordTypeContainer typeContainer)
        {
            // All children must accept the container; the first refusal stops the loop and the
            // remaining children are not asked.
            foreach (QueryClauseDescriptionBuilder builder in _childBuilders)
            {
                if (!builder.AddToClauseDictionaryKey(keyBuilder, typeContainer))
                {
                    return false;
                }
            }

            return true;
        }

        public override void AddToNewDescription(QueryClauseDescription description, IKeywordTypeContainer typeContainer)
        {
            // A null container leaves the description unchanged.
            if (null == typeContainer) return;

            foreach (QueryClauseDescriptionBuilder builder in _childBuilders)
            {
                builder.AddToNewDescription(description, typeContainer);
            }
        }

        /// <summary>
        /// Returns containers that hold every given keyword type: the first type seeds the set and
        /// each later type intersects it. With no keyword types the set stays null, nothing is
        /// added and false is returned.
        /// </summary>
        private bool AddKeywordTypeContainersForKeywordType(IEnumerable<KeywordType> keyTypes)
        {
            HashSet<long> typeContainerIDs = null;
            
            foreach (KeywordType keyType in keyTypes)
            {
                if (null == typeContainerIDs)
                {
                    typeContainerIDs = new HashSet<long>(getTypeContainerIDsForKeywordType(keyType));
                }
                else
                {
                    typeContainerIDs.IntersectWith(getTypeContainerIDsForKeywordType(keyType));
                }
            }

            return addTypeContainerIDs(typeContainerIDs);
        }

        ///<exception cref="System.InvalidOperationException">Thrown when the query type is invalid.</exception>
        private IEnumerable<long> getTypeContainerIDsForKeywordType(KeywordType keyType)
        {
            // Custom maps to document types and Folder to folder types; any other query type
            // throws.
            switch (QueryState.QueryType)
            {
                case KeyQueryType.Folder:
                    {
                        FolderTypeXKeywordTypeList ftXKTes =
                            FolderTypeKeywordTypeCache.GetFolderTypesForKeywordType(
                            Session.DataSourceName, keyType);

                        return getKeywordTypeContainerIDs(ftXKTes);
                    }
                case KeyQueryType.Custom:
                    {
                        DocumentTypeXKeywordTypeList dtxKTes =
                            DocumentTypeXKeywordTypeCache.GetDocumentTypesForKeywordType(
                            Session.DataSourceName, keyType);

                        return getKeywordTypeContainerIDs(dtxKTes);
                    }
                default:
                    {
                        throw new InvalidOperationException(
                            "Invalid QueryType: " + QueryState.QueryType);
                    }
            }
        }

        /// <summary>
        /// Deferred iterator; a null or empty list yields nothing, so a keyword type with no
        /// containers empties the intersection.
        /// </summary>
        private IEnumerable<long> getKeywordTypeContainerIDs<TtypeContainerXKeywordType>(
            IList<TtypeContainerXKeywordType> typeContainerXKeywordTypes)
            where TtypeContainerXKeywordType : IKeywordTypeXTypeContainer
        {
            if (null != typeContainerXKeywordTypes && 0 != typeContainerXKeywordTypes.Count)
            {
                /// Create a list of the document types that we will
                /// use to fill out the KeywordTypeContainers in the
                /// QueryState object.
                foreach (TtypeContainerXKeywordType typeContainerXKeywordType in typeContainerXKeywordTypes)
                {
                    yield return typeContainerXKeywordType.KeywordTypeContainerID;
                }
            }
        }

        /// <summary>
        /// Adds the containers for the collected IDs to QueryState. With the Secure option the
        /// lists are loaded through the session rather than just the data source name. Returns
        /// false for a null or empty set without looking at the query type.
        /// </summary>
        private bool addTypeContainerIDs(HashSet<long> containerIDs)
        {
            if (null != containerIDs && 0 != containerIDs.Count)
            {
                switch (QueryState.QueryType)
                {
                    case KeyQueryType.Custom:
                        {
                            if (FlagUtility.IsFlagSet(QueryGeneratorState.Options, QueryGeneratorOptions.Secure))
                            {
                                var allDocTypes = DocumentType.GetDocumentTypes(Session);
                                this.addContainers(containerIDs, allDocTypes);
                            }
                            else
                            {
                                var allDocTypes = DocumentType.GetDocumentTypes(Session.DataSourceName);
                                this.addContainers(containerIDs, allDocTypes);
                            }

                            return true;
                        }
                    case KeyQueryType.Folder:
                        {
                            if (FlagUtility.IsFlagSet(QueryGeneratorState.Options, QueryGeneratorOptions.Secure))
                            {
                                var allFolderTypes = FolderType.GetFolderTypes(Session);
                                this.addContainers(containerIDs, allFolderTypes);
                            }
                            else
                            {
                                var allFolderTypes = FolderType.GetFolderTypes(Session.DataSourceName);
                                this.addContainers(containerIDs, allFolderTypes);
                            }

                            return true;
                        }
                    default:
                        {
                            throw new InvalidOperationException(
                                "Invalid QueryType: " + QueryState.QueryType);
                        }
                }
            }

            return false;
        }

        private void addContainers<TtypeContainer>(IEnumerable<long> containerIDs,
            DataObjectList<TtypeContainer> allContainers)
            where TtypeContainer : class, IKeywordTypeContainer, new()
        {
            foreach (long id in containerIDs)
            {
                // IDs that have no container in the list are skipped without error.
                TtypeContainer container = allContainers.Find(id);
                if (null != container)
                {
                    QueryState.KeywordTypeContainers.Add(container);
                }
            }
        }

        /// <summary>
        /// Yields each keyword type once, first from plain query keywords and then from record
        /// keywords, in order of first appearance.
        /// </summary>
        private IEnumerable<KeywordType> getUniqueKeywordTypeIDs()
        {
            KeywordType keyType = null;

            // Set up a data structure that allows us to find whether we have already
            // processed a keyword type.
            HashSet<KeywordType> seenTypes = new HashSet<KeywordType>();

            foreach (QueryKeyword ktqeWithMultipleID in QueryState.QueryKeywords)
            {
                keyType = ktqeWithMultipleID.Keyword.KeywordType;
                if (!seenTypes.Contains(keyType))
                {
                    seenTypes.Add(keyType);
                    yield return keyType;
                }
            }

            foreach (QueryRecord record in QueryState.QueryRecords)
            {
                foreach (QueryKeyword keyword in record.Keywords)
                {
                    keyType = keyword.Keyword.KeywordType;
                    if (!seenTypes.Contains(keyType))
                    {
                        seenTypes.Add(keyType);
                        yield return keyType;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one storage set per distinct container, merges sets that do not conflict, and
        /// emits one clause per merged group with its non null record types forced.
        /// </summary>
        private void prepareKeywordOnlyQueryDesc(
            Dictionary<KeywordType, List<KeywordRecordType>> dict, List<QueryClauseDescription> clauseList)
        {
            /// Index the keyword type IDs so we can properly see if we have sets
            /// without null values.
            KeywordType[] ktIDIndexer = dict.Keys.ToArray();
            // Sorted so every set is walked in the same key order.
            Array.Sort(ktIDIndexer);

            /// We need to build sets that are merged versions of multiple KeywordTypes. The need
            /// here is that we place multiple KeywordTypes into a single KeywordRecordType query
            /// clause if in fact we going to use the ft_query instead of query_doc_type.
            List<Dictionary<KeywordType, KeywordRecordType>> setBuilders =
                this.buildStorageSets(ktIDIndexer);
            List<List<Dictionary<KeywordType, KeywordRecordType>>> combinedSets =
                new List<List<Dictionary<KeywordType, KeywordRecordType>>>();
            
            // Each pass takes the first remaining set, pulls in every later set that matches it,
            // and keeps the rest. Resetting i to -1 makes the loop restart at 0 on that remainder,
            // and it ends once nothing is left.
            for (int i = 0; i < setBuilders.Count; ++i)
            {
                // The comparer can fill its own copy with values from matched sets, so later
                // comparisons in the same pass also respect those filled slots.
                SetComparer setComparer = new SetComparer(setBuilders[i]);

                /// Define the list that is going to hold the remaining sets that we could not resolve.
                List<Dictionary<KeywordType, KeywordRecordType>> remainingSets =
                    new List<Dictionary<KeywordType, KeywordRecordType>>();

                /// Define the set builders that we can resolve.
                List<Dictionary<KeywordType, KeywordRecordType>> combinedSet =
                    new List<Dictionary<KeywordType, KeywordRecordType>>();

                combinedSet.Add(setBuilders[i]);
                for (int j = i + 1; j < setBuilders.Count; ++j)
                {
                    if (setComparer.CompareTo(setBuilders[j]))
                    {
                        combinedSet.Add(setBuilders[j]);
                    }
                    else
                    {
                        remainingSets.Add(setBuilders[j]);
                    }
                }
                
                /// Cycle the array.
                setBuilders = remainingSets;
                i = -1;
                combinedSets.Add(combinedSet);
            }
            
            foreach (List<Dictionary<KeywordType, KeywordRecordType>> combinedSet in combinedSets)
            {
                Dictionary<KeywordType, KeywordRecordType> keywordRecordTypeSet =
                    new Dictionary<KeywordType, KeywordRecordType>();
                /// Cycle the keywordRecordTypes and try to get a non null value for each KeywordTypeID.
                /// If the record is completely null, then we should not continue creating this
                /// clause.
                for (int i = 0; i < ktIDIndexer.Length; ++i)
                {
                    KeywordType keyType = ktIDIndexer[i];
                    // The first non null record type among the merged sets wins for each keyword
                    // type; a key that is null in all of them is left out of the forced storage.
                    keywordRecordTypeSet[keyType] = null;

                    foreach (Dictionary<KeywordType, KeywordRecordType> set in combinedSet)
                    {
                        KeywordRecordType keyRecType = set[keyType];
                        if (null == keywordRecordTypeSet[keyType] && null != keyRecType)
                        {
                            keywordRecordTypeSet[keyType] = keyRecType;
                        }
                    }
                }

                QueryClauseDescription desc = CreateQueryClauseDescription(null);
                foreach (KeywordType dictKey in keywordRecordTypeSet.Keys)
                {
                    KeywordRecordType keyRecType = keywordRecordTypeSet[dictKey];
                    if (null != keyRecType)
                    {
                        desc.ForceStorage.Add(dictKey, keyRecType);
                    }
                }

                clauseList.Add(desc);
            }
        }

        /// <summary>
        /// Returns one keyword to record type map per container with every sorted keyword type as a
        /// key, null where the container has no record type for it. Duplicate maps are collapsed by
        /// the null tolerant comparer.
        /// </summary>
        private List<Dictionary<KeywordType, KeywordRecordType>> buildStorageSets(
            KeywordType[] ktIDIndexer)
        {
            var keywordStorageSets = new HashSet<Dictionary<KeywordType, KeywordRecordType>>(
                new keywordStorageSetComparer());
                
            /// Save off the container so that we don't call the functionality more than is necessary.
            /// The container property is being retrieved from a lazy content module that requires
            /// some processing time.
            HashSet<IKeywordTypeContainer> typeContainers = new HashSet<IKeywordTypeContainer>(
                new IKeywordTypeContainerComparer());
                
            /// Make sure to avoid duplicates. In the best possible case we would get less
            /// objects than than the number of keywords. For all other cases, we would get
            /// the number of possible typecontainers.
            foreach (KeywordType keyType in ktIDIndexer)
            {
                if (this.QueryState.QueryType == KeyQueryType.Custom)
                {
                    /// This function is going to return a lot of repeat objects.
                    typeContainers.AddRange(DocumentTypeXKeywordTypeCache.GetDocumentTypeListForKeywordType(this.Session.DataSourceName,
                        keyType));
                }
                else
                {
                    typeContainers.AddRange(FolderTypeKeywordTypeCache.GetFolderTypeListForKeywordType(this.Session.DataSourceName,
                        keyType));
                }
            }
                
            foreach (IKeywordTypeContainer typeContainer in typeContainers)
            {
                Dictionary<KeywordType, KeywordRecordType> keywordSet = new Dictionary<KeywordType, KeywordRecordType>();
                for (int i = 0; i < ktIDIndexer.Length; ++i)
                {
                    KeywordType keyType = ktIDIndexer[i];
                    IKeywordRecordType keyRecType = null;
                    
                    /// Find the doc type that supports the relationship between keyword type and doc type
                    if (KeywordRecordType.GetKeywordRecordTypeForKeywordType(typeContainer, keyType, out keyRecType))
                    {
                        keywordSet[keyType] = (KeywordRecordType)keyRecType;
                    }
                    else
                    {
                        keywordSet[keyType] = null;
                    }
                }
                
                keywordStorageSets.Add(keywordSet);
            }
            
            return keywordStorageSets.ToList();
        } 

        /// <summary>
        /// Two sets match when no keyword type has different non null record type IDs; null in
        /// either slot always matches. Both dictionaries must hold the same keys, or the indexer
        /// throws.
        /// </summary>
        private class SetComparer
        {
            public SetComparer(Dictionary<KeywordType, KeywordRecordType> set)
            {
                _indexer = set.Keys.ToArray();
                Array.Sort(_indexer);
                _set = set;
            }

            public bool CompareTo(Dictionary<KeywordType, KeywordRecordType> other)
            {
                bool compare = true;
                bool canAddMissingSlot = false;
                Dictionary<KeywordType, KeywordRecordType> updateSet = null;
                
                for (int i = 0; i < _indexer.Length; ++i)
                {
                    KeywordType keyType = _indexer[i];
                    if (null == _set[keyType] && null == other[keyType])
                    {
                        compare = true;
                    }
                    else if (null != _set[keyType] && null == other[keyType])
                    {
                        compare = true;
                    }
                    else if (null == _set[keyType] && null != other[keyType])
                    {
                        if (null == updateSet)
                        {
                            /// This should not happen very often. We have a KWT set that is 
                            /// missing a record type, yet we found a similar set with a 
                            /// record type at the missing slot. Make a copy of this set and plug
                            /// it with the other value. Continue to process.
                            updateSet = new Dictionary<KeywordType, KeywordRecordType>(_set);
                        }
                        
                        // The fill goes into the copy only, and the copy is applied only after the
                        // whole comparison has matched, so a set that fails never changes _set.
                        updateSet[keyType] = other[keyType];
                        canAddMissingSlot = true;
                        compare = true;
                    }
                    else if (_set[keyType].ID == other[keyType].ID)
                    {
                        compare = true;
                    }
                    else
                    {
                        if (_set[keyType].ID > other[keyType].ID)
                        {
                            compare = false;
                            break;
                        }
                        else if (_set[keyType].ID < other[keyType].ID)
                        {
                            compare = false;
                            break;
                        }
                    }
                }
                
                if (canAddMissingSlot && compare)
                {
                    /// We have found a set that has a record type where
                    /// this set expects a record type. Update the set.
                    _set = updateSet;
                    canAddMissingSlot = false;
                }
                
                return compare;
            }
            
            private Dictionary<KeywordType, KeywordRecordType> _set;
            private KeywordType[] _indexer;
        }

        private class IKeywordTypeContainerComparer : IEqualityComparer<IKeywordTypeContainer>
        {
            public bool Equals(IKeywordTypeContainer x, IKeywordTypeContainer y)
            {
                if (x.KeywordQueryType == y.KeywordQueryType && x.ID == y.ID)
                {
                    return true;
                }

                return false;
            }

            public int GetHashCode(IKeywordTypeContainer obj)
            {
                // For example, query type hash 2 and ID hash 5 give (2*29)^5 = 58^5 = 63.
                return obj.KeywordQueryType.GetHashCode() * 29 ^ obj.ID.GetHashCode();
            }
        }

        private class keywordStorageSetComparer : IEqualityComparer<Dictionary<KeywordType, KeywordRecordType>>
        {
            public bool Equals(Dictionary<KeywordType, KeywordRecordType> x, Dictionary<KeywordType, KeywordRecordType> y)
            {
                // Dictionaries of different size or a null dictionary fall through to true; only a
                // non null ID mismatch in equal sized sets gives false.
                if (null != x && null != y && x.Count == y.Count)
                {
                    keywordRecordTypeComparer krtComparer = new keywordRecordTypeComparer();
                    foreach (KeywordType keyType in x.Keys)
                    {
                        if (!krtComparer.Equals(x[keyType], y[keyType]))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            public int GetHashCode(Dictionary<KeywordType, KeywordRecordType> obj)
            {
                if (null == obj)
                {
                    return 0;
                }
                
                int hashcode = 17;
                foreach (KeyValuePair<KeywordType, KeywordRecordType> kvp in obj)
                {
                    if (null != kvp.Value)
                    {
                        // Null slots add nothing to the hash, so sets that differ only in null
                        // slots hash alike and can be treated as equal.
                        hashcode = hashcode * 29 + kvp.Key.ID.GetHashCode() ^
                            (null != kvp.Value ? kvp.Value.ID.GetHashCode() : -1);
                    }
                }

                return hashcode;
            }
        }

        private class keywordRecordTypeComparer : IEqualityComparer<KeywordRecordType>
        {
            public bool Equals(KeywordRecordType x, KeywordRecordType y)
            {
                /// Since we are testing for equality, we should handle the null cases. However
                /// when a Null value is present, we need not invalidate the match.
                if (null == x || null == y || x.ID == y.ID)
                {
                    return true;
                }

                return false;
            }

            public int GetHashCode(KeywordRecordType obj)
            {
                /// Use -1 as a marker for null. Hashes are not all that necessary for this object
                /// but will make sure that they are implemented.
                if (null == obj) return -1;
                return obj.ID.GetHashCode();
            }
        }
        #endregion Helper Methods

        #endregion
    }
}
