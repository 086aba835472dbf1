using System;
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros;

/// <summary>
/// OPTIONSELECT_NONE( (coefficient), value1, value2)
/// If value1 is equal to value2 then include the following coefficient.
/// If there are N paramters, the coefficient and value1 may contain multiple values.
/// </summary>
internal class OptionSelect_None : OptionSelect
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public OptionSelect_None()
        : base("OPTIONSELECT_NONE")
    {
    }

    public override String HelpText
    {
        get
        {
            return Strings.GetString("STR_RS_MACRO_SELECT_NONE_DESCR");
        }
    }

    /// <summary>
    /// Evalutes the OPTIONSELECT_NONE macro.
    /// </summary>
    public override string Evaluate(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args)
    {
        // Appending "AND 1 = 0" after the first argument makes the clause false so that no rows
        // pass when the two values match.
        return Eval(context, args, "AND 1 = 0");
    }
}
