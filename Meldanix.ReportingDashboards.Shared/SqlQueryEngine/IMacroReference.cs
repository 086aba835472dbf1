using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface IMacroReference {
        string Name { get; }
        IEnumerable<KeyValuePair<MacroArgumentType, string>> Arguments { get; }
        /// <summary>Where the reference starts in the SQL text.</summary>
        int PosIndex { get; }
        /// <summary>How long the reference is in the SQL text.</summary>
        int PosLength { get; }
    }
}
