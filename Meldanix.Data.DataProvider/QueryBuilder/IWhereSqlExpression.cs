namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Adds a second Accept on top of the where column one, so a visitor can tell the expression
	/// kind.
	/// </summary>
	public interface IWhereSqlExpression : IWhereColumn {
		void Accept(IWhereSqlExpressionVisitor visitor);
	}
}
