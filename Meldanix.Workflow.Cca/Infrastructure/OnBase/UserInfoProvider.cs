/*
 * Looks up a user's display name in the cached user information for the stored data source.
 */
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Core;

namespace Meldanix.Workflow.Cca.Infrastructure.OnBase
{
    using System;

    internal class UserInfoProvider: IUserInfoProvider
    {
        private readonly string _dataSourceName;

        public UserInfoProvider(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// An unknown user ID or a null display name yields an empty string.
        /// </summary>
        public string GetDisplayName(long userId) =>
            CachedUserInfoProvider.GetCachedUserInfo(_dataSourceName).Find(userId)?.DisplayName ?? String.Empty;
    }
}
