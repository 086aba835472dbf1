using Meldanix.Data.Database;

namespace Meldanix.Data.StaticQuery {
	/// <summary>
	/// Provide a common interface for obtaining debug strings from query companents.
	/// </summary>
	public interface IDebugString {
		/// <summary>
		/// Obtain a human-readable debug string.
		/// </summary>
		/// <param name="props">Database's properties.
		/// </param>
		/// <param name="placeholderValues">Values provided, if any, for placeholders.
		/// </param>
		string GetDebugString( DatabaseProperties props, params object[] placeholderValues );
	}
}
