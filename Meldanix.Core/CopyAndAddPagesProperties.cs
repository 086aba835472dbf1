using Meldanix.Core.PlatterManagement;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core
{
	/// <summary>
	/// Used in Overwrites when CopyParentPages is called.
	/// </summary>
	public class CopyAndAddPagesProperties
	{
		/// <summary>
		/// The diskgroup ID to copy the pages to.
		/// </summary>
		public long DiskGroupID { get; set; }

		/// <summary>
		/// The current rendition pages.
		/// </summary>
		public DocumentPageList CurrentRenditionPages { get; set; }

		/// <summary>
		/// The pages to add to the current rendition pages.
		/// </summary>
		public DocumentPageList PagesToAdd { get; set; }

		/// <summary>
		/// Determines which pages are appended to the beginning or end of the list of pages.
		/// </summary>
		public bool AppendToBeginning { get; set; }
	}
}
