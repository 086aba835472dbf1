namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in ICaseDrivingColumn
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseDrivingColumn
	{
		/// <summary>
		/// Used to pass when values to the case statement.
		/// </summary>
		IDrivingColumnWhen When { get; }
	}
}
