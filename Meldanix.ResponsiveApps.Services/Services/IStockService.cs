using Meldanix.ResponsiveApps.Services.Models;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Services
{
    /// <summary>
    /// Represents the Stock Service.
    /// </summary>
    public interface IStockService
    {
        /// <summary>
        /// Pings the service to verify that the service is accessible.
        /// </summary>
        /// <returns>success or failure.</returns>
        Task<bool> Ping();

        /// <summary>
        /// Gets the Identity Provider.
        /// </summary>
        /// <returns>the Identity Provider.</returns>
        Task<ResponsiveAppsModel> GetIdentityProvider();

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <param name="requestUri">the requested configuration for a particular Uri.</param>
        /// <returns>the configuration.</returns>
        Task<ConfigurationModel> GetConfiguration(System.Uri requestUri);
    }
}
