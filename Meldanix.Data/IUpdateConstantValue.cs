namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IUpdateConstantValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IUpdateConstantValue<T> where T : DataObject
	{
		/// <summary>
		/// Adds a value to be modified
		/// </summary>
		/// <param name="constValue">value that will be used to modify the existing column values</param>
		IUpdateConnector<T> ConstantValue(object constValue);
	}
}
