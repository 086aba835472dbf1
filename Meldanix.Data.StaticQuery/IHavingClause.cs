namespace Meldanix.Data.StaticQuery {
	/// <summary>
	/// Interface for having a having clause
	/// </summary>
	public interface IHavingClause : IPostSort, ISortOrder, IEndOfQuery {
		/// <summary>
		/// Having terms start from a column.
		/// </summary>
		IJoinColumn<IHavingOperator> Having { get; }
	}
}
