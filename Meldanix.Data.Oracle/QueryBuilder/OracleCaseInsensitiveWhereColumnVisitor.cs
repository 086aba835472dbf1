/*
 * Routes WHERE operands for case-insensitive conditions: a database column goes to the
 * case-insensitive column visitor that was passed in, while an SQL expression operand is refused.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System;
    using DataProvider.QueryBuilder;

    internal sealed class OracleCaseInsensitiveWhereColumnVisitor : IWhereColumnVisitor
    {
        private readonly OracleConditionCaseInsensitiveDatabaseColumnVisitor _databaseColumnVisitor;

        internal OracleCaseInsensitiveWhereColumnVisitor(OracleConditionCaseInsensitiveDatabaseColumnVisitor databaseColumnVisitor)
        {
            _databaseColumnVisitor = databaseColumnVisitor;
        }

        public void Visit(IWhereSqlExpression expression)
        {
            // Any SQL expression operand stops the build here with NotSupportedException, because
            // only columns are routed.
            throw new NotSupportedException();
        }

        public void Visit(IDatabaseColumn column)
        {
            column.Accept(_databaseColumnVisitor);
        }
    }
}
