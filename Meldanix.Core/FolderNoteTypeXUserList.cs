/*
 * Typed list of FolderNoteTypeXUser privilege rows.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class FolderNoteTypeXUserList : DataObjectList<FolderNoteTypeXUser>
	{
		public FolderNoteTypeXUserList()
		{
		}
	}
}
