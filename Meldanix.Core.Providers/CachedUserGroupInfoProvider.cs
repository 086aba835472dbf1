using System.Xml.Schema;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Providers;

namespace Meldanix.Core.Providers
{
    /// <summary>
    /// Provides access to the behavior of CachedUserGroupInfo
    /// and the related collection of UserGroupInfo objects.
    /// </summary>
    internal class CachedUserGroupInfoProvider
        : ICachedUserGroupInfoProvider
    {
        #region Public Methods

        /// <summary>
        /// Returns all user group info for the datasource.
        /// </summary>
        /// <param name="dataSourceName">Datasource Param.</param>
        /// <returns>
        /// All user group info linked to the datasource.
        /// </returns>
        public Meldanix.ICoreObjectList<IUserGroupInfo> GetUserGroupInfos(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Reads from the cached group data for the database, not from a fresh query.
            UserGroupInfoList userGroupInfos = Core.CachedUserGroupInfoProvider.GetCachedUserInfoGroups(dataSourceName).AllUserGroups;
            return new CoreObjectListConverter<IUserGroupInfo, Core.UserGroupInfo>(o => o, userGroupInfos);
        }

        /// <summary>
        /// Returns the User Group Info with the desired id.
        /// </summary>
        /// <param name="dataSourceName">Datasource Param.</param>
        /// <param name="id">User GroupId to Lookup.</param>
        /// <returns>The User Group Info with the desired id.</returns>
        public IUserGroupInfo GetUserGroupInfo(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Whatever Find returns for an unknown ID is passed straight to the caller.
            return Core.CachedUserGroupInfoProvider.GetCachedUserInfoGroups(dataSourceName).Find(id);
        }
        #endregion
    }
}
