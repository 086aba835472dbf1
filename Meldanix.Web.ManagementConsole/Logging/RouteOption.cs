/*
 * Copies one key/value pair from a route's settings into an object with a mutable Key and Value.
 */
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.Logging
{
    public class RouteOption
    {
        public RouteOption(KeyValuePair<string, string> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
