using System;

namespace Meldanix.Core
{
    /// <summary>
    /// WorkflowLifeCycleQueryElement
    /// Class that handles all query joins, column selections, etc. for the dranerel.lifcycle table
    /// </summary>
    internal class WorkflowLifeCycleQueryElement : TranslatedQueryElementBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workflowQueryElement">The <see cref="WorkflowQueryElement"/> to join to</param>
        public WorkflowLifeCycleQueryElement(IQueryElement workflowQueryElement)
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
                return "lc";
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
                    return "dranerel.lifecycle";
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
            if (item.TokenValue == DisplayItemAttribute.LifeCycleName)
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
            if (!LoadTranslations)
            {
                // The join is always an outer join, so documents without a life cycle stay in the
                // result with a null name.
                queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({2}.lcnum = {1}.lcnum)", TableName, Alias, PrimaryElement.Alias);
            }
            else
            {
                // Life cycles use key type 30 in the same translation table that states read with
                // type 31. Leaving out the type or the LCID condition would multiply the rows.
                queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({2}.lcnum = {1}.keynum and {1}.keykeytype = 30 and {1}.columnid = 1 and {1}.exportlcid = {3})", TableName, Alias, PrimaryElement.Alias, LCID);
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
        /// This mirrors the queue element: "AS lifecyclename" is added only for the select list, so
        /// translated and untranslated queries return the same column name.
        /// </summary>
        private bool handleSortAndGroupByClauseColumns(bool sqlAlias, QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (!LoadTranslations)
            {
                queryState.Builder.AppendFormat("{0}.lifecyclename", Alias);
            }
            else
            {
                queryState.Builder.AppendFormat("{0}.exportname", Alias);
                if (sqlAlias)
                {
                    queryState.Builder.Append(" AS lifecyclename");
                }
            }
            return true;
        }
    }
}
