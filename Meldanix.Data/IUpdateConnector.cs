namespace Meldanix.Data
{
	/// <summary>
	/// Follows a value set by an UPDATE: another column to set, the WHERE clause or the end of the query.
	/// </summary>
	public interface IUpdateConnector<T> : IUpdateColumn<T>, IUpdateConnectorWhere<T> where T : DataObject
	{
	}
}
