/*
 * Tests a string against a regular expression, with an optional case-insensitive flag as the third
 * parameter, and returns a boolean; validation mode returns false.
 */
using Meldanix.WorkView.Internal;
using System.Text.RegularExpressions;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class IsMatchFunction : Function, ISimpleFunction
    {
        public IsMatchFunction(bool forValidation = false) : base(FunctionType.IsMatch, forValidation) { }
        public override long RequiredParameterCount => 3;
        public override object DefaultValue => false;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            string s = EquationProcessor.ConvertToString(functionParams[0], "");
            string regex = EquationProcessor.ConvertToString(functionParams[1], "");
            bool ignoreCase = EquationProcessor.ConvertToBoolean(functionParams[2]);
            // Singleline lets '.' also match line breaks, so "a.b" matches an a and a b separated
            // by a newline.
            RegexOptions options = RegexOptions.Singleline;
            if (ignoreCase)
            {
                options |= RegexOptions.IgnoreCase;
            }
            // An invalid pattern makes the Regex constructor throw ArgumentException.
            Regex r = new Regex(regex, options);
            // IsMatch succeeds on a match anywhere in the string unless the pattern is anchored
            // with ^ and $.
            return r.IsMatch(s);
        }
    }
}
