namespace Meldanix.Data.StaticQuery {
	/// <summary>
	/// Interface for exists conditions
	/// </summary>
	public interface IExists {
        /// <summary>
        /// Exists and NotExists take a subquery.
        /// </summary>
        IPostWhereValue Exists( ISubQuery query );

        IPostWhereValue NotExists( ISubQuery query );
    }
}
