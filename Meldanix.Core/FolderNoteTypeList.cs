/*
 * Typed list of FolderNoteType objects, used for data-source and per-user type lists.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class FolderNoteTypeList : DataObjectList<FolderNoteType>
	{
		public FolderNoteTypeList()
		{
		}
	}
}
