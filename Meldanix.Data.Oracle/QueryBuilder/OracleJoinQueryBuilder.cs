using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Best Practice: Builder Pattern.
    /// This class contains the builder for join query clause.
    /// </summary>
    internal class OracleJoinQueryBuilder : JoinQueryBuilder
    {
        /// <summary>
        /// Only one of _inlineViewToJoin or _tableDefinition is used; Build chooses the table when
        /// both are set.
        /// </summary>
        private OracleSelectQueryBuilder _inlineViewToJoin;

        private IEnumerable<IJoinItem> _joinItems;

        private JoinType _jointype;

        private TableDefinition _tableDefinition;

        private string _tableAlias;

        internal OracleJoinQueryBuilder(JoinType joinType)
        {
            _jointype = joinType;
        }

        /// <summary>
        /// Sets the JoinItems which will hold the information
        /// to construct the join clause.
        /// </summary>
        /// <param name="joinItems">collection of join information containers </param>
        /// <returns>Returns the instance itself</returns>
        public override JoinQueryBuilder SetIJoinItems(IEnumerable<IJoinItem> joinItems)
        {
            Guard.VerifyArgumentNotNull(joinItems, "joinItems");
            _joinItems = joinItems;
            return this;
        }

        /// <summary>
        /// Sets the sub query of the inline view.
        /// </summary>
        /// <param name="subQueryBuilder">The inline view query to join to</param>
        /// <param name="tableAlias">The alias of the view</param>
        /// <returns>Returns the instance of the join builder</returns>
        public override JoinQueryBuilder SetInlineView(SelectQueryBuilder subQueryBuilder, string tableAlias)
        {
            Guard.VerifyArgumentNotNull(subQueryBuilder, "subQueryBuilder");
            Guard.StringIsNotNullOrEmpty(tableAlias, "tableAlias");

            // Only Oracle builders are accepted, because OracleJoinItemVisitor calls
            // PopulateQueryNodes and AppendTo on the inline view.
            if (subQueryBuilder is OracleSelectQueryBuilder oracleSubQueryBuilder)
            {
                _inlineViewToJoin = oracleSubQueryBuilder;
                _tableAlias = tableAlias;
            }
            else
            {
                throw new QueryBuildingException("SetInlineView requires instance of OracleSelectQueryBuilder");
            }

            return this;
        }

        /// <summary>
        /// Sets the table to be joined.
        /// </summary>
        /// <param name="table">The table object</param>
        /// <param name="tableAlias">The alias of the table</param>
        /// <returns>Returns the instance of the join builder</returns>
        public override JoinQueryBuilder SetTable(TableDefinition table, string tableAlias)
        {
            Guard.VerifyArgumentNotNull(table, "table");
            Guard.StringIsNotNullOrEmpty(tableAlias, "tableAlias");

            _tableDefinition = table;
            _tableAlias = tableAlias;

            return this;
        }

        /// <summary>
        /// Builds the join query clause with the information computed
        /// by the instance of the builder.
        /// </summary>
        /// <returns>Returns the join clause built with the 
        /// instance of the builder.</returns>
        internal OracleJoinQueryClause Build()
        {
            // If SetTable was called, Build uses the table even if SetInlineView was called as
            // well.
            if (_tableDefinition != null)
            {
                return new OracleJoinQueryClause(_joinItems, _jointype, _tableDefinition.TableName, _tableDefinition.SchemaName, _tableAlias);
            }

            // Reached when no table was set; if SetInlineView was not called either, the inline
            // view is null.
            return new OracleJoinQueryClause(_joinItems, _jointype, _inlineViewToJoin, _tableAlias);
        }
    }
}
