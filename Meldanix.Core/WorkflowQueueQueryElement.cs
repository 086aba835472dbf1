using System;

namespace Meldanix.Core
{
    /// <summary>
    /// WorkflowQueueQueryElement
    /// Class that handles all query joins, column selections, etc. for the dranerel.lcstate table 
    /// </summary>
    internal class WorkflowQueueQueryElement : TranslatedQueryElementBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workflowQueryElement">The <see cref="WorkflowQueryElement"/> to join to</param>
        public WorkflowQueueQueryElement(IQueryElement workflowQueryElement)
        {
            PrimaryElement = workflowQueryElement;
        }

        #region public
        /// <summary>
        /// Performs a "deep-copy" clone of this query element.
        /// </summary>
        /// <returns>The cloned <see cref="Object"/>.</returns>
        public override object Clone()
        {
            return MemberwiseClone();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Alias
        /// </summary>
        public override string Alias
        {
            get
            {
                return "lcs";
            }
        }

        /// <summary>
        /// TableName
        /// </summary>
        public override string TableName
        {
            get
            {
                if (!LoadTranslations)
                {
                    return "dranerel.lcstate";
                }
                else
                {
                    return "dranerel.exporttranslate";
                }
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
                return 1;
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
            return handleSortAndGroupByClauseColumns(true, queryState, desc, index);
        }

        /// <summary>
        /// Gets the index within the sort clause that is represented by the specified DisplayToken.
        /// </summary>
        /// <param name="item">Required. The <see cref="QueryDisplayItem"/>.</param>
        /// <returns>The index <see langword="0"/> = not found.</returns>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            long retVal = 0;
            if (item.TokenValue == DisplayItemAttribute.WorkflowQueue)
            {
                retVal = 1;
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
            queryState.CheckTableAlias(Alias); // Guard to ensure valid alias
            WorkflowQueryElement workflowQueryElement = PrimaryElement as WorkflowQueryElement;
            string join;
            // When the primary element is not a WorkflowQueryElement, or is a Base one, the state
            // row may be missing, so an outer join keeps the document. The inner-join types
            // already require a state, so the inner join here drops no rows.
            if (workflowQueryElement == null || workflowQueryElement.QueryElementType == WorkflowQueryElement.WorkflowQueryElementType.Base)
            {
                join = "LEFT OUTER JOIN";
            }
            else
            {
                join = "INNER JOIN";
            }
            if (!LoadTranslations)
            {
                queryState.Builder.AppendFormat("{0} {1} {2} ON ({3}.statenum = {2}.statenum)", join, TableName, Alias, PrimaryElement.Alias);
            }
            else
            {
                // With translations on, state names come from dranerel.exporttranslate, filtered on key
                // type 31, column 1 and the session LCID. The join must keep all four conditions,
                // or each state can match several rows.
                queryState.Builder.AppendFormat("{0} {1} {2} ON ({3}.statenum = {2}.keynum and {2}.keykeytype = 31 and {2}.columnid = 1 and {2}.exportlcid = {4})", join, TableName, Alias, PrimaryElement.Alias, LCID);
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
            return false;
        }

        /// <summary>
        /// Gets the group by clause column. Used to gather string representation of a group by clause column
        /// </summary>
        /// <param name="queryState">Required. The runtime state of the query generator.</param>
        /// <param name="desc">Required. The clause description.</param>
        /// <param name="index">Required. The index of the element being selected.</param>
        /// <returns><c>true</c> if the column was successfully added; otherwise, <see langword="false" /></returns>
        public override bool GetGroupByClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            return handleSortAndGroupByClauseColumns(false, queryState, desc, index);
        }

        /// <summary>
        /// The select list aliases exportname AS statename, so the result column has the same name
        /// whether or not translations are on. Group by passes false, because a column alias is not
        /// allowed there.
        /// </summary>
        private bool handleSortAndGroupByClauseColumns(bool sqlAlias, QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (!LoadTranslations)
            {
                queryState.Builder.AppendFormat("{0}.statename", Alias);
            }
            else
            {
                queryState.Builder.AppendFormat("{0}.exportname", Alias);
                if (sqlAlias)
                {
                    queryState.Builder.Append(" AS statename");
                }
            }
            return true;
        }
    }
}
