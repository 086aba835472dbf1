using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface IMacroReference {
        object Evaluate(object arg1, object arg2);
        string Name { get; set; }
        IEnumerable<KeyValuePair<MacroArgumentType, string>> Arguments { get; set; }
    }
}
