/*
 * Lets a join column also be a SQL expression with its own visitor.
 */
namespace Meldanix.Data.DataProvider.QueryBuilder {
	public interface IJoinSqlExpression : IJoinColumn {
		void Accept(IJoinSqlExpressionVisitor visitor);
	}
}
