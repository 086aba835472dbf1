/*
 * Named set of logging types, with optional nested groupings, that UIManager turns into one
 * console element.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.OnDemandDiagnostics.UI
{
    public class UIDiagnosticsGrouping
    {
        public UIDiagnosticsGrouping(String name, String description, IEnumerable<UIDiagnosticsLoggingType> loggingTypes, IEnumerable<UIDiagnosticsGrouping> subGroups = null)
        {
            Name = name;
            Description = description;
            LoggingTypes = loggingTypes;
            // A null subGroups becomes an empty array so SubGroups can be enumerated without a
            // null check.
            SubGroups = subGroups ?? new UIDiagnosticsGrouping[0];
        }

        public String Name { get; set; }
        public String Description { get; set; }
        public IEnumerable<UIDiagnosticsLoggingType> LoggingTypes { get; set; }
        public IEnumerable<UIDiagnosticsGrouping> SubGroups { get; set; }
    }
}
