using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface IMacroReference {
        string Name { get; }
        IEnumerable<KeyValuePair<MacroArgumentType, string>> Arguments { get; }
    }
}
