namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IUpdateConnectorWhere
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IUpdateConnectorWhere<T> : IEndOfModifier<T> where T : DataObject
	{
		/// <summary>
		/// Sets the begin where constrain statement
		/// </summary>
		IModifierBeginScope<T> Where{get;}
	}
}
