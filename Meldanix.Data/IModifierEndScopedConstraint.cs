namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierEndScopedConstraint
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierEndScopedConstraint<T> where T : DataObject
	{
		/// <summary>
		/// Sets the scope ending in the query, such as closing parenthesis.
		/// </summary>
		IModifierConnector<T> EndScope {get;}
	}
}
