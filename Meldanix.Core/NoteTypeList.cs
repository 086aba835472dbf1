/*
 * A list of NoteType objects that adds nothing to its DataObjectList base.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class NoteTypeList : DataObjectList<NoteType>
	{
		public NoteTypeList()
		{
		}
	}
}
