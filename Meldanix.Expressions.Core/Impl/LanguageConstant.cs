/*
 * Holds a named constant value with a description and derives its lexer token name from the name
 * once, at construction. Language registers a factory under that token name, and DeepClone
 * rebuilds the object from the same fields, so the token name is regenerated the same way.
 */
using System;

namespace Meldanix.Expressions.Core.Impl
{
    internal class LanguageConstant : ILanguageConstant, IDeepCloneable<ILanguageConstant>
    {
        private readonly string _name;
        private readonly object _value;
        private readonly string _description;
        private readonly string _tokenName;
        private readonly IExpressionUtilsInternal _expressionUtils;

        public LanguageConstant(string name, object value, string description, IExpressionUtilsInternal expressionUtils)
        {
            Guard.VerifyArgumentNotNull(expressionUtils, nameof (expressionUtils));
            _name = name;
            _value = value;
            _description = description;
            _expressionUtils = expressionUtils;
            _tokenName = GenerateTokenName(name);
        }

        public string Name => _name;
        public object Value => _value;
        public string Description => _description;
        public string TokenName => _tokenName;

        private string GenerateTokenName(string name)
        {
            // Example: if SanitizeForLexToken turns "Pi" into "pi", the result is
            // "CONST_PI_TOKEN".
            return "CONST_" + _expressionUtils.SanitizeForLexToken(name).ToUpperInvariant() + "_TOKEN";
        }

        public ILanguageConstant DeepClone()
        {
            // The value reference is passed as is, so a mutable reference-type value is shared
            // with the clone.
            return new LanguageConstant(_name, _value, _description, _expressionUtils);
        }

        public override string ToString()
        {
            return $"{_name} ({_value})";
        }
    }
}
