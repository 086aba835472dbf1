namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Represents an object which may contain all or part of a select query
	/// Implementers must match Equals and GetHashCode.
	/// </summary>
	internal interface ISelectQuery : System.IEquatable<ISelectQuery> {
		/// <summary>
		/// Configures the provided select query builder
		/// </summary>
		void ConfigureSelectQuery(SelectQueryBuilder selectQueryBuilder);
	} // end interface: ISelectQuery
}
