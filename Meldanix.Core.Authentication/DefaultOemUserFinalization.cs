using System;
using Meldanix.Core.Data;
using Meldanix.Core.Security;
using Meldanix.Oem;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    ///     Constructs the required user parts using <see cref="User.FromID(string,Int64)">User.FromID</see>.
    /// </summary>
    /// <typeparam name="TOemUser">
    ///     The Oem user type that is created for the session's datasource and attached to the user object.
    /// </typeparam>
    public class DefaultOemUserFinalization<TOemUser> : FromUserIdUserFinalization
        where TOemUser : OemUser, new()
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        protected DefaultOemUserFinalization()
            : base("Authentication.DefaultOemUserFinalization")
        {
        }

        /// <summary>
        ///     <inheritdoc />
        /// </summary>
        public override User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session session)
        {
            // The base resolves the user by id, then a fresh OEM user for the datasource is
            // attached to it.
            var user = base.FinalizeUser(token, result, type, session);
            var oemUser = OemUser.Create<TOemUser>(session.DataSourceName);
            user.OemUser = oemUser;
            return user;
        }
    }
}
