/*
 * Answers per-object access questions and maintains the group assignments behind them. Reads go
 * from the provider access to the data source's user security repository, then to the user-group
 * map for an object type, which decides for a user and an ID. Create, delete and save go through
 * the user object data access, and each is followed by clearing that data source's security
 * repository after the write. Session overloads pass the session's data source name and user on.
 */
using Meldanix.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Data;
using Meldanix.Common.Core;
using Meldanix;
using MeldanixBase = Meldanix.WorkView;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.Services
{
	internal class UserSecurityService : IUserSecurityService
	{
		readonly IProviderAccess _providerAccess;

		private readonly IUserObjectDataAccess _userObjectDataAccess;

		private readonly IDataObjectHelper _dataObjectHelper;

		/// <summary>
		/// The repository provider argument is checked but not kept; the provider is fetched
		/// through the provider access each time it is needed.
		/// </summary>
		public UserSecurityService( IProviderAccess providerAccess, IUserObjectDataAccess userObjectDataAccess,
			IUserSecurityRepositoryProvider userSecurityRepositoryProvider, IDataObjectHelper dataObjectHelper )
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull( providerAccess, nameof(providerAccess) );
			Meldanix.Common.Guard.VerifyArgumentNotNull( userObjectDataAccess, nameof( userObjectDataAccess ) );
			Meldanix.Common.Guard.VerifyArgumentNotNull( userSecurityRepositoryProvider, nameof( userSecurityRepositoryProvider ) );
			Meldanix.Common.Guard.VerifyArgumentNotNull( dataObjectHelper, nameof( dataObjectHelper ) );
			_providerAccess = providerAccess;
			_userObjectDataAccess = userObjectDataAccess;
			_dataObjectHelper = dataObjectHelper;
		}

		private IUserSecurityRepositoryProvider UserSecurityRepositoryProvider
		{
			get { return _providerAccess.UserSecurityRepositoryProvider; }
		}
		public bool AccessAllowedForUserAndTypeAndID( Meldanix.ISession session, Meldanix.WorkView.ObjectType objectType, long ID )
		{
			return this.AccessAllowedForUserAndTypeAndID( session.DataSourceName, session.User, objectType, ID );
		}

		public bool AccessAllowedForUserAndTypeAndID( string dataSourceName, IUser user, Meldanix.WorkView.ObjectType objectType, long ID )
		{
			// Each call fetches the repository and map afresh from the provider rather than
			// holding them in a field.
			return getUserGroupMapForUserAndType( dataSourceName, objectType ).AccessAllowedForUserAndID( user, ID );
		}

		public AccessRight AccessRightsForUserAndTypeAndID( string dataSourceName, IUser user, Meldanix.WorkView.ObjectType objectType, long ID )
		{
			return getUserGroupMapForUserAndType( dataSourceName, objectType ).AccessRightsForUserAndID( user, ID );
		}

		public AccessRight AccessRightsForUserAndTypeAndID( Meldanix.ISession session, Meldanix.WorkView.ObjectType objectType, long ID )
		{
			return this.AccessRightsForUserAndTypeAndID( session.DataSourceName, session.User, objectType, ID );
		}

		private IUserGroupMap getUserGroupMapForUserAndType( string dataSourceName, Meldanix.WorkView.ObjectType objectType )
		{
			return _providerAccess.UserSecurityRepositoryProvider.GetUserSecurityRepository( dataSourceName ).GetUserGroupSecurityMapForType( objectType );
		}

		private IUserGroupMap getUserGroupSecurityMapForType( string dataSourceName, Meldanix.WorkView.ObjectType objectType )
		{
			return getRepository( dataSourceName ).GetUserGroupSecurityMapForType( objectType );
		}

		public ICoreObjectList<T> ExtractSecureCollection<T>( string dataSourceName, IUser user, Meldanix.WorkView.ObjectType type, ICoreObjectList<T> globalList )
								where T : class, ICoreObjectIndexedById
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull( globalList, nameof(globalList) );
			Meldanix.Common.Guard.VerifyArgumentNotNull( user, nameof(user) );
			Meldanix.Common.Guard.StringIsNotNullOrEmpty( dataSourceName, nameof(dataSourceName) );

			// Service accounts get the same list instance back with no filtering; the argument
			// checks above still apply to them.
			if( user.IsServiceAccount )
			{
				return globalList;
			}

			var map = getUserGroupSecurityMapForType( dataSourceName, type );
			// Other users get a new list holding only the allowed items, in their original order;
			// e.g. IDs 1, 2, 3 where the map allows 1 and 3 give a list of 1 and 3.
			var returnValue = new CoreObjectList<T>();

			foreach( var item in globalList )
			{
				var itemId = item.ID;
				if( map.AccessAllowedForUserAndID( user, itemId ) ) returnValue.Add( item );
			}

			return returnValue;
		}

		public ICoreObjectList<T> ExtractSecureCollection<T>( ISession session, Meldanix.WorkView.ObjectType type, ICoreObjectList<T> globalList )
										where T : class, ICoreObjectIndexedById
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull( session, nameof(session) );
			return this.ExtractSecureCollection( session.DataSourceName, session.User, type, globalList );
		}

		private IUserSecurityRepository getRepository( string datasourceName )
		{
			return RepositoryProvider.GetUserSecurityRepository( datasourceName );
		}

		private IUserSecurityRepositoryProvider RepositoryProvider
		{
			get { return _providerAccess.UserSecurityRepositoryProvider; }
		}

		public void DeleteUserObjects( string dataSourceName, Meldanix.WorkView.ObjectType objectType, long objectKey )
		{
			_userObjectDataAccess.DeleteUserObjects( dataSourceName, objectType, objectKey );
			UserSecurityRepositoryProvider.ClearUserSecurityRepository( dataSourceName );
		}

		public void DeleteUserObjects( string dataSourceName, long groupID, Meldanix.WorkView.ObjectType objectType, long objectKey )
		{
			_userObjectDataAccess.DeleteUserObjects( dataSourceName, objectType, objectKey );
			UserSecurityRepositoryProvider.ClearUserSecurityRepository( dataSourceName );
		}

		public IUserGroupObject Create( string dataSourceName, Meldanix.WorkView.ObjectType type, long key, long userGroupNum )
		{
			// Without explicit rights the assignment is created with AccessRight.None.
			return Create( dataSourceName, type, key, userGroupNum, AccessRight.None );
		}

		public IUserGroupObject Create( string dataSourceName, MeldanixBase.ObjectType type, long key, long userGroupNum, AccessRight rights )
		{
			var userObjectDao = new rmusergobject
			{
				rmobjecttype = (long)type,
				rmobjectkey = key,
				usergroupnum = userGroupNum,
				rights = (long)rights
			};
			// The ID comes from the key generator under the rmusergobject table name taken from
			// its table definition, so it is set before the insert.
			userObjectDao.usergobjectid = KeyGenerator.GenerateKey<rmkey>( dataSourceName, TableDefinitionManager.GetTableDefinition<rmusergobject>().TableName );
			_userObjectDataAccess.Insert( dataSourceName, userObjectDao );
			UserSecurityRepositoryProvider.ClearUserSecurityRepository( dataSourceName );
			// The returned object wraps the same row that was inserted.
			return new UserGroupObject( dataSourceName, userObjectDao );
		}

		public void SaveUserObjects( string dataSourceName, IEnumerable<IUserGroupObject> userObjects )
		{
			Meldanix.Common.Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

			// All updates and inserts share one database context and one transaction, committed
			// only after every object has been written.
			var dbContext = new DatabaseContext( dataSourceName );

			using( var transaction = dbContext.BeginTransaction() )
			{
				foreach(var obj in userObjects )
				{
					// A positive ID marks an object already stored, which is updated; any other is
					// given an ID if it needs one and then inserted.
					if( obj.ID > 0 )
					{
						_userObjectDataAccess.Update( dbContext, obj.GetDataObjectCopy() );
					}
					else 
					{
						obj.GenerateIdIfRequired();
						_userObjectDataAccess.Insert( dbContext, obj.GetDataObjectCopy() );
					}
				}
				// If any write throws, Commit is not reached and the using block disposes the
				// transaction.
				transaction.Commit();
			}
			// The repository is cleared only after the commit; an empty list still commits nothing
			// and then clears it.
			UserSecurityRepositoryProvider.ClearUserSecurityRepository( dataSourceName );
		}

		public IUserGroupObjectList GetAssignedGroups( string dataSourceName, long objectKey, ObjectType objectType )
		{
			return _userObjectDataAccess.GetAssignedGroups( dataSourceName, objectKey, objectType );
		}
	}
}
