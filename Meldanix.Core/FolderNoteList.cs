/*
 * Typed list holding the FolderNote objects that GetFolderNotes returns.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class FolderNoteList : DataObjectList<FolderNote>
	{
		public FolderNoteList()
		{
		}
	}
}
