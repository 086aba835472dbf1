/*
 * Carries a built log entry: the profile name, the template, the placeholder names in template
 * order, and the values those names are looked up from.
 */
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal class F3DiagnosticsLogMessage
    {
        public string LogProfileName { get; set; }

        public IReadOnlyDictionary<string, object> MessageContext { get; set; }

        public string MessageTemplate { get; set; }

        public List<string> FormatParameterNames { get; set; }
    }
}
