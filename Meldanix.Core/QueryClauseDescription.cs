namespace Meldanix.Core
{
    /// <summary>
    /// Contains elements which describe a portion of the WHERE clauses of a document/folder manager query.
    /// Each query description gets turned into a separate query after query
    /// generation. Multiple query descriptions are unioned.
    /// Most of the elements in the query description are AND'ed together.
    /// </summary>
    using System.Collections.Generic;
    using Meldanix.Common.Core.Keywords;
    using Meldanix.Data;
    using Meldanix.Keywords;

    /// <summary>
    /// Properties are created on first read, so callers never see null collections.
    /// </summary>
    public class QueryClauseDescription
    {
        #region Fields

        private List<IKeywordTypeContainer> _keywordTypeContainers;
        private List<IKeywordTypeContainerGroup> _keywordTypeContainerGroups;
        private KeywordTypeList _keywordTypes;
        private KeywordTypeList _displayOnlyKeywordTypes;
        private KeywordRecordTypeList _keywordRecordTypes;
        private Dictionary<KeywordType, KeywordRecordType> _forceStorage;
        private List<IQueryElement> _queryElements;
        private bool _dateRangeAdded;

        #endregion

        #region Internal Properties

        internal bool DateRange
        {
            get
            {
                return _dateRangeAdded;
            }
            set
            {
                _dateRangeAdded = value;
            }
        }

        internal KeywordTypeList KeywordTypes
        {
            get
            {
                if (null == _keywordTypes)
                {
                    _keywordTypes = new KeywordTypeList();
                }

                return _keywordTypes;
            }
        }

        internal KeywordTypeList DisplayOnlyKeywordTypes
        {
            get
            {
                if (null == _displayOnlyKeywordTypes)
                {
                    _displayOnlyKeywordTypes = new KeywordTypeList();
                }

                return _displayOnlyKeywordTypes;
            }
        }

        internal KeywordRecordTypeList KeywordRecordTypes
        {
            get
            {
                if (null == _keywordRecordTypes)
                {
                    _keywordRecordTypes = new KeywordRecordTypeList();
                }

                return _keywordRecordTypes;
            }
        }

        /// <summary>
        /// Keyword types pinned to one record type; the keyword only path fills this for each non
        /// null slot.
        /// </summary>
        internal Dictionary<KeywordType, KeywordRecordType> ForceStorage
        {
            get
            {
                if (null == _forceStorage)
                {
                    _forceStorage = new Dictionary<KeywordType, KeywordRecordType>();
                }

                return _forceStorage;
            }
        }

        internal List<IKeywordTypeContainerGroup> KeywordTypeContainerGroups
        {
            get
            {
                if (null == _keywordTypeContainerGroups)
                {
                    _keywordTypeContainerGroups = new List<IKeywordTypeContainerGroup>();
                }

                return _keywordTypeContainerGroups;
            }
        }

        internal List<IKeywordTypeContainer> KeywordTypeContainers
        {
            get
            {
                if (null == _keywordTypeContainers)
                {
                    _keywordTypeContainers = new List<IKeywordTypeContainer>();
                }

                return _keywordTypeContainers;
            }
        }

        /// <summary>
        /// The context of the query generation, meaning a document or folder type container.
        /// </summary>
        internal IKeywordTypeContainer Context
        {
            get
            {
                // The KeywordTypeContainers list is immediately populated from Document/Folder Types in the PRODUCER part of query, which makes it very large hence we check for it's existence
                // Otherwise it gets populated from grouping and we always select first type container from list of Document/Folder Types
                if (this.KeywordTypeContainers.Count > 0)
                {
                    return this.KeywordTypeContainers[0];
                }

                // This can load each group's containers until a non empty one is found, so it may
                // cost more than the direct branch.
                foreach (IKeywordTypeContainerGroup dtg in this.KeywordTypeContainerGroups)
                {
                    KeywordTypeContainerList list = dtg.GetKeywordTypeContainers();
                    if (list.Count > 0)
                    {
                        return list[0];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Used to store complex elements, to be used when module clauses are parsed.
        /// </summary>
        internal List<IQueryElement> CustomElements
        {
            get
            {
                if (null == _queryElements)
                {
                    _queryElements = new List<IQueryElement>();
                }

                return _queryElements;
            }
        }

        #endregion
    }
}
