namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Interface which participates in implementing the visitor design pattern
	/// </summary>
	public interface ICaseColumnVisitor {
		/// <summary>
		/// Visits the specified Database Column
		/// </summary>
		void Visit(IDatabaseColumn column);

		/// <summary>
		/// Generic, so literal columns of any value type reach a single visitor method.
		/// </summary>
		void Visit<T>(LiteralColumn<T> column);
	}
}
