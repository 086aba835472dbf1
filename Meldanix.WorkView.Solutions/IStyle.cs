namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Interchangeable interface to handle styles from any version of Work View databases.
	/// Used for driving divider contents, and other data presenter style effects.
	/// </summary>
	public interface IStyle
	{
		/// <summary>
		/// The style value.
		/// </summary>
		string Value { get; }

		/// <summary>
		/// The style name.
		/// </summary>
		string Name { get; }
	}
}
