namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierInClauseValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierInClauseValue<T> where T : DataObject
	{
		/// <summary>
		/// Sets the constraint to match with the column using an 'IN' clause with the parameter passed.
		/// </summary>
		/// <param name="constval">Value to match with the column inside the 'IN' clause</param>
		IModifierConnector<T> ConstantValues(params object[] constval);

		/// <summary>
		/// Passes values to match inside the 'IN' clause with the previous column, for use in another query.
		/// </summary>
		IModifierConnector<T> Values {get;}
	}
}
