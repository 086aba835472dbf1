namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface for columns in the database. Implementers must match Equals and GetHashCode
	/// </summary>
	public interface IDatabaseColumn : IProjectedColumn, IWhereColumn, IJoinColumn, ICaseColumn, System.IEquatable<IDatabaseColumn> {
		/// <summary>
		/// Accepts a database column visitor to implement the visitor design pattern
		/// </summary>
		/// <param name="databaseColumnVisitor">Database column type visitor to accept</param>
		void Accept(IDatabaseColumnVisitor databaseColumnVisitor);
	}
}
