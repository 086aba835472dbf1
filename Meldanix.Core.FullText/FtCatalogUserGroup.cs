using System.Collections.Generic;
using FenteLor;
using Meldanix.Core.FullText.Data;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Links a user group to a catalog. Each property reads or writes the underlying userghscatalog
	/// record directly.
	/// </summary>
	public class FtCatalogUserGroup
	{
		#region Constructors
		public FtCatalogUserGroup( userghscatalog dataObject )
		{
			_dataObject = dataObject;
		}

		public FtCatalogUserGroup()
		{ }
		#endregion

		#region Properties
		/// <summary>
		/// Gets the DataObject that defines the FtCatalogUserGroup.
		/// </summary>
		public userghscatalog DataObject
		{
			get{ return _dataObject; }
		}

		/// <summary>
		/// Gets and sets the UserGroupNum.
		/// </summary>
		public long UserGroupNum
		{
			get{ return _dataObject.usergroupnum; }
			set{ _dataObject.usergroupnum = value; }
		}

		/// <summary>
		/// Gets and sets the CatalogID.
		/// </summary>
		public long CatalogId
		{
			get{ return _dataObject.hscatalognum; }
			set{ _dataObject.hscatalognum = value; }
		}
		#endregion

		#region Static methods

		/// <summary>
		/// Create a new association between a given catalog and a user group.
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource within which the operation will occur.</param>
		/// <param name="catalogID">The catalog to which the association will be made.</param>
		/// <param name="groupNum">The user group that will be associated with the specified catalog.</param>
		public static void Create( string dataSourceName, long catalogID, long groupNum )
		{
			// Static, so an association is created from ids alone without loading a record first.
			FullTextDataAccess.CreateFtCatalogUserGroup( dataSourceName, catalogID, groupNum );
		}

		/// <summary>
		/// Removes an association between a given catalog and a user group.
		/// </summary>
		/// <param name="dataSourceName">The name of the datasource within which the operation will occur.</param>
		/// <param name="catalogID">The catalog to have an associated group removed.</param>
		/// <param name="groupNum">The user group to remove.</param>
		public static void Delete( string dataSourceName, long catalogID, long groupNum )
		{
			// Removes the association by ids; no instance is needed.
			FullTextDataAccess.DeleteFtCatalogUserGroup( dataSourceName, catalogID, groupNum );
		}
		#endregion

		/// <summary>
		/// Null after the parameterless constructor, so the properties throw until a record is
		/// given.
		/// </summary>
		private userghscatalog _dataObject;
	}
	
	public class FtCatalogUserGroupList : List<FtCatalogUserGroup>
	{}
}
