using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
    /// The level and profile filters of a route.
    /// </summary>
    public static class RouteExtensions
    {
        /// <summary>
        /// True when the level lies between the route's minimum and maximum level.
        /// </summary>
        public static bool IsLevelEnabled(this IRoute route, LogLevel level) =>
            level != LogLevel.None && level >= route.MinimumLevel && level <= route.MaximumLevel;

        /// <summary>
        /// An included profile is always taken; otherwise an excluded profile is refused, and a
        /// route with included profiles takes only those.
        /// </summary>
        public static bool IsProfileEnabled(this IRoute route, string profile)
        {
            if (route.IncludedProfiles != null && route.IncludedProfiles.Contains(profile))
            {
                return true;
            }

            if (route.ExcludedProfiles != null && route.ExcludedProfiles.Contains(profile))
            {
                return false;
            }

            return route.IncludedProfiles == null || route.IncludedProfiles.Count == 0;
        }
    }
}
