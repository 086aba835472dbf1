using Meldanix.Common;

namespace Meldanix.Core
{
	/// <summary>
	/// NOTE: This class isn't a "real" DataObject; it's simply a wrapper around the "fields" in the data object,
	/// and it's returned by the user folder note type privilege storage procedure.
	/// </summary>
	public class FolderNoteTypeXUser : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.foldnotetmplxuser>
	{
		public long FolderNoteTypeID
		{
			get { return dataObject.foldnotetplnum; }
		}

		internal bool IsGroup
		{
			// A stored value of 1 marks a group. Any other value is treated as a user.
			get { return dataObject.isgroup == 1; }
		}

		internal long UserOrGroupID
		{
			get { return dataObject.usernum; }
		}

		internal Meldanix.Foldering.FolderNoteTypePrivilege FolderNoteTypePrivilege
		{
			get { return (Meldanix.Foldering.FolderNoteTypePrivilege) dataObject.userprivilege; }
		}
	}
}
