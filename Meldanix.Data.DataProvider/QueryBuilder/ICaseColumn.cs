namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Represents a column participating in a case expression. Implementers must match Equals and GetHashCode.
	/// </summary>
	public interface ICaseColumn : System.IEquatable<ICaseColumn> {
		/// <summary>
		/// Accepts a column term visitor to implement the visitor design pattern
		/// </summary>
		/// <param name="caseColumnVisitor">Column term visitor to accept</param>
		void Accept(ICaseColumnVisitor caseColumnVisitor);
	}
}
