namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierNullValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierNullValue<T> where T : DataObject
	{
        /// <summary>
        /// Sets the 'IS NULL' in the query.
        /// </summary>
        IModifierConnector<T> Null { get; }

		/// <summary>
		/// Sets the 'IS NULL' OR EMPTY STRING or BLOB in the query.
		/// </summary>
		IModifierConnector<T> NullOrEmpty { get; }
    }
}
