using System;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// A variable of a language: text matching its regular expression, whose value its delegate
    /// fetches.
    /// </summary>
    internal class LanguageVariable : ILanguageVariable, IDeepCloneable<ILanguageVariable>
    {
        private readonly GetVariableValueDelegate _fnGetValue;
        private readonly IExpressionUtilsInternal _expressionUtils;

        public LanguageVariable(string regex, GetVariableValueDelegate fnGetValue, ILanguageVariableUIProvider uiProvider, IExpressionUtilsInternal expressionUtils)
        {
            Guard.VerifyArgumentNotNull(expressionUtils, nameof(expressionUtils));
            Regex = regex;
            _fnGetValue = fnGetValue;
            UIProvider = uiProvider;
            _expressionUtils = expressionUtils;
            TokenName = GenerateTokenName(regex);
        }

        public string Regex { get; }

        public string TokenName { get; }

        public ILanguageVariableUIProvider UIProvider { get; }

        public object GetValue(IEvaluateContext context, string variableName)
        {
            return _fnGetValue(context, variableName);
        }

        /// <summary>
        /// A pattern holds characters no token name may, so the name is made from a hash of the
        /// pattern: the same pattern gives the same name in every process, which test variables
        /// sent between processes rely on.
        /// </summary>
        private static string GenerateTokenName(string regex)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(regex));
            return "VAR_" + BitConverter.ToString(hash, 0, 8).Replace("-", string.Empty) + "_TOKEN";
        }

        public ILanguageVariable DeepClone()
        {
            return new LanguageVariable(Regex, _fnGetValue, UIProvider, _expressionUtils);
        }

        public override string ToString()
        {
            return Regex;
        }
    }
}
