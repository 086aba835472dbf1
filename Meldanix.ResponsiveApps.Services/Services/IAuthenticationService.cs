using Meldanix.ResponsiveApps.Services.Models;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Services
{
    /// <summary>
    /// Represents the Authentication Service.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// Logout.
        /// </summary>
        /// <returns>returns a boolean.</returns>
        Task<bool> Logout();

        /// <summary>
        /// Heartbeat.
        /// </summary>
        /// <returns>a boolean value.</returns>
        Task<bool> Heartbeat();

        /// <summary>
        /// Gets the reauth token.
        /// </summary>
        /// <param name="existingAuthTokenSerialized">the serialized Auth Token.</param>
        /// <returns>the Auth Token.</returns>
        Task<AuthTokenModel> GetReauthToken(string existingAuthTokenSerialized);
    }
}
