namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierConstantValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierConstantValue<T> where T : DataObject
	{
		/// <summary>
		/// Sets the constant value to match with the previous columns.
		/// </summary>
		/// <param name="constValue">value to use as a constraint</param>
		IModifierConnector<T> ConstantValue(object constValue);
	}
}
