using Meldanix.Data.Query.Expressions;

namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface for expression visitors
	/// </summary>
	public interface ISqlExpressionVisitor {
		/// <summary>
		/// Simple and searched CASE statements each have their own overload.
		/// </summary>
		void Visit(SimpleCaseStatement simpleCaseStatement);
		void Visit(SearchedCaseStatement searchedCaseStatement);
	}
}
