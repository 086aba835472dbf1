/*
 * Collects the settings for one SQL Server join: the join type fixed at construction, the ON
 * items, and either a table definition or an inline view, each with an alias. The setters validate
 * their arguments and return the builder for chaining. Build turns the collected state into a
 * SqlServerJoinQueryClause, choosing the table form whenever a table definition has been set.
 */
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerJoinQueryBuilder : JoinQueryBuilder
    {
        private IEnumerable<IJoinItem> _joinItems;
        private JoinType _jointype;
        private TableDefinition _tableDefinition;
        /// <summary>
        /// Shared by SetTable and SetInlineView, so the alias from whichever was called last is the
        /// one kept.
        /// </summary>
        private string _tableAlias;
        private SqlServerSelectQueryBuilder _inlineViewToJoin;

        internal SqlServerJoinQueryBuilder(JoinType joinType)
        {
            _jointype = joinType;
        }

        public override JoinQueryBuilder SetIJoinItems(IEnumerable<IJoinItem> joinItems)
        {
            Guard.VerifyArgumentNotNull(joinItems, nameof(joinItems));
            _joinItems = joinItems;
            return this;
        }

        public override JoinQueryBuilder SetInlineView(SelectQueryBuilder subQueryBuilder, string tableAlias)
        {
            Guard.VerifyArgumentNotNull(subQueryBuilder, nameof(subQueryBuilder));
            Guard.StringIsNotNullOrEmpty(tableAlias, nameof(tableAlias));
           
            // Only the SQL Server select builder is accepted, because the clause stores it as that
            // type and AppendJoinClause later calls its PopulateQueryNodes and AppendTo. Any other
            // builder type raises QueryBuildingException.
            if (subQueryBuilder is SqlServerSelectQueryBuilder builder)
            {
                _inlineViewToJoin = builder;
                _tableAlias = tableAlias;
            }
            else
            {
                throw new QueryBuildingException("SetInlineView requires instance of SqlServerSelectQueryBuilder");
            }
            
            return this;
        }

        public override JoinQueryBuilder SetTable(TableDefinition table, string tableAlias)
        {
            Guard.VerifyArgumentNotNull(table, nameof(table));
            Guard.StringIsNotNullOrEmpty(tableAlias, nameof(tableAlias));
            _tableDefinition = table;
            _tableAlias = tableAlias;
            return this;
        }

        internal SqlServerJoinQueryClause Build()
        {
            // The table variant wins if both a table and an inline view were set.
            if (_tableDefinition != null)
            {
                // this is the table variant
                return new SqlServerJoinQueryClause(_joinItems, _jointype, _tableDefinition.TableName, _tableDefinition.SchemaName, _tableAlias);
            }

            // this is the inline view variant
            return new SqlServerJoinQueryClause(_joinItems, _jointype, _inlineViewToJoin, _tableAlias);
        }
    }
}
