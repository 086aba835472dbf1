namespace Meldanix.Unity
{
	/// <summary>
	/// A list of folders.
	/// </summary>
	public sealed class FolderList : SearchableIndexedList<Folder>
	{
		/// <summary>
		/// Built empty; the count overload passes an initial capacity to the base list.
		/// </summary>
		internal FolderList() { }

		internal FolderList(int count)
			: base(count) { }
	}
}
