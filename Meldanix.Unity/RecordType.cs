namespace Meldanix.Unity
{
	/// <summary>
	/// Enumerator defining constants for the different document types.
	/// </summary>
	public enum RecordType
	{
		/// <summary>
		/// Denotes an error.  None of the other record types apply.
		/// </summary>
		Invalid,
		/// <summary>
		/// Denotes a single instance document type
		/// </summary>
		SingleInstance,
		/// <summary>
		/// Denotes a multi-instance document.
		/// </summary>
		MultiInstance,
		/// <summary>
		/// Denotes a standalone document.
		/// </summary>
		StandAlone,
		Indexed,
	}
}
