using System;
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros;

/// <summary>
/// OPTIONSELECT_ALL( (coefficient), value1, value2)
/// If value1 is equal to value2 then include the following coefficient.
/// If there are N paramters, the coefficient and value1 may contain multiple values.
/// </summary>
internal class OptionSelect_All : OptionSelect
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public OptionSelect_All()
        : base("OPTIONSELECT_ALL")
    {
    }

    public override String HelpText
    {
        get
        {
            return Strings.GetString("STR_RS_MACRO_SELECT_ALL_DESCR");
        }
    }

    /// <summary>
    /// Evalutes the OPTIONSELECT_ALL macro.
    /// </summary>
    public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
    {
        // Appending "OR 1 = 1" after the first argument widens the clause so that every row passes
        // when the two values match.
        return Eval(context, args, "OR 1 = 1");
    }
}
