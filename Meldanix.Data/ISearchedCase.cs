namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in ISearchedCase
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISearchedCase : ICaseStatement
	{
		/// <summary>
		/// Sets the values to evaluate in the following 'when' statements
		/// </summary>
		/// <param name="value">column to be evaluated using the following 'when' statements</param>
		ICaseWhenLHS Column(DatabaseColumn value);
	}
}
