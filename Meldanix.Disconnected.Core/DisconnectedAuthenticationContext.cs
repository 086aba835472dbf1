using Meldanix.Disconnected.Core.Providers;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Authentication Context object designed for Disconnected scenario's.
    /// </summary>
    internal sealed class DisconnectedAuthenticationContext : AuthenticationContextBase
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="authenticator">The authenticator for the disconnected data source.</param>
        public DisconnectedAuthenticationContext(IAuthenticator authenticator) : base(authenticator, false) { }

        /// <summary>
        /// Creates the appropriate Core Context implementation.
        /// </summary>
        /// <returns>Core Context object.</returns>
        public override ICoreContext CreateCoreContext()
        {
            // Each call returns a new core context; none is shared between callers.
            return new DisconnectedCoreContextImpl();
        }
    }
}
