namespace Meldanix.WorkView
{
	/// <summary>
	/// Specifies the type of item list entry.
	/// </summary>
	public enum ItemListEntryType : long
	{
		/// <summary>
		/// Represents a WorkView object.
		/// </summary>
		Object,

		/// <summary>
		/// Represents a WorkView filter.
		/// </summary>
		Filter,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		Undefined = -1,
		DataWindow = 2,
		// The object purge's name for entries that point to WorkView objects.
		WorkView = Object,
	}
}
