/*
 * Looks up the user by the result's datasource and user ID, and returns null when none exists or
 * the user is deleted.
 */
using Meldanix.Core.Data;

namespace Meldanix.Core.Authentication
{
    public sealed class UserIDMatch : IUserMatchingStrategy
    {
        public User GetUser(CoreAuthnResult result)
        {
            var user = User.FromID(result.Datasource, result.OnBaseUserId);
            if(user?.Settings.DeletedUser == true)
                user = null;
            return user;
        }
	}
}
