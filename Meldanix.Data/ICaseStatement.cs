namespace Meldanix.Data
{
	/// <summary>
	/// A CASE expression that can be assigned to a column.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseStatement
	{
	}
}
