using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common;

namespace Meldanix.Core
{
    /// <summary>
    /// WorkflowQueryElement
    /// Object that handles all query joins, column selections, etc. for the workflow tables 
    /// that do not require translation lookups (i.e. dranerel.itemlc and dranerel.workitemlc)
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class WorkflowQueryElement : QueryElementBase
    {
        /// <summary>
        /// Types of WorkflowQueryElements
        /// </summary>
        internal enum WorkflowQueryElementType : long
        {
            /// <summary>
            /// The Base, contains all the join logic for dranerel.itemlc and dranerel.workitemlc
            /// </summary>
            Base = 0L,

            /// <summary>
            /// Used to return dranerel.itemlc columns if only querying on documents with workflow
            /// </summary>
            InnerJoinItemLC = 1L,

            /// <summary>
            /// Used to return dranerel.workitemlc columns if only querying on WorkItemLC records
            /// </summary>
            InnerJoinWorkItemLC = 2L
        }
        #region Private Members
        /// <summary>
        /// The QueryElementType
        /// </summary>
        private readonly WorkflowQueryElementType _elementType;

        /// <summary>
        /// Columns that need to be selected from the underlying table
        /// </summary>
        private List<string> _selectColumns = new List<string>();

        /// <summary>
        /// table name
        /// </summary>
        private readonly string _tableName;

        /// <summary>
        /// alias
        /// </summary>
        private readonly string _alias;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">The type of WorkflowQueryElement to instantiate</param>
        internal WorkflowQueryElement(WorkflowQueryElementType type)
        {
            // Each type fixes the three select columns, the table and the alias together, so the
            // column list must stay in step with the join built in GetFromClause. Base is not
            // handled here and leaves table and alias null, so only the parameterless constructor
            // gives Base its itemlc settings.
            switch (type)
            {
                case WorkflowQueryElementType.InnerJoinItemLC:
                    _selectColumns.Add("statenum");
                    _selectColumns.Add("transdate");
                    _selectColumns.Add("transitnum");
                    _tableName = "dranerel.itemlc";
                    _alias = "itlc";
                    break;
                // Priority takes the third slot here in place of transitnum, because this type
                // selects from dranerel.workitemlc.
                case WorkflowQueryElementType.InnerJoinWorkItemLC:
                    _selectColumns.Add("statenum");
                    _selectColumns.Add("transdate");
                    _selectColumns.Add("priority");
                    _tableName = "dranerel.workitemlc";
                    _alias = "wlc";
                    break;
            }
            _elementType = type;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WorkflowQueryElement()
        {
            // dranerel.itemlc and dranerel.workitemlc contain the same two column names, alias them in the select statement
            // to avoid ambiguous column names
            _selectColumns.Add("statenum");
            // The order statenum, transdate, transitnum lines up with the sort indexes 1, 2 and 3
            // returned by GetSortItemColumn.
            _selectColumns.Add("transdate");
            _selectColumns.Add("transitnum");
            // This is the default element type
            _elementType = WorkflowQueryElementType.Base;
            // Set to itemlc
            _tableName = "dranerel.itemlc";
            _alias = "itlc";
        }
        #endregion

        #region public
        /// <summary>
        /// Performs a "deep-copy" clone of this query element.
        /// </summary>
        /// <returns>The cloned <see cref="IQueryElement"/>.</returns>
        public override object Clone()
        {
            // MemberwiseClone shares the list reference, so the clone gets its own list. Without
            // that, adding columns to one copy would change the other.
            var element = MemberwiseClone() as WorkflowQueryElement;
            element._selectColumns = new List<string>();
            element._selectColumns.AddRange(_selectColumns);
            return element;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the WorkflowQueryElementType of this instance
        /// </summary>
        internal WorkflowQueryElementType QueryElementType
        {
            get
            {
                return _elementType;
            }
        }

        /// <summary>
        /// Alias
        /// </summary>
        public override string Alias
        {
            get
            {
                return _alias;
            }
        }

        /// <summary>
        /// TableName
        /// </summary>
        public override string TableName
        {
            get
            {
                return _tableName;
            }
        }

        /// <summary>
        /// Should the element be joined to the primary table?
        /// </summary>
        public override bool JoinToPrimary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The number of select clause columns to return.
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                return _selectColumns.Count;
            }
        }
        #endregion

        /// <summary>
        /// Gets the select clause column. Used to gather string representation of a select clause column
        /// </summary>
        /// <param name="queryState">Required. The runtime state of the query generator.</param>
        /// <param name="desc">Required. The clause description.</param>
        /// <param name="index">Required. The index of the element being selected.</param>
        /// <returns><c>true</c> if the column was successfully added; otherwise, <see langword="false" /></returns>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            // add the requested column
            queryState.Builder.AppendFormat("{0}.{1}", _alias, _selectColumns[(int)index]);
            return true;
        }

        /// <summary>
        /// Gets the index within the sort clause that is represented by the specified DisplayToken.
        /// </summary>
        /// <param name="item">Required. The <see cref="QueryDisplayItem"/>.</param>
        /// <returns>The index <see langword="0"/> = not found.</returns>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            long retVal = 0;
            // These indexes are 1-based positions in _selectColumns, and 0 means the item is not
            // found. Index 3 means priority only for InnerJoinWorkItemLC; for the other types the
            // third column is transitnum.
            switch (item.TokenValue)
            {
                case DisplayItemAttribute.WorkflowState:
                    retVal = 1;
                    break;
                case DisplayItemAttribute.WorkflowDate:
                    retVal = 2;
                    break;
                case DisplayItemAttribute.WorkflowPriority:
                    retVal = 3;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the from clause. Used to gather string representation of a from clause.
        /// </summary>
        /// <param name="queryState">Required. The runtime state of the query generator.</param>
        /// <param name="desc">Required. The clause description.</param>
        /// <returns><c>true</c> if the tokens were successfully added; otherwise, <see langword="false" />.</returns>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // Guard to ensure valid alias
            queryState.CheckTableAlias(_alias);
            // Base left-joins both lifecycle tables. Its where clause then keeps only the rows
            // where both joins found nothing, that is, documents in no workflow at all. The
            // inner-join types keep only the rows that do match.
            switch (_elementType)
            {
                case WorkflowQueryElementType.Base:
                    queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({2}.itemnum = {1}.itemnum) ", _tableName, _alias, PrimaryElement.Alias);
                    // The workitemlc alias is fixed as "wlc" and is not passed through
                    // CheckTableAlias. It must match the literal used in GetWhereClause.
                    queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({2}.itemnum = {1}.contentnum)", "dranerel.workitemlc", "wlc", PrimaryElement.Alias);
                    break;
                case WorkflowQueryElementType.InnerJoinItemLC:
                    queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({2}.itemnum = {1}.itemnum)", _tableName, _alias, PrimaryElement.Alias);
                    break;
                case WorkflowQueryElementType.InnerJoinWorkItemLC:
                    queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({2}.itemnum = {1}.contentnum)", _tableName, _alias, PrimaryElement.Alias);
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Gets the where clause.  Used to gather string representation of a where clause.
        /// </summary>
        /// <param name="queryState">Required. The runtime state of the query generator.</param>
        /// <param name="desc">Required. The clause description.</param>
        /// <returns><c>true</c> if the at least one clause is processed; otherwise, <see langword="false" />.</returns>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            if (_elementType == WorkflowQueryElementType.Base)
            {
                // Only Base adds a filter. The two IS NULL tests together turn the outer joins
                // into an anti-join.
                queryState.Builder.AppendFormat("({0}.itemnum IS NULL AND {1}.contentnum IS NULL)", _alias, "wlc");
                return true;
            }
            return false;
        }
    }
}
