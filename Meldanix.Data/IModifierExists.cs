using Meldanix.Data.StaticQuery;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierExists
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierExists<T> where T : DataObject
	{
		/// <summary>
		/// Sets the constraint query to EXISTS constraint with the query passed before it.
		/// </summary>
		/// <param name="query">Query to use as a constraint for the above query</param>
		IModifierConnector<T> Exists(ISubQuery query);

		/// <summary>
		/// Sets the constraint query to NOT EXISTS constraint with the query passed before it.
		/// </summary>
		/// <param name="query">Query to use as a constraint for the above query</param>
		IModifierConnector<T> NotExists(ISubQuery query);
	}
}
