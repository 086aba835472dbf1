/*
 * A named logging route with its source kind, Diagnostics or Audit, and a string key/value
 * settings dictionary that starts empty, so Pairs is non-null after construction.
 */
using System.Collections.Generic;

namespace Meldanix.Web.ManagementConsole.Logging
{
    public class LoggingRoute
    {
        public LoggingRoute(string name)
        {
            Name = name;
            Pairs = new Dictionary<string, string>();
        }

        public string Name { get; set; }

        public SourceType Source { get; set; }

        public Dictionary<string, string> Pairs { get; set; }

        public enum SourceType
        {
            Diagnostics,
            Audit
        }
    }
}
