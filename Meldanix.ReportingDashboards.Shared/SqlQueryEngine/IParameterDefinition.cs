/*
 * Defines a query parameter. It carries type, symbol, caption, help text and display order, plus
 * flags for required input, multiple selections, runtime and LIKE operators, and prompting for the
 * values domain. A select list is referenced by both name and ID and can restrict input.
 * MatchIndices yields TextMatchInfo entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface IParameterDefinition {
        bool AllowMultipleSelections { get; set; }
        string SelectListName { get; set; }
        long SelectListID { get; set; }
        InputDataType DataType { get; set; }
        string Symbol { get; }
        bool PromptForValuesDomain { get; set; }
        bool AllowRuntimeOperator { get; set; }
        string Caption { get; set; }
        string HelpText { get; set; }
        bool RequireInput { get; set; }
        int DisplayOrder { get; set; }
        bool RestrictUserInputToSelectList { get; set; }
        bool AllowLikeOperator { get; set; }
        IEnumerable<TextMatchInfo> MatchIndices { get; }
    }
}
