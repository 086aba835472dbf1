using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a collection of <see cref="DocumentFolder"/> objects indexed by name.
	/// </summary>
	public sealed class DocumentFolderList : NameOnlySearchableIndexedList<DocumentFolder>
	{
		/// <summary>
		/// Lookups go by name only.
		/// </summary>
		internal DocumentFolderList()
			: base()
		{
		}
	}
}
