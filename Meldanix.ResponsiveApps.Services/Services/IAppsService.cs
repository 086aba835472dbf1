using Meldanix.ResponsiveApps.Services.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Services
{
    /// <summary>
    /// Represents the Apps Service.
    /// </summary>
    public interface IAppsService
    {
        /// <summary>
        /// Gets the user's available apps.
        /// </summary>
        /// <returns>the user's apps.</returns>
        Task<IEnumerable<AppModel>> GetMyApps();

        /// <summary>
        /// Gets the user's available internal apps Id's.
        /// </summary>
        /// <returns>the user's internal apps.</returns>
        Task<IEnumerable<string>> GetMyInternalApps();
    }
}
