using System;
using System.Collections.Generic;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal.Macros;

/// <summary>
/// Base class for the select all and select none replacement macros.
/// </summary>
internal abstract class OptionSelect : SqlReplacementMacro
{
    /// <summary>
    /// Constructor.
    /// </summary>
    protected OptionSelect(string macroName)
        : base(macroName)
    {
    }

    /// <summary>
    /// Helper for shared logic between OPTIONSELECT_ALL and OPTIONSELECT_NONE.
    /// </summary>
    internal static string Eval(SqlReplacementMacroEvaluationContext context, IEnumerable<KeyValuePair<MacroArgumentType, string>> args, string expr)
    {
        // Sanity check that there are two arguments.
        List<KeyValuePair<MacroArgumentType, string>> argsList = new List<KeyValuePair<MacroArgumentType, string>>(args);

        // Only two arguments are accepted, since the first is the SQL text that is always emitted
        // and the second is the value it is compared against.
        if (argsList.Count != 2)
        {
            throw new InvalidOperationException(Strings.GetString("STR_RS_MACRO_SELECT_EXPECTING_TWO_ARGUMENTS", argsList.Count));
        }

        // Collect the value of the arguments.  The task is to check if the left and right argument are equal
        object left = getValue(context, argsList[0]);
        // The first argument is both emitted as SQL and compared, so when it is an input parameter
        // the comparison uses the joined parameter values while the output keeps the raw parameter
        // text.
        object right = getValue(context, argsList[1]);

        // If the left is equal the right, then emit the coefficent on the left hand side (the actual select) else emit just the "filler".
        if (areEqual(left, right))
        {
            // Example: for OPTIONSELECT_ALL with matching values, the result is the first
            // argument's text followed by "OR 1 = 1", which makes the surrounding condition always
            // true.
            return String.Format("{0} {1}", argsList[0].Value, expr);
        }

        // When the values differ, only the first argument's text is returned, so the SQL still
        // contains the original clause without the extra condition.
        return argsList[0].Value;
    }

    /// <summary>
    /// Returns the actual value if it exists or the argument key/value.
    /// The actual value can be just the macro's value or it could be a
    /// query parameter.
    /// </summary>
    private static object getValue(SqlReplacementMacroEvaluationContext context, KeyValuePair<MacroArgumentType, string> kvp)
    {
        if (kvp.Key == MacroArgumentType.InputParameter)
        {
            // The parameter symbol is taken from the "paramSymbol" group; if the pattern does not
            // match, the symbol is the empty string and the lookup uses that.
            string symbol = ParseRegex.InputParameter.Match(kvp.Value).Groups["paramSymbol"].Value;

            IEnumerable<object> ret = context.GetParameterValues(symbol);

            // Multi-valued parameters are joined with commas and no spaces, so values 1 and 2
            // become "1,2" and only match a literal written exactly that way.
            return string.Join(",", ret);
        }

        return kvp.Value;
    }

    /// <summary>
    /// Helper to determine if the object are equal.
    /// </summary>
    private static bool areEqual(object first, object second)
    {
        if (first == null || second == null)
        {
            // Two nulls count as equal; a single null is never equal to a non-null value.
            return Object.Equals(first, second);
        }

        // DAP Pro uses SqlDbParameter for all input parameters.  The implementation of SqlDbParameter redefines the Equals method.  Specifically,
        // when comparing a parameter of type "string" against an instance of SqlDbParameter, the first isn't type SqlDbParameter so the type casting
        // to get the instance's reference fails and the comparison returns "false".  Rather than trying to guess how to convert "first / second"
        // we will check for the type assignable.  Start with the default comparer when the types are the same or when one if convertible to another then
        // fall onto the IConvertible strategy.
        try
        {
            Type firstType = first.GetType();
            Type secondType = second.GetType();

            // When the types are equal or the second derives from the first, the first value's
            // comparer decides.
            if (firstType == secondType || firstType.IsAssignableFrom(secondType))
            {
                return getDefaultComparer(first).Equals(first, second);
            }

            // Use currentType.IsAssignableFrom, first and second are swapped.
            if (secondType.IsAssignableFrom(firstType))
            {
                // When only the first derives from the second, the operands are swapped so the
                // more general type's comparer runs.
                return getDefaultComparer(second).Equals(second, first);
            }

            // One side or the other is IConvertible
            if (first is IConvertible && second is IConvertible)
            {
                // The second value is converted to the first value's type, so the result depends
                // on argument order; for example "5" against the integer 5 converts the string to
                // an integer.
                object newOther = Convert.ChangeType(second, firstType);
                return getDefaultComparer(first).Equals(first, newOther);
            }
        }
        catch
        {
            // Supressing the unlikely error case here.  We will just default to retuning
            // the result of Object.Equals
        }

        // Reached when no rule applies or a conversion throws; unrelated non-convertible types
        // then compare by Object.Equals.
        return Object.Equals(first, second);
    }

    /// <summary>
    /// Helper to make code a bit cleaner
    /// </summary>
    private static System.Collections.Generic.EqualityComparer<T> getDefaultComparer<T>(T item)
    {
        // The comparer is picked from the static type of the argument, and because callers pass
        // object this is always EqualityComparer<object>.Default, which delegates to the value's
        // own Equals.
        return System.Collections.Generic.EqualityComparer<T>.Default;
    }
}
