using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface IParameterizedSqlVisitor {
        IEnumerable<IInputParameter> LookupParameter(string parameterName);
        object IgnoreMissingParameters { get; set; }
        string ParameterReplacementToken { get; set; }
        bool UseNullForMissingParameters { get; set; }
        object BookmarkReference(string parameterName, int count);
        List<IInputParameter> FilterParameterBySelectList(string parameterName, ISelectList selectList);
        string EvaluateMacro(string macroName, IEnumerable<KeyValuePair<MacroArgumentType, string>> args);
    }
}
