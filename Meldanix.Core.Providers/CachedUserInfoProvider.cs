using System.Xml.Schema;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Providers;

namespace Meldanix.Core.Providers
{
    /// <summary>
    /// Provides access to the behavior of CachedUserInfo
    /// and the related collection of UserInfo objects.
    /// </summary>
    internal class CachedUserInfoProvider
        : ICachedUserInfoProvider
    {
        #region Public Methods

        /// <summary>
        /// Gets a cached user info object by its id.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The id of the object to get.</param>
        /// <returns>A cached user info object.</returns>
        public IUserInfo GetUserInfo(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Looks up by ID in the cached user data for the database.
            return Core.CachedUserInfoProvider.GetCachedUserInfo(dataSourceName).Find(id);
        }

        /// <summary>
        /// Gets a cached user info object by its name.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="name">The name of the user to get.</param>
        /// <returns>A cached user info object.</returns>
        public IUserInfo GetUserInfo(string dataSourceName, string name)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Looks up by name in the same cache; the name itself is not checked before lookup.
            return Core.CachedUserInfoProvider.GetCachedUserInfo(dataSourceName).Find(name);
        }

        /// <summary>
        /// Gets a list of all user infos.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>A list of all user infos.</returns>
        public ICoreObjectList<IUserInfo> GetUserInfos(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            UserInfoList info = Core.CachedUserInfoProvider.GetCachedUserInfo(dataSourceName).AllUsers;
            return new CoreObjectListConverter<IUserInfo, Core.UserInfo>(o => o, info);
        }

        /// <summary>
        /// Gets a list of users that are logged in.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>A list of logged in users.</returns>
        public ICoreObjectList<IUserInfo> GetLoggedInUsers(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // The cast to Session throws for a different ISession implementation.
            UserInfoList info = Core.CachedUserInfoProvider.GetLoggedInUsers((Session)session);
            return new CoreObjectListConverter<IUserInfo, Core.UserInfo>(o => o, info);
        }

        /// <summary>
        /// Gets a list of user infos that belong to a user group.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="groupId">The id of the user group.</param>
        /// <returns>A list of user infos that belong to a user group.</returns>
        public ICoreObjectList<IUserInfo> GetUserInfoByUserGroup(ISession session, long groupId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // Filters by group together with the session's institution, according to the callee's
            // name.
            UserInfoList info = Core.CachedUserInfoProvider.GetUserInfoForUserGroupAndInstitution((Session)session, groupId);
            return new CoreObjectListConverter<IUserInfo, Core.UserInfo>(o => o, info);
        }
        #endregion
    }
}
