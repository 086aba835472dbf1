using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Security;
using Meldanix.Services;
using System;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Base class for disconnected service classes.
    /// </summary>
    public abstract class DisconnectedServiceClassBase : ServiceClassSkeleton, IDisposable
    {
        private bool _isDisposed = false;

        /// <summary>
        /// This cache is static, so one instance is shared by every service object. Dispose(true)
        /// on any instance disposes it for all of them.
        /// </summary>
        private static readonly global::Meldanix.Core.Cache _cache = new Meldanix.Core.Cache();

        public global::Meldanix.Core.Cache Cache { get { return _cache; } }

        /// <summary>
        /// Gets the currently logged in user. This can be null if no user is authenticated.
        /// </summary>
        protected UserInfoDataObject CurrentUser
        {
            get
            {
                // Only a DisconnectedAuthenticator yields a user; with any other authenticator
                // this returns null.
                var authenticator = ServiceMethodContext.Current.Authenticator as DisconnectedAuthenticator;
                if (authenticator != null)
                {
                    // Each read opens a new global context and looks the user up again.
                    using (var dc = OnBaseGlobalDataContext.CreateContext())
                    {
                        return dc.GetUser(authenticator.DataSource, authenticator.UserName);
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls on the same instance do nothing.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _cache.Dispose();
                }

                _isDisposed = true;
            }
        }

#region IDisposable
        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#endregion
    }
}
