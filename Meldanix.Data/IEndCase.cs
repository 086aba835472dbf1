namespace Meldanix.Data
{
	/// <summary>
	/// A finished simple CASE expression.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IEndCase : ICaseStatement
	{
	}
}
