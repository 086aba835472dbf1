namespace Meldanix.Data
{
	/// <summary>
	/// A finished searched CASE expression.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseEndSearch : ICaseStatement
	{
	}
}
