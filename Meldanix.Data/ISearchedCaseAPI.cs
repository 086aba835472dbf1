namespace Meldanix.Data
{
	/// <summary>
	/// The builder of a searched CASE expression.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISearchedCaseAPI
	{
	}
}
