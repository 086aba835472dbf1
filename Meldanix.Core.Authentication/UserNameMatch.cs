/*
 * Finds a user by name, type and institution, and returns null for a deleted user.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
	
	public sealed class UserNameMatch : IUserMatchingStrategy	{
		
		public User GetUser(CoreAuthnResult result) {
			string OnBaseUserName = result.OnBaseUserName;

            // Only a null name falls back to the foreign name; an empty name is looked up as it
            // is.
            if(OnBaseUserName == null) {

				OnBaseUserName = result.ForeignUserName;
			}

			var user = User.FromName(result.Datasource, OnBaseUserName, result.UserType, result.InstitutionId);
            if(user?.Settings.DeletedUser == true)
                user = null;
            return user;
		}
	}
}
