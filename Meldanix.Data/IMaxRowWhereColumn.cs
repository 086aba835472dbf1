namespace Meldanix.Data
{
	/// <summary>
	/// Interface methodds defined in IMaxRowWhereColumn
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IMaxRowWhereColumn<T> where T : DataObject
	{
		/// <summary>
		/// Sets the max number of rows to be returned or backed up
		/// </summary>
		/// <param name="rowCount">Max number of rows to be returned</param>
		IModifierConnector<T> MAXROWCOUNT(int rowCount);
	}
}
