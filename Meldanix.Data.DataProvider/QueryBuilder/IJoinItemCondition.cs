namespace Meldanix.Data.DataProvider.QueryBuilder {
	/// <summary>
	/// Represents a condition in join clause (as opposed to a connector or scope).
	/// Implementers must match Equals and GetHashCode (overriding those 
	/// implemented by JoinItemScope and JoinItemConnector)
	/// </summary>
	public interface IJoinItemCondition : IJoinItem {
		/// <summary>
		/// Accepts a visitor to implement the visitor design pattern
		/// </summary>
		/// <param name="visitor">Visitor to accept</param>
		void Accept( IJoinItemConditionVisitor visitor );
	} // end interface: IJoinItemCondition
}
