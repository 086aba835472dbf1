/*
 * Callbacks for walking parameterized SQL. It looks up input parameters by name and narrows them
 * by a select list. It records how often a name is referenced and evaluates macros from typed
 * arguments. Three properties cover missing parameters and the replacement token.
 */
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface IParameterizedSqlVisitor {
        IEnumerable<IInputParameter> LookupParameter(string parameterName);
        bool IgnoreMissingParameters { get; }
        string ParameterReplacementToken { get; }
        bool UseNullForMissingParameters { get; }
        void BookmarkReference(string parameterName, int count);
        List<IInputParameter> FilterParameterBySelectList(string parameterName, ISelectList selectList);
        string EvaluateMacro(string macroName, IEnumerable<KeyValuePair<MacroArgumentType, string>> args);
    }
}
