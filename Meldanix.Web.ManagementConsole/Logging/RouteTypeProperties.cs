/*
 * A route name with two flags, Logging and Audit.
 */
namespace Meldanix.Web.ManagementConsole.Logging
{
    public class RouteTypeProperties
    {
        public string RouteName { get; set; }
        public bool Logging { get; set; }
        public bool Audit { get; set; }
    }
}
