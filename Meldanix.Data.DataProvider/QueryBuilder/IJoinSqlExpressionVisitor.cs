/*
 * Visitor for join SQL expressions; a cast function is its one case.
 */
using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.DataProvider.QueryBuilder {
	public interface IJoinSqlExpressionVisitor {
		void Visit(CastFunction function);
	}
}
