namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in INullCheck
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface INullCheck
	{
		/// <summary>
		/// Initializes null state checking for the previous column
		/// </summary>
		ICaseWhenRHS Null {get;}
	}
}
