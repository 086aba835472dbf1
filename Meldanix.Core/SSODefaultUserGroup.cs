using System;

using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// <c>SSODefaultUserGroup</c> contains information which represents
    /// the default user group for a SSO user's federated domain. <c>UserGroup</c> represents
    /// the default user group number for the domain identified by the
    /// <c>DomainID</c> Id. Each Single Sign-on user will be automatically added
    /// to the specified default user group. Note, the caller must have
    /// (at minimum) the <c>SecurityManagement</c> Client Privilege pertaining to
    /// user groups in order to administer this list.
    /// <para/>
    /// These authentication settings are assigned globally. So, even users in different
    /// Datasources for the same server will all use the same authentication settings.
    /// </summary>
    public sealed class SSODefaultUserGroup : DataObjectContainer<ssodefaultusergroup>
    {
        /// <summary>
        /// fetches the SSODefaultUserGroups
        /// </summary>
        internal static SSODefaultUserGroupList GetSSODefaultUserGroups( string datasourceName )
        {
            // One list per data source is held in the shared cache under this key. The loader runs
            // only when the cache has no entry.
            return CoreUtility.GetDatasourceCollection<SSODefaultUserGroupList>( datasourceName, ssoDefaultUserGroupLoader, CacheKey.SSODefaultUserGroupList );
        }

        private static SSODefaultUserGroupList loadSSODefaultUserGroups( string datasourceName )
        {
            UserDataAccess access = new UserDataAccess( datasourceName );
            return access.GetSSODefaultUserGroups();
        }

        /// <summary>
        /// Returns the UserGroupID of this SSODefaultUserGroup
        /// </summary>
        internal long UserGroupID { get { return base.dataObject.usergroupnum; } }

        #region Declarations
        /// <summary>
        /// Static initialisers run in text order, but the loader method is referenced here, not
        /// called, so nothing depends on declaration order.
        /// </summary>
        private static DatasourceLoader<SSODefaultUserGroupList> ssoDefaultUserGroupLoader = new DatasourceLoader<SSODefaultUserGroupList>(loadSSODefaultUserGroups);
        #endregion
    }

    public sealed class SSODefaultUserGroupList : DataObjectList<SSODefaultUserGroup>
    {
    }
}
