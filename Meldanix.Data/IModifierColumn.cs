namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierColumn
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierColumn<T> : IMaxRowWhereColumn<T> where T : DataObject
	{
		/// <summary>
		/// Sets the column the following constraint applies to.
		/// </summary>
		/// <param name="colName">Column to constrain</param>
		IModifierOperator<T> Column(DatabaseColumn colName);
	}
}
