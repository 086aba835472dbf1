/*
 * Finds a user by security ID first, then by name, and binds the ID to a name-matched user that
 * has none. When the name already belongs to a user with another ID, the result's name moves to a
 * free numbered variant and null is returned. Deleted users also yield null.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Security;
using MeldanixErrorCodes = Meldanix.Common.Core.MeldanixErrorCodes;
using MeldanixErrorCodeIndexes = Meldanix.Common.Core.MeldanixErrorCodeIndexes;

namespace Meldanix.Core.Authentication
{
    public sealed class UserSecurityIDMatch : IUserMatchingStrategy
    {

        public User GetUser(CoreAuthnResult result) {
            User user = null;

            // An empty security ID skips the SID lookup and goes straight to the name lookup.
            if (!string.IsNullOrEmpty(result.ADSecurityId)) {
                user = User.FromSID(result.Datasource, result.ADSecurityId, result.UserType, result.InstitutionId);
            }

            if (user == null) {
                user = User.FromName(result.Datasource, result.OnBaseUserName, result.UserType);
                if (user != null) {
                    // Claims the unbound user by saving the result's security ID onto it, and that
                    // user is then returned.
                    if (string.IsNullOrEmpty(user.SecurityID)) {
                        user.SecurityID = result.ADSecurityId;
                        user.Save();
                    } else {
                        // The name is bound to another SID, so suffixes 2 through 9 are tried,
                        // e.g. "jdoe2" to "jdoe9". The first free name is written back into the
                        // result, and no user is returned for it.
                        string original = result.OnBaseUserName;
                        bool alreadyFixed = false;
                        for (int i = 2; i < 10; i++) {
                            string newname = $"{result.OnBaseUserName}{i}";
                            if (User.FromName(result.Datasource, newname, result.UserType) == null) {
                                result.OnBaseUserName = newname;
                                user = null;
                                alreadyFixed = true;
                                break;
                            }
                        }
                        // All eight suffixed names are taken, so the exception carries the
                        // unchanged original name.
                        if (!alreadyFixed) {
                            throw new AuthenticationException((long)(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Authentication_UsernameIsBound)), original, result.Datasource);
                        }
                    }
                }
            }
            if (user != null && user.Settings.DeletedUser) {
                user = null;
            }

            return user;
        }
	}
}
