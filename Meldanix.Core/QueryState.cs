using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Query criteria and display settings, kept in fields so Clone can copy each collection and
    /// not share it between states.
    /// </summary>
    public abstract class QueryState : QueryStateBase
    {
        private Meldanix.Keywords.KeyQueryType _queryType = Meldanix.Keywords.KeyQueryType.DocumentQuery;
        private IQueryElement _primaryElement;
        private List<QueryClauseDescription> _customDescriptions;
        private List<CustomQueryElementBase> _customElements;
        private List<QueryKeyword> _queryKeywords;
        private List<QueryDisplayItem> _queryDisplayItems;
        private List<QueryRecord> _queryRecords;
        private KeywordTypeContainerList _keywordTypeContainers;
        private List<IKeywordTypeContainerGroup> _keywordTypeContainerGroups;
        private ISet<KeywordType> _requiredKeywordTypes;
        private bool _securityKeywordsAdded;
        private bool _isKeywordTypeCustomQuery;
        private int _maxResults;

        /// <summary>
        /// Indicates a keyword type based query.
        /// </summary>
        internal bool IsKeywordTypeCustomQuery
        {
            get
            {
                return _isKeywordTypeCustomQuery;
            }
            set
            {
                _isKeywordTypeCustomQuery = value;
            }
        }

        #region Public Abstract Methods

        /// <summary>
        /// Creates the primary query element based on a qcd result. 
        /// </summary>
        /// <param name="session"> Session to use for the key.</param>
        /// <param name="qcd"> The keyword clause description for the element.</param>
        /// <returns>The primary query element.</returns>
        public abstract IQueryElement CreatePrimaryQueryElement(Session session, QueryClauseDescription qcd);
        #endregion

        #region Properties

        /// <summary>
        /// actual items in the where clause for workflow based queries.
        /// </summary>
        public IQueryElement WorkflowQueryElement
        {
            get { return GetItem<IQueryElement>("WorkflowQueryElement"); }
            set { SetItem<IQueryElement>("WorkflowQueryElement", value); }
        }

        /// <summary>
        /// Gets the list of file types for this query.
        /// </summary>
        internal System.Collections.Generic.IList<Meldanix.FileTypes> FileTypes
        {
            get { return GetItemList<Meldanix.FileTypes>("FileTypes"); }
        }

        /// <summary>
        /// Gets or sets the indicator for the query being execute - can only be used to change between a document and folder query currently.
        /// </summary>
        public KeyQueryType QueryType
        {
            get { return _queryType; }
            set { _queryType = value; }
        }

        /// <summary>
        /// Gets or sets whether the user has rights based on the security keyword types.
        /// </summary>
        public bool SecurityKeywordsAdded
        {
            get { return _securityKeywordsAdded; }
            set { _securityKeywordsAdded = value; }
        }

        /// <summary>
        /// Gets or sets the required keyword types for the query.
        /// </summary>
        public ISet<KeywordType> RequiredKeywordTypes
        {
            // Create this object lazily, since most queries shouldn't need it.
            get
            {
                // Created only when first read, so a null field means nothing was required.
                if (_requiredKeywordTypes == null)
                    _requiredKeywordTypes = new HashSet<KeywordType>();
                return _requiredKeywordTypes;
            }
            set { _requiredKeywordTypes = value; }
        }

        /// <summary>
        /// Gets custom query elements for the query.
        /// </summary>
        public List<CustomQueryElementBase> CustomElements
        {
            get
            {
                if (_customElements == null)
                    _customElements = new List<CustomQueryElementBase>();

                return _customElements;
            }
        }

        /// <summary>
        /// Gets the primary query element for the query.
        /// </summary>
        public IQueryElement PrimaryElement
        {
            get { return _primaryElement; }
            set
            {
                _primaryElement = value;
            }
        }

        /// <summary>
        /// Gets the list of query record objects for the query.
        /// </summary>
        public List<QueryRecord> QueryRecords
        {
            get
            {
                if (_queryRecords == null)
                    _queryRecords = new List<QueryRecord>();
                return _queryRecords;
            }
        }

        /// <summary>
        /// Gets the list of display items for the query.
        /// </summary>
        public List<QueryDisplayItem> DisplayItems
        {
            get
            {
                if (_queryDisplayItems == null)
                    _queryDisplayItems = new List<QueryDisplayItem>();
                return _queryDisplayItems;
            }
        }

        /// <summary>
        /// Gets the list of query keyword records for the query.
        /// </summary>
        public List<QueryKeyword> QueryKeywords
        {
            get
            {
                if (_queryKeywords == null)
                    _queryKeywords = new List<QueryKeyword>();
                return _queryKeywords;
            }
        }

        /// <summary>
        /// Gets keyword type containers to be used by the query.
        /// </summary>
        public KeywordTypeContainerList KeywordTypeContainers
        {
            get
            {
                if (_keywordTypeContainers == null)
                {
                    _keywordTypeContainers = new KeywordTypeContainerList();
                }
                return _keywordTypeContainers;
            }
        }

        /// <summary>
        /// Gets the keyword type container groups to be used by the query.
        /// </summary>
        public List<IKeywordTypeContainerGroup> KeywordTypeContainerGroups
        {
            get
            {
                if (_keywordTypeContainerGroups == null)
                {
                    _keywordTypeContainerGroups = new List<IKeywordTypeContainerGroup>();
                }
                return _keywordTypeContainerGroups;
            }
        }

        /// <summary>
        /// Gets a list of all of the clause descriptions for the query.
        /// </summary>
        public List<QueryClauseDescription> CustomClauseDescriptions
        {
            get
            {
                if (_customDescriptions == null)
                {
                    _customDescriptions = new List<QueryClauseDescription>();
                }
                return _customDescriptions;
            }
        }

        /// <summary>
        /// Determines whether the user has or does not have any security rights.
        /// </summary>
        public virtual bool CanAddSecurityKeywords
        {
            get
            {
                // Check whether there's any container groups to apply, or any containers that we haven't expanded.
                if ((_keywordTypeContainerGroups != null && _keywordTypeContainerGroups.Count > 0) || (_keywordTypeContainers != null && _keywordTypeContainers.Count > 0))
                    return true;
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the custom query item, to be cloned, if necessary.
        /// </summary>
        internal CustomQuery CustomQueryItem
        {
            get { return GetItem<CustomQuery>("CustomQuery"); }
            set { SetItem<CustomQuery>("CustomQuery", value); }
        }

        /// <summary>
        /// INtance level security.  Read-only right now, since we currently 
        /// don't allow instance-level security to be set at runtime.  
        /// </summary>
        virtual internal InstitutionQueryElement InstitutionElement
        {
            get { return null; }
        }

        internal int MaxResults
        {
            get { return _maxResults; }
            set { _maxResults = value; }
        }
        #endregion //Fields

        /// <summary>
        ///  Clears all of the member fields of this Query State object.
        ///  Useful if this query state's object still needs to be referenced somewhere.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            //members that don't need to be retained
            _primaryElement = null;
            // Setting fields to null lets the lazy getters make fresh collections on the next
            // read. The query type, the custom-query flag and MaxResults are kept.
            _customElements = null;
            _queryKeywords = null;
            _queryDisplayItems = null;
            _queryRecords = null;
            _keywordTypeContainers = null;
            _keywordTypeContainerGroups = null;
            _requiredKeywordTypes = null;
            _customDescriptions = null;
            _securityKeywordsAdded = false;
        }

        /// <summary>
        /// Copies the querystate so that other state objects don't accidentaly reference the same
        ///    base memory addresses.  Without clone, editing one querystate'd object would cause all query
        ///    states to have that edit.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // base.Clone calls Clear on the copy, which nulls every field here, so each collection
            // must be copied again below.
            QueryState newState = base.Clone() as QueryState;

            if (_primaryElement != null)
                newState._primaryElement = _primaryElement.Clone() as IQueryElement;

            // Lists are copied shallowly: each state can add or remove entries on its own, but
            // both still point to the same element objects.
            newState._customDescriptions = cloneList<QueryClauseDescription>(_customDescriptions);
            newState._customElements = cloneList<CustomQueryElementBase>(_customElements);
            newState._queryKeywords = cloneList<QueryKeyword>(_queryKeywords);
            newState._queryDisplayItems = cloneList<QueryDisplayItem>(_queryDisplayItems);
            newState._queryRecords = cloneList<QueryRecord>(_queryRecords);
            if (_keywordTypeContainers != null)
            {
                // KeywordTypeContainerList gets its own copy code, since cloneList works only on
                // List<T>.
                newState._keywordTypeContainers = new KeywordTypeContainerList();
                newState._keywordTypeContainers.AddRange(this._keywordTypeContainers);
            }
            newState._keywordTypeContainerGroups = cloneList<IKeywordTypeContainerGroup>(_keywordTypeContainerGroups);
            newState._requiredKeywordTypes = cloneHash<KeywordType>(_requiredKeywordTypes);
            newState._securityKeywordsAdded = _securityKeywordsAdded;

            return newState;
        }

        /// <summary>
        /// Use this when appending results of a subquery to the result list of this query.
        /// </summary>
        /// <param name="newItems"></param>
        public void AddDisplayItemsRange(List<QueryDisplayItem> newItems)
        {
            foreach (QueryDisplayItem item in newItems)
            {
                bool addItem = false;
                // -1 means no index is in use yet, so the first assigned index is 0.
                long maxDisplay = -1;
                long maxSort = -1;
                // The highest sort index is worked out first so a matched item placed early in the
                // list still gets a sort index above all others.
                foreach (QueryDisplayItem q in this.DisplayItems)
                {
                    if (q.SortIndex > maxSort)
                    {
                        maxSort = q.SortIndex;
                    }
                }
                foreach (QueryDisplayItem ourDisplayItem in this.DisplayItems)
                {
                    // Items are matched by TokenValue, and a match merges flags into the existing
                    // item instead of adding a copy.
                    if (item.TokenValue == ourDisplayItem.TokenValue)
                    {
                        addItem = true;
                        ourDisplayItem.Display |= item.Display;
                        ourDisplayItem.Sort |= item.Sort;
                        if (ourDisplayItem.Sort)
                        {
                            if (ourDisplayItem.SortOrder == DisplayItemOrder.NoSorting)
                                ourDisplayItem.SortOrder = item.SortOrder;
                            // A negative SortIndex means the item has no sort position yet.
                            // Example: existing sort indexes 0 and 2 give this item 3.
                            if (ourDisplayItem.SortIndex < 0)
                            {
                                ourDisplayItem.SortIndex = ++maxSort;
                            }
                        }
                        break;
                    }
                    else
                    {
                        // maxDisplay only counts items before the match, but a match never uses
                        // it.
                        if (ourDisplayItem.DisplayIndex > maxDisplay)
                        {
                            maxDisplay = ourDisplayItem.DisplayIndex;
                        }
                        if (ourDisplayItem.SortIndex > maxSort)
                        {
                            maxSort = ourDisplayItem.SortIndex;
                        }
                    }
                }
                if (!addItem)
                {
                    // Did not find the item in our query, join it
                    if (item.DisplayIndex <= maxDisplay)
                    {
                        item.DisplayIndex = ++maxDisplay;
                    }
                    if (item.SortIndex <= maxSort)
                    {
                        item.SortIndex = ++maxSort;
                    }
                    // The incoming object is added and changed in place, not copied, so the
                    // caller's item is changed as well.
                    this.DisplayItems.Add(item);
                }
            }
        }
    }
}
