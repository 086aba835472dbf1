/*
 * A condition inside a case expression, equatable and visitable.
 */
namespace Meldanix.Data.Query.Expressions {
	public interface ICaseExpression : System.IEquatable<ICaseExpression> {
		void Accept(ICaseExpressionVisitor caseExpressionVisitor);
	}
}
