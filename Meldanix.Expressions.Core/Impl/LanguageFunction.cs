/*
 * A named language function that hands each call to its delegate together with its own name, and
 * derives its scanner token name from that name through the expression utilities.
 */
namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// A function of a language, called through its delegate.
    /// </summary>
    internal class LanguageFunction : ILanguageFunction, IDeepCloneable<ILanguageFunction>
    {
        private readonly CallLanguageFunctionDelegate _fnInvoke;
        private readonly IExpressionUtilsInternal _expressionUtils;

        public LanguageFunction(string name, string description, ILanguageFunctionParameter[] parameters, CallLanguageFunctionDelegate fnInvoke, IExpressionUtilsInternal expressionUtils)
        {
            // The utilities are needed at once to build the token name, and again by each clone.
            Guard.VerifyArgumentNotNull(expressionUtils, nameof(expressionUtils));
            Name = name;
            Description = description;
            Parameters = parameters;
            _fnInvoke = fnInvoke;
            _expressionUtils = expressionUtils;
            // Name "Left" gives "FUNC_LEFT_TOKEN", in the form of the constants' token names.
            TokenName = "FUNC_" + expressionUtils.SanitizeForLexToken(name).ToUpperInvariant() + "_TOKEN";
        }

        public string Name { get; }

        public string Description { get; }

        public string TokenName { get; }

        public ILanguageFunctionParameter[] Parameters { get; }

        public object Invoke(IEvaluateContext context, object[] args)
        {
            // Passing Name lets one delegate serve several functions and tell them apart.
            return _fnInvoke(context, Name, args);
        }

        public ILanguageFunction DeepClone()
        {
            // Array.Clone copies only the array, so the clone shares the parameter objects, the
            // delegate and the utilities.
            return new LanguageFunction(Name, Description, (ILanguageFunctionParameter[])Parameters.Clone(), _fnInvoke, _expressionUtils);
        }

        public override string ToString()
        {
            // Parameters are joined by their ToString with "; ", so two parameters a and b give
            // Name(a; b).
            return Name + "(" + string.Join("; ", (object[])Parameters) + ")";
        }
    }
}
