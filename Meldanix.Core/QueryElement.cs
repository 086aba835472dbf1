using System;

 using Meldanix.Keywords;
using Meldanix.Data;

namespace Meldanix.Core
{
    #region Base Classes

    public abstract class QueryElementBase : IQueryElement
    {
        #region Field Members

        private string _tag = "";
        private IKeywordTypeContainer _context;
        private IQueryElement _ItemDataElement;
        private bool _containsDisplayColumn;

        #endregion

        // returns the table name
        public abstract string TableName { get; }

        // uses the query state to put the from clause together
        public abstract bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc);

        // uses the query state to put the where clause together
        public abstract bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc);

        public abstract Object Clone();

        #region Methods

        /// <summary>
        /// Column positions are treated as 1-based. Zero means the table is missing or the column
        /// was not found, and negative positions are also turned into zero.
        /// </summary>
        internal long getColumnIndex(TableDefinition tableDef, string columnName)
        {
            if (null != tableDef)
            {
                long index = tableDef.GetColumnPosition(columnName);
                if (index > 0)
                {
                    return index;
                }
            }
            return 0;
        }

        #endregion

        #region Interface Definition

        public virtual string CountColumn
        {
            get
            {
                IQueryElement primary = PrimaryElement;
                // The count column always comes from the primary element, so reading it throws
                // when no primary is set.
                Meldanix.Common.Guard.VerifyArgumentNotNull(primary, "No Primary Element set");
                return primary.CountColumn;
            }
        }


        // We support ND of parents, in that case, even if one is a primary, we have to make sure
        // all are primary. this function is used to delegate that out to the implementation for the element itself
        public virtual bool IsPrimaryDisplay(QueryDisplayItem displayItem)
        {
            // The user object is always acceptable, it will always be a single
            // instance of the object
            return true;
        }

        // Tables are aliased if more than one table is used in the query.  This allows 
        // us to join to the same table twice.
        public virtual string Alias
        {
            get { return TableName; }
        }

        // Other objects store a tag to help determine where they need to come into play
        // i.e. get the table name so that we can use it in the select statement
        public virtual string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        // Context is used to determine what is legal and what is not for should this element
        // be used for permission checking, etc.
        public virtual IKeywordTypeContainer Context
        {
            get { return _context; }
            set
            {
                // Assigning the same context again does not raise contextChanged.
                if (_context != value)
                {
                    _context = value;
                    contextChanged();
                }
            }
        }

        // Needed only for the user name, which needs the data actually joined into another element
        // i.e. join to user account to get user name
        public virtual IQueryElement PrimaryElement
        {
            get { return _ItemDataElement; }
            set { _ItemDataElement = value; }
        }

        // The user name needs to be joined to the document for display. We return this flag
        // to make display list managment easier to implement
        public virtual bool JoinToPrimary
        {
            get { return false; }
        }

        public bool ContainsDisplayColumn
        {
            get { return this._containsDisplayColumn; }
            set { this._containsDisplayColumn = value; }
        }
        #endregion

        #region Select Methods

        // Number to select from the element
        public virtual long SelectColumnCount
        {
            get { return 0; }
        }

        // Need a way to know this so that we can get the actual display names for the group by clauses
        // on a join (i.e. get the object name for the user name join)
        public virtual bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            return false;
        }

        #endregion

        #region OrderBy Methods

        // Given the display item, we must know what column in the select list is represented
        // this allows us to order the columns independent of how they are actually added to the
        // select clause
        public virtual long GetSortItemColumn(QueryDisplayItem item)
        {
            return 0;
        }

        // sort order that the element needs to sort in, if sorting order is mixed in the sort list
        public virtual QuerySortOrder SortOrder {
            get { return QuerySortOrder.ASC; }
        }

        // implements any ordering that the element needs to have, the element needs to control
        // ordering even if a column is not going to be added so that the proper ordering can be
        // acheived? This is needed for date ranging...
        public virtual bool GetOrderByClause(QueryGeneratorState queryState)
        {
            return false;
        }

        #endregion

        #region Group By Methods

        // For those elements that can add columns to the select list, we can group by those columns.
        public virtual bool GetGroupByClauseColumn(QueryGeneratorState queryState,
            QueryClauseDescription desc, long index)
        {
            // By default, grouping uses the same column text that the select list uses.
            return GetSelectClauseColumn(queryState, desc, index);
        }
        #endregion

        #region Protected Methods

        // notifies the implementation that the search context has changed
        protected virtual void contextChanged()
        {
        }

        #endregion
    }

    #region Custom Base

    public abstract class CustomQueryElementBase : QueryElementBase
    {
        public abstract override int GetHashCode();

        // If you sub-class CustomQuery, and you have extensible elements, you can use this
        // to help with equality
        public abstract override bool Equals(object obj);

        /// <summary>
        /// Helper for Equals overrides. An object of another type, or null, is never equal.
        /// </summary>
        protected static bool Equals<T>(object obj, IEquatable<T> me)
            where T : class
        {
            T t = obj as T;
            if (null == t)
            {
                return false;
            }

            return me.Equals(t);
        }
    }

    #endregion

    #region Translated Base

    public abstract class TranslatedQueryElementBase : QueryElementBase
    {
        private long _LCID = 0;
        internal long LCID
        {
            get { return _LCID; }
            set { _LCID = value; }
        }

        internal bool LoadTranslations
        {
            get
            {
                // An LCID of zero means no language is set, and translations are skipped.
                if (LCID == 0) return false;
                return true;
            }
        }

        public override object Clone()
        {
            // The memberwise copy already holds the LCID, so setting it again changes nothing.
            TranslatedQueryElementBase tqeb = this.MemberwiseClone() as TranslatedQueryElementBase;
            tqeb.LCID = this._LCID;
            
            return tqeb;
        }
    }

    #endregion

    #endregion
}
