using System;

using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// The NullQueryElement holds the "NULL" members of the query statement, at this point
    /// it is mostly just used for Document Grids (and our sort items can not sort a column,
    /// so the null element is used for columns pretending to be something they are not).
    /// NOTE: try to keep this as lean as possible
    /// </summary>
    internal class NullQueryElement : IQueryElement
    {
        #region Member Variables

        private QueryDisplayItem _sortItem;

        #endregion

        #region Properties

        // if the sort item matches or the object is part of the list
        public QueryDisplayItem SortItem
        {
            get { return _sortItem; }
            set { _sortItem = value; }
        }

        #endregion

        #region IQueryElement Members

        // gross, this is not where this should be considered so the element knows
        // how to implement it. Bad. This is really to do query on just the count of 
        // documents. The count column is what is concated to along with any bad data
        // indicator to get to the standard query returns.
        public string CountColumn
        {
            get { return String.Empty; }
        }

        // after discussion -- since this holds the sort item columns only
        // return true for now to ensure nobody else knows about members of this list at least
        public bool IsPrimaryDisplay(QueryDisplayItem item)
        {
            return true;
        }

        // helps with select list -- we don't use this anymore
        public string Alias
        {
            get { return ""; }
        }

        // helps with select list - we don't use this anymore.
        public string TableName
        {
            get { return "";}
        }

        // helps with select list - we don't use this anymore
        public string Tag
        {
            get { return ""; }
            set { ; }
        }

        // context needed so that the kwt can have "stuff" permissioned on it
        // doesn't need it
        public IKeywordTypeContainer Context
        {
            get { return null; }
            set { ;}
        }

        // if we need the object the set the sort item to behave the same to get 
        // the proper data
        public IQueryElement PrimaryElement
        {
            get { return null; }
            set { ; }
        }

        // sort columns never join
        public bool JoinToPrimary
        {
            get { return false; }
        }

        public bool ContainsDisplayColumn
        {
            get { return false; }
            set { ;}
        }

        // select one column, two for keyword set types
        public long SelectColumnCount
        {
            get 
            {
                // Keyword set types take two select columns, a value and a currency, to match the
                // real keyword column layout.
                if(_sortItem != null &&
                    _sortItem.KeywordType != null &&
                    _sortItem.KeywordType.DataType == KeywordDataType.dtKeywordSet)
                {
                    return 2;
                }
                return 1;
            }
        }

        // gets the actual data for the column. used for currency and set keywords primarily
        public bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (_sortItem != null && _sortItem.KeywordType != null)
            {
                if (index == 0)
                {
                    // The aliases carry the keyword type ID, so that several null columns in one
                    // select list keep distinct names. For example, type 12 gives NULLVALUE_12 and
                    // NULLCURR_12.
                    queryState.Builder.Append("NULL as NULLVALUE_").Append(_sortItem.KeywordType.ID);
                }
                else //index == 1
                {
                    queryState.Builder.Append("NULL as NULLCURR_").Append(_sortItem.KeywordType.ID);
                }
            }
            else
            {
                queryState.Builder.Append("NULL");
            }
            return true;
        }

        // gets the sort item column
        public long GetSortItemColumn(QueryDisplayItem item)
        {
            // Compares by reference, so only the exact sort item instance maps to column 1.
            if (_sortItem != null && _sortItem == item)
            {
                return 1;
            }

            return 0;
        }

        public QuerySortOrder SortOrder
        {
            get { return QuerySortOrder.DESC; }
        }

        // no need to join anything as all of the columns are match ups for fake items
        public bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        // where clause not needed
        public bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        public bool GetOrderByClause(QueryGeneratorState queryState)
        {
            return false;
        }

        public bool GetGroupByClauseColumn(QueryGeneratorState queryState, 
                                            QueryClauseDescription desc, long index)
        
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Implements IClonable so that the Query object can be duplicated
        /// </summary>
        /// <returns>cloned object</returns>
        public object Clone()
        {
            NullQueryElement nullElement = (NullQueryElement)this.MemberwiseClone();

            if (_sortItem != null)
            {
                // The sort item is copied deeply, so clones do not share it.
                nullElement._sortItem = _sortItem.Clone() as QueryDisplayItem;
            }
            return nullElement;
        }
    }
}
