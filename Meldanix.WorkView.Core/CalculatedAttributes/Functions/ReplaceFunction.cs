/*
 * Replaces every match of a regular expression in the input with a replacement string, with an
 * optional case-insensitive flag as the fourth parameter; validation mode returns "test".
 */
using Meldanix.WorkView.Internal;
using System.Text.RegularExpressions;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class ReplaceFunction : Function, ISimpleFunction
    {
        public ReplaceFunction(bool forValidation = false) : base(FunctionType.Replace, forValidation) { }
        public override long RequiredParameterCount => 4;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // Convert.ToString turns null parameters into empty strings, so a null replacement
            // removes the matched text.
            string input = System.Convert.ToString(functionParams[0]);
            string regex = System.Convert.ToString(functionParams[1]);
            // The replacement follows .NET substitution syntax, so "$1" inserts the first capture
            // group and "$$" inserts a literal dollar sign.
            string replacement = System.Convert.ToString(functionParams[2]);
            bool ignoreCase = EquationProcessor.ObjectToBoolean(functionParams[3]);
            // Singleline lets '.' also match line breaks, so a pattern can span several lines of
            // the input.
            RegexOptions options = RegexOptions.Singleline;
            if (ignoreCase)
            {
                options |= RegexOptions.IgnoreCase;
            }
            Regex r = new Regex(regex, options);
            return r.Replace(input, replacement);
        }
    }
}
