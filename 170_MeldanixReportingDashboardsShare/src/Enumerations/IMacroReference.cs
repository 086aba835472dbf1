using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface IMacroReference {
        object Evaluate(object arg1, object arg2);
        string Name { get; set; }
        IEnumerable<KeyValuePair<MacroArgumentType, string>> Arguments { get; set; }
    }
}
