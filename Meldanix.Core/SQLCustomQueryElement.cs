/*
 * Lets a caller-supplied custom query provide the FROM, WHERE and ORDER BY text verbatim, while
 * the select list and sort lookup come from the item data element.
 */
namespace Meldanix.Core
{
    internal class SQLCustomQueryElement : ItemDataQueryElement
    {
        #region Constructor
        internal SQLCustomQueryElement(CustomQuery query) : base()
        {
            _customQuery = query;
        }
        #endregion

        #region Private members
        CustomQuery _customQuery;
        #endregion

        #region QueryElement implementation
        /// <summary>
        /// The inherited select columns are prefixed with this alias, so they come out as, for
        /// example, "dranerel.itemdata.itemnum".
        /// </summary>
        public override string Alias
        {
            get { return "dranerel.itemdata"; }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.Builder.Append(_customQuery.FromClause);
            return true;
        }
        /// <summary>
        /// Returns true even when the custom WHERE text is empty.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.Builder.Append(_customQuery.WhereClause);
            return true;
        }
        /// <summary>
        /// ORDER BY is written only when the custom order text is non-empty.
        /// </summary>
        public override bool GetOrderByClause(QueryGeneratorState queryState)
        {
            if(_customQuery.OrderClause.Length > 0)
            {
                queryState.Builder.Append(" ORDER BY ");
                queryState.Builder.Append(_customQuery.OrderClause);
                return true;
            }
            return false;
        }
        #endregion
    }
}
