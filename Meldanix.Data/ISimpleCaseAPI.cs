namespace Meldanix.Data
{
	/// <summary>
	/// The builder of a simple CASE expression.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISimpleCaseAPI
	{
	}
}
