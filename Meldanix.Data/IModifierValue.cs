namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierValue<T> : IModifierConstantValue<T> where T : DataObject
	{
		/// <summary>
		/// Placeholder method to use to set a value.
		/// </summary>
		IModifierConnector<T> Value {get;}
	}
}
