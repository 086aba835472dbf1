/*
 * Looks up a user by number in the cached user info for one data source, fetching that cache on
 * each call and returning whatever Find yields.
 */
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    class UserInfoProvider : IUserInfoProvider
    {
        string _dataSourceName;

        public UserInfoProvider( string dataSourceName ) {
            _dataSourceName = dataSourceName;
        }

        public IUserInfo GetUserInfoByUserNum( long userNum ) {
            return CachedUserInfoProvider.GetCachedUserInfo( _dataSourceName ).Find( userNum );
        }
    }
}
