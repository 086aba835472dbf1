namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IUpdateColumnModifier
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IUpdateColumnModifier<T> where T : DataObject
	{
		/// <summary>
		/// Sets the column to be modified to increment by the value given.
		/// </summary>
		IUpdateValue<T> Plus {get;}

		/// <summary>
		/// Sets the column to be modified to decrement by the value given.
		/// </summary>
		IUpdateValue<T> Minus {get;}
	}
}
