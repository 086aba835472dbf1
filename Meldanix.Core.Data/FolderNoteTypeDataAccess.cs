using Meldanix.Data.Legacy;
using Meldanix.Data;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Data access for folder note types. The session given to the constructor is passed to each
	/// attached session state.
	/// </summary>
	internal class FolderNoteTypeDataAccess : DataAccessBase, IFolderNoteTypeDataAccess
	{
		private Session _session;

		//Meldanix.Core will not generally use this constructor.  It exists here for interop with InfoBuilder.
		internal FolderNoteTypeDataAccess(string datasourceName)
			: base(datasourceName)
		{
		}

		//This is the constructor Meldanix.Core will use when connecting to a SQL datasource.
		internal FolderNoteTypeDataAccess(Session session)
			: base(session.DataSourceName)
		{
			this._session = session;   //Set the session on this object entering the OnSessionAttach sequence
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			// Passes _session down to the SessionState object created in DataAccessBase        
			obj.SessionObject = _session;
		}

		/// <summary>
		/// A null where clause returns every note type, sorted by name from A to Z.
		/// </summary>
		public FolderNoteTypeList GetFolderNoteTypes()
		{
			OrderClause oc = new OrderClause();
			oc.Add(foldnotetempl.Columns.FOLDNOTETPLNAME, OrderType.Ascending);

			return NewDataOperation().SelectList<FolderNoteTypeList>(null, oc);
		}
	}
}
