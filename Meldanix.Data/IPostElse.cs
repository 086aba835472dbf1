namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IPostElse
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IPostElse
	{
		/// <summary>
		/// List of available states after an else statement
		/// </summary>
		IEndCase End {get;}
	}
}
