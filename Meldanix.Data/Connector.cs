namespace Meldanix.Data
{
	/// <summary>
	/// Connects a constraint to another constraint
	/// </summary>
	public enum Connector
	{
		/// <summary>
		/// Not connected to another constraint
		/// </summary>
		None = 0,
		/// <summary>
		/// Combines another constraint with an AND
		/// </summary>
		And = 1,
		/// <summary>
		/// Combines another constraint with an OR
		/// </summary>
		Or = 2,
		// Other names callers give the connectors.
		AND = And,
		OR = Or,
		AndNot = 3,
		BeginningOfQuery = 4,
		Invalid = 5,
		Undefined = 6,
		or = OR,
	}
}
