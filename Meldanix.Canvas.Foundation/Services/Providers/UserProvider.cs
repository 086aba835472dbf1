/*
 * Exposes the session's user to the viewer as user info.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class UserProvider : Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces.IUserProvider
    {
        private readonly UserInfo _user;

        public UserProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The user info is built once at construction, and every GetCurrentUser call returns
            // this same instance.
            _user = new UserInfo(session.User);
        }

        public IUserInfo GetCurrentUser()
        {
            return _user;
        }
    }
}
