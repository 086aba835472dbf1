/*
 * Renders one UNION branch for SQL Server. SetQuery stores a SQL Server select builder,
 * SetUnionAll switches the keyword to UNION ALL, and Build writes the keyword and then the
 * select's text into the outer query's builder. SetQuery must be called before Build, because
 * Build reads the stored select.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerUnionQueryBuilder : UnionQueryBuilder
    {
        private bool _unionAll;
        private SqlServerSelectQueryBuilder _selectQuery;
        private readonly DataTypeConverter _dataTypeConverter;

        internal SqlServerUnionQueryBuilder(DataTypeConverter dataTypeConverter)
        {
            _dataTypeConverter = dataTypeConverter;
        }

        public override SelectQueryBuilder CreateSelectQueryBuilder()
        {
            return new SqlServerSelectQueryBuilder(new QueryNodeBuilder(), _dataTypeConverter);
        }

        public override UnionQueryBuilder SetQuery(SelectQueryBuilder selectQueryBuilder)
        {
            if (selectQueryBuilder is SqlServerSelectQueryBuilder sqlServerSelectQueryBuilder)
            {
                _selectQuery = sqlServerSelectQueryBuilder;
                return this;
            }
            // Any other SelectQueryBuilder subtype is rejected, since Build calls
            // PopulateQueryNodes and AppendTo, which belong to the SQL Server type.
            throw new QueryBuildingException("A SqlServerSelectQueryBuilder must be used as the query in a union clause.");
        }

        public override UnionQueryBuilder SetUnionAll()
        {
            _unionAll = true;
            return this;
        }

        internal void Build(QueryNodeBuilder queryNodeBuilder)
        {
            queryNodeBuilder.Append(" UNION " + (_unionAll ? "ALL " : string.Empty));
            // Population runs first so that the select's nodes exist before they are copied into
            // the outer builder.
            _selectQuery.PopulateQueryNodes();
            _selectQuery.AppendTo(queryNodeBuilder);
        }
    }
}
