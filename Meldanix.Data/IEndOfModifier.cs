namespace Meldanix.Data
{
	/// <summary>
	/// Interface to determine the end of a modifier.
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IEndOfModifier<T> where T : DataObject
	{
		/// <summary>
		/// Accessor to determine the end of a modifier to be merged with the complete query.
		/// </summary>
		IModifierQuery<T> EndQuery {get;}
	}
}
