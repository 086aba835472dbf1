namespace Meldanix.Core.Data
{
	///<summary>
	///Factory for creating IFolderNoteTypeDataAccess objects which allow accessing the database related to FolderNoteTypes
	///</summary>
	public class FolderNoteTypeDataAccessFactory : IFolderNoteTypeDataAccessFactory
	{
		///<summary>
		///Create a IFolderNoteTypeDataAccess object using given Session
		///</summary>        
		///<returns>New IFolderNoteTypeDataAccess object</returns>
		///<param name="session">Session to create the object from</param>
		public IFolderNoteTypeDataAccess Create(Session session)
		{
			// Each call returns a new data access object tied to the given session.
			return new FolderNoteTypeDataAccess(session);
		}

		///<summary>
		///Create a IFolderNoteTypeDataAccess object using given datasource name.
		///</summary>        
		///<returns>New IFolderNoteTypeDataAccess object</returns>
		///<param name="dataSourceName">Datasource name to create the object from</param>
		public IFolderNoteTypeDataAccess Create(string dataSourceName)
		{
			// The object built this way has no session, so OnSessionAttach hands on null.
			return new FolderNoteTypeDataAccess(dataSourceName);
		}
	}
}
