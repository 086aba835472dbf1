/*
 * Single Sign-On finalizer that reuses the external provider flow, except that a configured
 * handler drives group sync instead of the result's sync method.
 */
using Meldanix.Authentication.Legacy;
using Meldanix.Core.Data;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    ///     The Single Sign-On user finalization strategy
    /// </summary>
    internal sealed class SsoUserFinalization : IdPExternalProviderUserFinalizer
    {

        /// <summary>
        /// <see cref="SsoUserFinalization"/> object constructor method.
        /// </summary>
        internal SsoUserFinalization() 
        : base(nameof(SsoUserFinalization), new UserNameMatch(), new NoUserGroupMatch()) {
		}

        /// <summary>
        ///     <inheritdoc />
        /// </summary>
        protected override void SyncUserGroups(IdPToken token, CoreAuthnResult result, Session session)
        {
            // A property that is null, empty or not a string turns sync off entirely.
            string syncConfig = new AuthenticationManager().GetProperty("syncUserGroupsMethod") as string;
            if(string.IsNullOrEmpty(syncConfig)) {
                return;
            }

            var synchandler = AutoLogonHandler.FromConfigurationString(syncConfig);
            synchandler.SyncGroupsAndAttributes(session, session.User, result);
            // Refreshes result.User from session.User once the handler has run.
            result.User = session.User;
        }
    }
}
