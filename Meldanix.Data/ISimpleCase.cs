namespace Meldanix.Data
{
	/// <summary>
	/// A simple CASE expression, which compares one driving column with each WHEN value.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISimpleCase : ICaseStatement
	{
	}
}
