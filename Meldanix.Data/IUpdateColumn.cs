namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IUpdateColumn
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IUpdateColumn<T> where T : DataObject
	{
		/// <summary>
		/// Sets the column to be evaluated to be used with the column value to be set later.
		/// </summary>
		/// <param name="colName">Column to be evaluated</param>
		IUpdateOperator<T> Column(DatabaseColumn colName);

		/// <summary>
		/// Sets the data object column to be used to modify. This tells the query to use the primary key of the data object in the where constraint.
		/// </summary>
		/// <param name="dataObject">Data object to use to update with to use the primary key of the data object in the where constraint</param>
		IUpdateConnectorWhere<T> DataObject(T dataObject);
	}
}
