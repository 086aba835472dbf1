/*
 * Serves a user's app list and internal app URLs: each method runs on the thread pool, looks up
 * the session from Thread.CurrentPrincipal, throws InvalidSessionException when there is none, and
 * hands the session to AppHelper.
 */
using Meldanix.Core;
using Meldanix.ResponsiveApps.Services.Core.Services.Helpers;
using Meldanix.ResponsiveApps.Services.Models;
using Meldanix.ResponsiveApps.Services.Services;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Core.Services
{
    /// <summary>
    ///     This class allows you to view the details of WorkView mobile apps configured for users.
    /// </summary>
    public class AppsService : IAppsService
    {
        /// <summary>
        /// The result combines provider apps and configured apps, sorted by name.
        /// </summary>
        public async Task<IEnumerable<AppModel>> GetMyApps()
        {
            return await Task.Run(() =>
            {
                var session = SimpleInjectorExtensions.GetSessionFromPrincipal(Thread.CurrentPrincipal);
                if (session == null)
                {
                    throw new InvalidSessionException("Invalid Session");
                }

                return AppHelper.GetMyApps(session);
            });
        }

        /// <summary>
        /// The result holds only the URLs of internal apps, with no names or icons, in provider
        /// order.
        /// </summary>
        public async Task<IEnumerable<string>> GetMyInternalApps()
        {
            return await Task.Run(() =>
            {
                var session = SimpleInjectorExtensions.GetSessionFromPrincipal(Thread.CurrentPrincipal);
                if (session == null)
                {
                    throw new InvalidSessionException("Invalid Session");
                }

                return AppHelper.GetMyInternalApps(session);
            });
        }
    }
}
