using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.DataProvider.QueryBuilder {
	public interface IWhereSqlExpressionVisitor {
		/// <summary>
		/// Cast is the only where expression handled so far.
		/// </summary>
		void Visit(CastFunction function);
	}
}
