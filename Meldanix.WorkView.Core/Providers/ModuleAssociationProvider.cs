using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// ModuleAssociationProvider factory class.
	/// </summary>
	internal class ModuleAssociationProvider : ProviderBase, IModuleAssociationProvider
	{
		/// <summary>
		/// Resolved through the facade on each access rather than stored, so the provider never
		/// holds its own data access instance.
		/// </summary>
		private readonly IDataAccessFacade _dataAccessFacade;

		#region ModuleAssociationProvider Factory

		/// <summary>
		/// ModuleAssociationProvider Factory.
		/// </summary>
		/// <param name="dataSourceCacheProvider">The provider used for interacting with the underlying data source cache.</param>
		/// <param name="dataAccessFacade">The dataAccessFacade for retrieving underlying data access implementation.</param>
		/// <param name="userSecurityService">The service used for filtering results by user security.</param>
		public ModuleAssociationProvider(IDataSourceCacheProvider dataSourceCacheProvider, 
			IDataAccessFacade dataAccessFacade, 
			IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			// Ensure we have a valid ModuleAssociationDataAccess instance.
			Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
			_dataAccessFacade = dataAccessFacade;
		}

		#endregion

		#region IModuleAssociationProvider Members

		/// <summary>
		/// Not read by any member shown here; lookups go through the data source cache instead.
		/// </summary>
		private IModuleAssociationDataAccess ModuleAssociationDataAccess
		{
			get { return _dataAccessFacade.ModuleAssociationDataAccess; }
		}

		/// <summary>
		/// Only the whole-collection key is cleared; the filtered lists built below are not cached,
		/// so they need no key of their own.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return this.DataSourceCollectionCacheKey<IModuleAssociation>();
		}

		/// <summary>
		/// Given a data source name and an ID, returns a ModuleAssociation.
		/// </summary>
		/// <param name="dataSourceName">The specified data source.</param>
		/// <param name="ID">Internal unique identifier.</param>
		/// <returns><see cref="IModuleAssociation">IModuleAssociation</see> which represents a module association.</returns>
		public IModuleAssociation FromID(String dataSourceName, long ID)
		{
			// So zero or negative IDs don't throw exceptions.
			if (ID <= 0) return null;

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// ModuleType.Unknown skips all filtering, so the lookup searches every association in the
			// data source's cache.
			return GetModuleAssociations(dataSourceName, ModuleType.Unknown).Find(ID);
		}

		/// <summary>
		/// Retrieves all ModuleAssociations for a specified data source.
		/// </summary>
		/// <param name="dataSourceName">The specified data source.</param>
		/// <param name="moduleType">Optional parameter to only get associations for a specific module.</param>
		/// <param name="objectType">Optional parameter to only get associations for a specific object type (ie: class, field, etc)</param>
		/// <returns><see cref="ICoreObjectList{IModuleAssociation}">Collection</see> of ModuleAssociations for the specified data source.</returns>
		public ICoreObjectList<IModuleAssociation> GetModuleAssociations(String dataSourceName,
			ModuleType moduleType = ModuleType.Unknown, ObjectType objectType = ObjectType.AllObjects)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// Reads from the cached collection, never from the data access layer, so results
			// reflect the cache until its keys are cleared.
			var dataSourceCache = GetDataSourceCache(dataSourceName);
			ICoreObjectList<IModuleAssociation> retVal = dataSourceCache.GetModuleAssociations();

			// The object type filter is only applied together with a module type; with
			// ModuleType.Unknown, any objectType argument is ignored and the full list is returned.
			if (moduleType != ModuleType.Unknown)
			{
				if (objectType != ObjectType.AllObjects)
				{
					// A new list is built so the cached collection itself is never altered by
					// filtering.
					retVal = new CoreObjectList<IModuleAssociation>(from ma in retVal 
						where ma.ModuleType == moduleType && ma.ObjectType == objectType select ma);
				}
				else
				{
					retVal = new CoreObjectList<IModuleAssociation>(from ma in retVal 
						where ma.ModuleType == moduleType select ma);
				}
			}
			
			return retVal;
		}

		/// <summary>
		/// Validates dataSourceName only for null, unlike the overload it calls, which also rejects
		/// empty or whitespace names.
		/// </summary>
		public ICoreObjectList<IModuleAssociation> GetModuleAssociations(String dataSourceName, IUser user,
			ModuleType moduleType = ModuleType.Unknown, ObjectType objectType = ObjectType.AllObjects)
		{
			Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(user, "user");

			ICoreObjectList<IModuleAssociation> unsecure = GetModuleAssociations(dataSourceName, moduleType, objectType);

			// Security filtering runs after the module and object type filters, so only the
			// already narrowed list is checked against the user.
			return UserSecurityService.ExtractSecureCollection(dataSourceName, user, ObjectType.ModuleAssociation,
				unsecure);
		}

		/// <summary>
		/// Given a data source name and the name of a ModuleAssociation, looks up its ModuleAssociation object and returns it.
		/// </summary>
		/// <param name="dataSourceName">The specified data source.</param>
		/// <param name="name">The ModuleAssociation's name.</param>
		/// <returns><see cref="IModuleAssociation">IModuleAssociation</see> which represents a module association.</returns>
		public IModuleAssociation FromName(String dataSourceName, String name)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.StringIsNotNullOrWhitespace(name, "name");

			return GetModuleAssociations(dataSourceName, ModuleType.Unknown).Find(name);
		}

		#endregion

		#region IModuleAssociationProvider Members securized

		/// <summary>
		/// Retrieves all ModuleAssociations for a specified data source.
		/// </summary>
		/// <param name="session">The specified session.</param>
		/// <param name="moduleType">Optional parameter to only get associations for a specific module.</param>
		/// <param name="objectType">Optional parameter to only get associations for a specific object type (ie: class, field, etc)</param>
		/// <returns><see cref="ICoreObjectList{IModuleAssociation}">Collection</see> of ModuleAssociations for the specified data source.</returns>
		public ICoreObjectList<IModuleAssociation> GetModuleAssociations(ISession session,
			ModuleType moduleType = ModuleType.Unknown, ObjectType objectType = ObjectType.AllObjects)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			// Filters first by type, then by the session's security, in that order.
			ICoreObjectList<IModuleAssociation> unsecure = GetModuleAssociations(session.DataSourceName, moduleType, objectType);

			return UserSecurityService.ExtractSecureCollection(session, ObjectType.ModuleAssociation, unsecure);
		}

		/// <summary>
		/// Given a data source name and an ID, returns a ModuleAssociation.
		/// </summary>
		/// <param name="session">The specified session.</param>
		/// <param name="Id">Internal unique identifier.</param>
		/// <returns><see cref="IModuleAssociation">IModuleAssociation</see> which represents a module association.</returns>
		public IModuleAssociation FromID(ISession session, long Id)
		{
			// So zero or negative IDs don't throw exceptions.
			if (Id <= 0) return null;

			Guard.VerifyArgumentNotNull(session, "session");

			var retVal = FromID(session.DataSourceName, Id);
			// The security check only runs when the association exists, so a missing ID returns
			// null without a security call.
			if (retVal != null && !UserSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.ModuleAssociation, Id))
			{
				retVal = null;
			}
			return retVal;
		}

		/// <summary>
		/// Given a data source name and the name of a ModuleAssociation, looks up its ModuleAssociation object and returns it.
		/// </summary>
		/// <param name="session">The specified session.</param>
		/// <param name="name">The ModuleAssociation's name.</param>
		/// <returns><see cref="IModuleAssociation">IModuleAssociation</see> which represents a module association.</returns>
		public IModuleAssociation FromName(ISession session, string name)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.StringIsNotNullOrWhitespace(name, "name");

			// Searches the security-filtered list, so a name the session may not see returns null
			// just as an unknown name does.
			return GetModuleAssociations(session, ModuleType.Unknown).Find(name);
		}

		#endregion
	}
}
