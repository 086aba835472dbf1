using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface IParameterDefinition {
        bool AllowMultipleSelections { get; set; }
        string SelectListName { get; set; }
        long SelectListID { get; set; }
        InputDataType DataType { get; set; }
        string Symbol { get; set; }
        bool PromptForValuesDomain { get; set; }
        bool AllowRuntimeOperator { get; set; }
        string Caption { get; set; }
        string HelpText { get; set; }
        bool RequireInput { get; set; }
        int DisplayOrder { get; set; }
        bool RestrictUserInputToSelectList { get; set; }
        bool AllowLikeOperator { get; set; }
        object _xmlElem { get; set; }
        IEnumerable<TextMatchInfo> MatchIndices { get; set; }
    }
}
