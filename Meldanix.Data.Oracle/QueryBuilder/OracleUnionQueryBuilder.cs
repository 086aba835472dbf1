/*
 * Holds one branch of a compound SELECT. The caller creates a select builder here, fills it,
 * passes it back with SetQuery and may ask for UNION ALL. The owning select builder later calls
 * Build, which appends the keyword and then this branch's SQL into the owner's node list.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal class OracleUnionQueryBuilder : UnionQueryBuilder
    {
        private readonly DataTypeConverter _dataTypeConverter;
        private OracleSelectQueryBuilder _selectQuery;
        private bool _unionAll;

        internal OracleUnionQueryBuilder(DataTypeConverter dataTypeConverter)
        {
            _dataTypeConverter = dataTypeConverter;
        }
        
        public override SelectQueryBuilder CreateSelectQueryBuilder()
        {
            // Each branch gets its own node builder, so its SQL is produced separately and copied
            // into the outer query by Build.
            return new OracleSelectQueryBuilder(new QueryNodeBuilder(), _dataTypeConverter);
        }

        public override UnionQueryBuilder SetQuery(SelectQueryBuilder selectQueryBuilder)
        {
            if (selectQueryBuilder is OracleSelectQueryBuilder udc)
            {
                _selectQuery = udc;
                return this;
            }

            throw new QueryBuildingException("An OracleSelectQueryBuilder must be used as the query in a union clause.");
        }

        public override UnionQueryBuilder SetUnionAll()
        {
            _unionAll = true;
            return this;
        }

        internal void Build(QueryNodeBuilder queryNodeBuilder)
        {
            queryNodeBuilder.Append(" UNION " + (_unionAll ? "ALL " : string.Empty));

            _selectQuery.PopulateQueryNodes();
            _selectQuery.AppendTo(queryNodeBuilder);
        }
    }
}
