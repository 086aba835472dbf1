using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Interface encapsulating finalizing an OnBase user once they have logged into the system.
    /// </summary>
    public interface IUserFinalizationStrategy
    {
        /// <summary>
        /// Performs finalization of an external user upon login.
        /// </summary>
        /// <param name="token">Token obtained from validation usually.</param>
        /// <param name="type"><see cref="Meldanix.UserType"/> of user that was found.</param>
        /// <param name="session">Acting <see cref="Session"/>.</param>
        /// <returns>Finalized <see cref="User"/>.</returns>
        User FinalizeUser(CoreAccessToken token, Meldanix.UserType type, Session session);
    }
}
