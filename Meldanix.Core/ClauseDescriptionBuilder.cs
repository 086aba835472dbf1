/*
 * Builds the clause descriptions a query generator works from. Each builder subclass decides which
 * keyword types, record types and display-only types a description holds, and which key groups
 * keyword type containers together. After Initialize supplies the session and query state,
 * GenerateClauseDescriptions asks the subclass for clauses. When the subclass adds none and the
 * query has custom elements or a primary element, it falls back to one description built with no
 * container. The protected helpers file containers and container groups into a dictionary under
 * that key, split a group whose containers produce different keys, and drop descriptions that hold
 * none of the required keyword types. The keyword, record and display item builders also fill a
 * map from keyword type to record types, which lives on the generator state, is created on first
 * use and is shared through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Keywords;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Subclasses supply three hooks. AddClauses fills the list. AddToClauseDictionaryKey fills a
    /// key and can reject a container by returning false. AddToNewDescription fills a fresh
    /// description for a given container, or for null, meaning no particular container.
    /// </summary>
    internal abstract class QueryClauseDescriptionBuilder
    {
        #region Member Variables

        /// <summary>
        /// Session, query state and generator state stay null until Initialize runs, so any method
        /// that reads QueryState or QueryGeneratorState needs Initialize first.
        /// </summary>
        private Session _session;
        private QueryState _queryState = null;
        private QueryGeneratorState _generatorState = null;
        private QueryClauseDescriptionBuilder _parent;
        private List<QueryClauseDescriptionBuilder> _builders=new List<QueryClauseDescriptionBuilder>();
    
        #endregion

        // Provides a way for subclasses to handle persisting the clauses.
        public abstract bool AddClauses(List<QueryClauseDescription> clauseList);

        // Provides a way to handle filtering.
        public abstract bool AddToClauseDictionaryKey(QueryClauseDescriptionKey keyBuilder,
                                                    IKeywordTypeContainer typeContainer);

        // Provides a way for the current clause to create the clause description.
        public abstract void AddToNewDescription(QueryClauseDescription description,
                                                IKeywordTypeContainer typeContainer);

        // After setting up the builders, the session must be set.
        public virtual void Initialize(Session session, QueryState state, QueryGeneratorState generatorState)
        {
            _session = session;
            _queryState = state;
            _generatorState = generatorState;
        }

        protected Session Session
        {
            get { return _session; }
        }

        protected QueryState QueryState
        {
            get { return _queryState; }
        }

        protected QueryGeneratorState QueryGeneratorState
        {
            get { return _generatorState; }
        }

        protected QueryClauseDescriptionBuilder Parent {
            get { return this._parent; }
            set { this._parent = value; }
        }

        // Called when the generator object wants to get the clause descriptions.
        public List<QueryClauseDescription> GenerateClauseDescriptions()
        {
            List<QueryClauseDescription> clauseList = new List<QueryClauseDescription>();
            // A false result means the subclass produced nothing usable; a builder can also return
            // true while leaving the list empty, and then an empty list is returned.
            if (false == AddClauses(clauseList))
            {
                // The fallback applies only when the query has a custom element or a primary
                // element; otherwise the list is returned as the subclass left it.
                if (this.QueryState.CustomElements.Count > 0 || this.QueryState.PrimaryElement != null)
                {
                    // Anything the subclass put in the list before returning false is discarded,
                    // so the result is exactly one description.
                    clauseList.Clear();
                    // A null container tells AddToNewDescription to include every item it would
                    // otherwise filter by container.
                    clauseList.Add(CreateQueryClauseDescription(null));
                }
            }
            return clauseList;
        }

        /// <summary>
        /// With a null container the shown subclasses add all of their items instead of only those
        /// the container holds.
        /// </summary>
        public QueryClauseDescription CreateQueryClauseDescription(IKeywordTypeContainer typeContainer)
        {
            QueryClauseDescription qcd = new QueryClauseDescription();

            AddToNewDescription(qcd, typeContainer);

            return qcd;
        }

        protected void AddKeywordTypeContainerToQueryClause(IKeywordTypeContainer typeContainer,
                                                            Dictionary<QueryClauseDescriptionKey,
                                                            QueryClauseDescription> clauses)
        {
            // Null when the subclass rejects the container's key, in which case the overload below
            // does nothing.
            QueryClauseDescription qcd = getQueryClauseDescForKeywordTypeContainer(typeContainer, clauses);

            AddKeywordTypeContainerToQueryClause(typeContainer, qcd);
        }

        protected void AddKeywordTypeContainerToQueryClause(IKeywordTypeContainer typeContainer,
                                                            QueryClauseDescription desc)
        {
            // A container already in the description is skipped, and the date range check below
            // runs only on an actual addition.
            if (desc != null &&
                  !desc.KeywordTypeContainers.Contains(typeContainer))
            {
                desc.KeywordTypeContainers.Add(typeContainer);
                // The description is marked as date-ranged as soon as any date range custom
                // element has at least one range; the flag is only ever set to true here.
                foreach (CustomQueryElementBase element in this.QueryState.CustomElements)
                {
                    DateRangeQueryElement dtElement = element as DateRangeQueryElement;
                    if (dtElement != null)
                    {
                        if (dtElement.DateRanges.Count > 0)
                        {
                            desc.DateRange = true;
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Containers that produce equal keys share one description. Example: containers A and B
        /// both yield key K, so A creates and stores the description under K, and B finds and
        /// reuses it.
        /// </summary>
        private QueryClauseDescription getQueryClauseDescForKeywordTypeContainer(IKeywordTypeContainer typeContainer,
                                                            Dictionary<QueryClauseDescriptionKey,
                                                            QueryClauseDescription> clauses)
        {
            QueryClauseDescription qcd = null;
            QueryClauseDescriptionKey key = new QueryClauseDescriptionKey();

            // A subclass returns false to exclude the container, for example the record builder
            // when none of the query records appear in it.
            if (false == AddToClauseDictionaryKey(key, typeContainer))
            {
                return null;
            }

            qcd = null;
            // Lookup relies on QueryClauseDescriptionKey equality; a new description is filled
            // from the first container that produced the key.
            if (false == clauses.TryGetValue(key, out qcd))
            {
                qcd = CreateQueryClauseDescription(typeContainer);
                clauses.Add(key, qcd);
            }
            return qcd;
        }
        /// <summary>
        /// A group whose accepted containers all map to one key stays together as one description
        /// keyed by the group; a group with differing keys is split into per-key descriptions.
        /// </summary>
        protected void AddKeywordTypeContainerGroupToQueryClause(IKeywordTypeContainerGroup group,
                                                        Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> clauses)
        {
            if (shouldBreakKeywordTypeContainerGroup(group))
            {
                breakAndFilterKeywordTypeContainerGroup(group, clauses);
            }
            else //there is at least 1 KTC in this group that not filtered out by required keywords
            {
                // Now, check for none of the containers have required keyword types. If required keyword
                // types are set, none of KTCs in the array contain a key member that is a required keywordtype
                // , this group should be filtered out.
                if (this.QueryState.RequiredKeywordTypes.Count > 0)
                {
                    // The gathered descriptions are only checked for being non-empty: the group is
                    // skipped when none of its containers carries a required keyword type.
                    IEnumerable<KeyValuePair<QueryClauseDescriptionKey, QueryClauseDescription>> keyTypesFilteredForGroup = gatherAllValidQueryClauseDescriptionsForGroup(group);
                    if (!keyTypesFilteredForGroup.HasItems())
                    {
                        return;
                    }
                }

                // Only the first container fills the description, since every accepted container
                // in the group produced the same key; the group must hold at least one container
                // or the index throws.
                QueryClauseDescription qcd = new QueryClauseDescription();

                qcd.KeywordTypeContainerGroups.Add(group);

                AddToNewDescription(qcd, group.GetKeywordTypeContainers()[0]);

                // Dictionary.Add throws ArgumentException if a description is already stored under
                // this group's key.
                clauses.Add(new QueryClauseDescriptionKey(group), qcd);
            }
        }


        /// <summary>
        /// Several groups become one description when all of their containers, taken together, map
        /// to one key; otherwise each group is placed on its own through the overload above, which
        /// may split it further.
        /// </summary>
        protected void AddKeywordTypeContainerGroupToQueryClause(IEnumerable<IKeywordTypeContainerGroup> groups,
                                                Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> clauses)
        {
            if (shouldBreakKeywordTypeContainerGroup(groups))
            {
                foreach (IKeywordTypeContainerGroup group in groups)
                    AddKeywordTypeContainerGroupToQueryClause(group, clauses);
            }
            else //every KTC belonging to this group passes the required keyword requirement
            {
                // Now, check for none of the containers have required keyword types. If required keyword
                // types are set, none of KTCs in the array contain a key member that is a required keywordtype
                // , this group should be filtered out.
                if (this.QueryState.RequiredKeywordTypes.Count > 0)
                {
                    // Any stops at the first group with a qualifying description, so later groups
                    // are not gathered.
                    bool containRequiredKeywordTypes = groups.Any(group =>
                        gatherAllValidQueryClauseDescriptionsForGroup(group).HasItems());

                    if (!containRequiredKeywordTypes)
                    {
                        return;
                    }
                }

                QueryClauseDescription queryClauseDescription = new QueryClauseDescription();

                queryClauseDescription.KeywordTypeContainerGroups.AddRange(groups);

                // The groups must be non-empty and the first group must hold a container, or First
                // and the index throw; the first group supplies both the fill container and the
                // dictionary key, while all groups are attached.
                AddToNewDescription(queryClauseDescription, groups.First().GetKeywordTypeContainers()[0]);

                clauses.Add(new QueryClauseDescriptionKey(groups.First()), queryClauseDescription);
            }
        }

        /// <summary>
        /// Containers the subclass rejects are skipped, so they never cause a split. Example: A
        /// yields K1, B is rejected and C yields K2; comparing C with A finds K1 differs from K2
        /// and returns true. When all keys are equal, or fewer than two containers are accepted,
        /// the result is false.
        /// </summary>
        private bool shouldBreakKeywordTypeContainerGroup(IKeywordTypeContainerGroup group)
        {
            QueryClauseDescriptionKey previousKey = null;

            foreach (IKeywordTypeContainer container in group.GetKeywordTypeContainers())
            {
                // A fresh key per container, since AddToClauseDictionaryKey adds into the key it
                // is given.
                QueryClauseDescriptionKey key = new QueryClauseDescriptionKey();
                if (AddToClauseDictionaryKey(key, container))
                {
                    if (previousKey != null && !previousKey.Equals(key))
                    {
                        return true; //at least 1 KTC will be filtered out
                    }
                    previousKey = key;
                }
            }

            return false;
        }

        /// <summary>
        /// Same test over the containers of all groups flattened in order, so the groups are split
        /// when any accepted container yields a key different from the first accepted one.
        /// </summary>
        private bool shouldBreakKeywordTypeContainerGroup(IEnumerable<IKeywordTypeContainerGroup> groups)
        {
            QueryClauseDescriptionKey key = null;
            foreach (IKeywordTypeContainer container in groups.SelectMany(group => group.GetKeywordTypeContainers()))
            {
                QueryClauseDescriptionKey newKey = new QueryClauseDescriptionKey();
                if (AddToClauseDictionaryKey(newKey, container))
                {
                    if (key != null && !key.Equals(newKey))
                    {
                        return true; //at least 1 KTC will be filtered out
                    }
                    key = newKey;
                }
            }
            return false;
        }

        /// <summary>
        /// Merges the group's qualifying containers into one given description instead of a
        /// dictionary.
        /// </summary>
        private void breakAndFilterKeywordTypeContainerGroup(IKeywordTypeContainerGroup group, QueryClauseDescription qcd)
        {
            if (this.QueryState.RequiredKeywordTypes.Count > 0)
            {
                //get all KTCs that has at least 1 required keyword type
                foreach (KeyValuePair<QueryClauseDescriptionKey, QueryClauseDescription> kvp in gatherAllValidQueryClauseDescriptionsForGroup(group))
                {
                    foreach (IKeywordTypeContainer container in kvp.Value.KeywordTypeContainers)
                    {
                        // Containers are merged from each qualifying scratch description, skipping
                        // any that are already present.
                        if (!qcd.KeywordTypeContainers.Contains(container))
                        {
                            qcd.KeywordTypeContainers.Add(container);
                        }

                    }
                }
            }
            else
            {
                foreach (IKeywordTypeContainer container in group.GetKeywordTypeContainers())
                {
                    // Goes through the per-description add so the date range flag is applied.
                    AddKeywordTypeContainerToQueryClause(container, qcd);
                }
            }
        }

        private void breakAndFilterKeywordTypeContainerGroup(IKeywordTypeContainerGroup group,
                                                Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> clauses)
        {
            if (this.QueryState.RequiredKeywordTypes.Count > 0)
            {
                //get all KTCs that has at least 1 required keyword type
                foreach (KeyValuePair<QueryClauseDescriptionKey, QueryClauseDescription> kvp in gatherAllValidQueryClauseDescriptionsForGroup(group))
                {
                    QueryClauseDescription filteredDesc;
                    // When a description already exists under the key, its containers are merged
                    // in. The gather can yield the same pair more than once, and the Contains
                    // check keeps repeats from adding anything.
                    if (clauses.TryGetValue(kvp.Key, out filteredDesc))
                    {
                        foreach (IKeywordTypeContainer container in kvp.Value.KeywordTypeContainers)
                        {
                            if (!filteredDesc.KeywordTypeContainers.Contains(container))
                            {
                                filteredDesc.KeywordTypeContainers.Add(container);
                            }
                        }
                    }
                    else //this may happen if sorting in a single group query on a per keyword type container bases. This
                    //loop "write" the clause for the 2nd KTC
                    {
                        // The scratch description from the gather is stored as is, so later yields
                        // under the same key merge into it.
                        clauses.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            else
            {
                // With no required keyword types nothing is filtered, and each container is filed
                // under its own key.
                foreach (IKeywordTypeContainer container in group.GetKeywordTypeContainers())
                {
                    AddKeywordTypeContainerToQueryClause(container, clauses);
                }
            }
        }

        /// <summary>
        /// Yields, lazily, the scratch descriptions that contain a required keyword type, either in
        /// KeywordTypes or through one of their KeywordRecordTypes. Each enumeration rebuilds the
        /// scratch descriptions. One pair can be yielded several times: with required types T1 and
        /// T2, a description whose KeywordTypes hold T1 and whose record type R holds T2 is yielded
        /// once for each.
        /// </summary>
        private IEnumerable<KeyValuePair<QueryClauseDescriptionKey, QueryClauseDescription>>
                    gatherAllValidQueryClauseDescriptionsForGroup(IKeywordTypeContainerGroup group)
        {
            Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> clauses = new Dictionary<QueryClauseDescriptionKey, QueryClauseDescription>();
            foreach (IKeywordTypeContainer container in group.GetKeywordTypeContainers())
            {
                // Containers the subclass rejects never enter the scratch dictionary.
                AddKeywordTypeContainerToQueryClause(container, clauses);
            }

            foreach (KeyValuePair<QueryClauseDescriptionKey, QueryClauseDescription> kvp in clauses)
            {
                foreach (KeywordType type in this.QueryState.RequiredKeywordTypes)
                {
                    if (kvp.Value.KeywordTypes.Contains(type))
                    {
                        yield return kvp;
                    }
                    else
                    {
                        // Checked only when the type is missing from KeywordTypes; the pair is
                        // yielded once per matching record type.
                        foreach (KeywordRecordType krt in kvp.Value.KeywordRecordTypes)
                        {
                            if (krt.KeywordTypes.Contains(type))
                            {
                                yield return kvp;
                            }
                        }
                    }
                }
            }

        }
    }

    #region Keyword Clause Builder

    /// <summary>
    /// Keys containers by which of the query's keyword types they hold, and registers the record
    /// types for each keyword type in the shared map.
    /// </summary>
    internal class KeywordClauseDescriptionBuilder : QueryClauseDescriptionBuilder
    {
        #region Member Variables

        private List<QueryKeyword> _queryKeywords;

        #endregion

        public override void Initialize(Session session, QueryState state, QueryGeneratorState generatorState)
        {
            // base.Initialize must run first, because the QueryState property reads the field it
            // sets.
            base.Initialize(session, state, generatorState);
            _queryKeywords = this.QueryState.QueryKeywords;
        }

        public override bool AddClauses(List<QueryClauseDescription> clauseList)
        {
            if (_queryKeywords.Count > 0)
            {
                // The map lives on the generator state and is created here on first use, so every
                // builder initialized with the same generator state fills and reads one map.
                Dictionary<KeywordType, List<KeywordRecordType>> keyValues = QueryGeneratorState.KeyValues;
                if (keyValues == null)
                {
                    keyValues = new Dictionary<KeywordType, List<KeywordRecordType>>();
                    QueryGeneratorState.KeyValues = keyValues;
                }

                foreach (QueryKeyword qk in _queryKeywords)
                {
                    CreateKeywordOnlyQueryClauseForKeywordType(Session, QueryState, qk.Keyword.KeywordType, keyValues);
                }
                // Nothing is added to clauseList, so returning true makes
                // GenerateClauseDescriptions return an empty list without its fallback.
                return true;
            }
            return false;
        }

        public override bool AddToClauseDictionaryKey(QueryClauseDescriptionKey keyBuilder, IKeywordTypeContainer typeContainer)
        {
            // With no keywords every container is accepted with an empty key, so all containers
            // share one key.
            if (_queryKeywords.Count == 0)
            {
                return true;
            }

            // Containers are never rejected; one that holds none of the keyword types gets an
            // empty key and shares it with others like it.
            foreach (QueryKeyword qk in _queryKeywords)
            {
                KeywordRecordType krt = KeywordRecordType.GetKeywordRecordTypeForKeywordType(typeContainer, qk.Keyword.KeywordType.ID);
                if (null != krt)
                {
                    keyBuilder.AddKeywordToKey(qk.Keyword.KeywordType, krt);
                }
            }
            return true;
        }

        public override void AddToNewDescription(QueryClauseDescription description, IKeywordTypeContainer typeContainer)
        {
            foreach (QueryKeyword qk in _queryKeywords)
            {
                KeywordRecordType krt = null;

                if (typeContainer != null)
                {
                    krt = KeywordRecordType.GetKeywordRecordTypeForKeywordType(typeContainer, qk.Keyword.KeywordType.ID);
                }

                // With a null container every keyword type is added and krt stays null, so
                // KeywordRecordTypes receives one null entry; with a container, only the keyword
                // types it holds are added, along with the record type found for each.
                if (null != krt || typeContainer == null)
                {
                    if (!description.KeywordTypes.Contains(qk.Keyword.KeywordType))
                    {
                        description.KeywordTypes.Add(qk.Keyword.KeywordType);
                    }

                    if (!description.KeywordRecordTypes.Contains(krt))
                    {
                        description.KeywordRecordTypes.Add(krt);
                    }
                }
            }
        }

        /// <summary>
        /// Records, once per keyword type, the record types that can supply it. A type already in
        /// the map is left untouched, so repeated calls from any builder do nothing.
        /// </summary>
        internal static void CreateKeywordOnlyQueryClauseForKeywordType(Session session, QueryState state, KeywordType type, Dictionary<KeywordType, List<KeywordRecordType>> keyValues)
        {
            if (!keyValues.ContainsKey(type))//did we already add it, if not, go ahead
            {
                #region Add KWT from Record

                foreach (QueryRecord qr in state.QueryRecords)
                {

                    // The first query record whose keyword group contains the type wins, and only
                    // that group is stored.
                    if (qr.KeywordGroup.KeywordTypes.Find(type.ID) != null)
                    {
                        List<KeywordRecordType> g = new List<KeywordRecordType>();
                        g.Add(qr.KeywordGroup);
                        keyValues.Add(type, g);

                        break;
                    }
                }

                #endregion
            }

            // Used when no query record holds the type. The list starts with a new standalone
            // record type, then gets every record type in the session's data source that contains
            // the type. Example: if R1 and R2 contain type T, T maps to [standalone, R1, R2].
            if (!keyValues.ContainsKey(type)) //nothing found go and search through the whole thing
            {
                #region KWT not found in Record

                List<KeywordRecordType> g = new List<KeywordRecordType>();
                g.Add(KeywordRecordType.CreateNewStandaloneKeywordRecordType(null));
                keyValues.Add(type, g);

                foreach (KeywordRecordType type2 in KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName))
                {
                    if (type2.KeywordTypes.Find(type.ID) != null && !g.Contains(type2))
                    {
                        g.Add(type2);
                    }
                }

                #endregion
            }
        }
    }

    #endregion

    #region Record Clause Builder

    /// <summary>
    /// Keys containers by which of the query records' keyword groups they hold, and registers the
    /// keywords of every record in the shared map.
    /// </summary>
    internal class KeywordRecordClauseDescriptionBuilder : QueryClauseDescriptionBuilder
    {
        private List<QueryRecord> _queryRecords;

        public override void Initialize(Session session, QueryState state, QueryGeneratorState generatorState)
        {
            base.Initialize(session, state, generatorState);
            // base.Initialize must run first, because the QueryState property reads the field it
            // sets.
            _queryRecords = this.QueryState.QueryRecords;
        }

        public override bool AddClauses(List<QueryClauseDescription> clauseList)
        {
            if (_queryRecords.Count > 0)
            {
                Dictionary<KeywordType, List<KeywordRecordType>> keyValues = QueryGeneratorState.KeyValues;
                if (keyValues == null)
                {
                    keyValues = new Dictionary<KeywordType, List<KeywordRecordType>>();
                    QueryGeneratorState.KeyValues = keyValues;
                }

                // A keyword type already registered, by an earlier record or by another builder,
                // keeps the record types it got first.
                foreach (QueryRecord qr in _queryRecords)
                {
                    foreach (QueryKeyword qk in qr.Keywords)
                    {
                        KeywordClauseDescriptionBuilder.CreateKeywordOnlyQueryClauseForKeywordType(Session, QueryState, qk.Keyword.KeywordType, keyValues);
                    }
                }
                return true;
            }
            return false;
        }

        public override bool AddToClauseDictionaryKey(QueryClauseDescriptionKey keyBuilder, IKeywordTypeContainer typeContainer)
        {
            // With no records every container is accepted with an empty key.
            if (_queryRecords.Count == 0)
            {
                return true;
            }

            bool bHasKeywordRecordTypeMatch = false;
            foreach (QueryRecord qr in _queryRecords)
            {
                if (typeContainer.KeywordRecordTypes.Find(qr.KeywordGroup.ID) != null)
                {
                    keyBuilder.AddKeywordRecordTypeToKey(qr.KeywordGroup);
                    bHasKeywordRecordTypeMatch = true;
                }
            }

            // Unlike the keyword and display builders, this rejects a container holding none of
            // the records' keyword groups, so it is left out of keyed descriptions and never
            // causes a group split.
            return bHasKeywordRecordTypeMatch;
        }

        public override void AddToNewDescription(QueryClauseDescription description, IKeywordTypeContainer typeContainer)
        {
            foreach (QueryRecord qr in _queryRecords)
            {
                // A null container takes every record's keyword group; otherwise only the groups
                // the container holds by ID are added.
                if (typeContainer == null || typeContainer.KeywordRecordTypes.Find(qr.KeywordGroup.ID) != null)
                {
                    description.KeywordRecordTypes.Add(qr.KeywordGroup);
                }
            }
        }
    }

    #endregion

    #region Display Item Clause Builder

    /// <summary>
    /// Only display items of the keyword token type take part: they key containers by their types
    /// and mark those types as display-only in descriptions.
    /// </summary>
    internal class DisplayItemClauseDescriptionBuilder : QueryClauseDescriptionBuilder
    {
        private List<QueryDisplayItem> _displayItems;

        public override void Initialize(Session session, QueryState state, QueryGeneratorState generatorState)
        {
            base.Initialize(session, state, generatorState);
            _displayItems = this.QueryState.DisplayItems;
        }

        public override bool AddClauses(List<QueryClauseDescription> clauseList)
        {
            // Unlike the other builders, the map is prepared even when there are no display items.
            Dictionary<KeywordType, List<KeywordRecordType>> keyValues = QueryGeneratorState.KeyValues;
            if (keyValues == null)
            {
                keyValues = new Dictionary<KeywordType, List<KeywordRecordType>>();
                QueryGeneratorState.KeyValues = keyValues;
            }

            //foreach display item we need to create a clause. We also need to create a record clause for any keywords in the display list
            foreach (QueryDisplayItem displayItem in _displayItems)
            {
                if (displayItem.Type == DisplayItemTokenType.Keyword)
                {
                    KeywordClauseDescriptionBuilder.CreateKeywordOnlyQueryClauseForKeywordType(Session, QueryState, displayItem.KeywordType, keyValues);
                }
            }

            // Nothing is added to clauseList here. From GenerateClauseDescriptions the list is new
            // and empty, so this returns false, and that method's fallback decides whether one
            // description is produced.
            if (clauseList.Count > 0)
            {
                return true;
            }
            return false;
        }

        public override bool AddToClauseDictionaryKey(QueryClauseDescriptionKey keyBuilder, IKeywordTypeContainer typeContainer)
        {
            // Never rejects a container; display items of other token types are ignored.
            foreach (QueryDisplayItem displayItem in _displayItems)
            {
                if (displayItem.Type == DisplayItemTokenType.Keyword)
                {
                    KeywordRecordType krt = KeywordRecordType.GetKeywordRecordTypeForKeywordType(typeContainer, displayItem.KeywordType.ID);
                    if (null != krt)
                    {
                        keyBuilder.AddKeywordToKey(displayItem.KeywordType, krt);
                    }
                }
            }
            return true;
        }

        public override void AddToNewDescription(QueryClauseDescription description, IKeywordTypeContainer typeContainer)
        {
            foreach (QueryDisplayItem displayItem in _displayItems)
            {
                if (displayItem.Type == DisplayItemTokenType.Keyword)
                {
                    KeywordRecordType krt =null;
                    if (typeContainer != null)
                    {
                        krt = KeywordRecordType.GetKeywordRecordTypeForKeywordType(typeContainer, displayItem.KeywordType.ID);
                    }

                    if (null != krt || typeContainer == null)
                    {
                        // A type is marked display-only only when this call adds it to
                        // KeywordTypes, so a type already present there is not marked.
                        if (!description.KeywordTypes.Contains(displayItem.KeywordType))
                        {
                            description.KeywordTypes.Add(displayItem.KeywordType);

                            if (!description.DisplayOnlyKeywordTypes.Contains(displayItem.KeywordType))
                            {
                                description.DisplayOnlyKeywordTypes.Add(displayItem.KeywordType);
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Primary Keyword Clause Builder

    /// <summary>
    /// AddClauses yields one empty description. The keyed container and group helpers must not be
    /// used with this builder, because its key and description hooks throw.
    /// </summary>
    internal class PrimaryKeywordDescriptionBuilder : QueryClauseDescriptionBuilder
    {
        public override bool AddClauses(List<QueryClauseDescription> clauseList)
        {
            // Returning true means GenerateClauseDescriptions returns exactly this one empty
            // description and skips its fallback.
            clauseList.Add(new QueryClauseDescription());
            return true;
        }

        public override bool AddToClauseDictionaryKey(QueryClauseDescriptionKey keyBuilder, IKeywordTypeContainer typeContainer)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void AddToNewDescription(QueryClauseDescription description, IKeywordTypeContainer typeContainer)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    #endregion
}
