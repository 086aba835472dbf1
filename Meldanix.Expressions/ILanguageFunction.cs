namespace Meldanix.Expressions
{
    /// <summary>
    /// A function of a language.
    /// </summary>
    public interface ILanguageFunction
    {
        string Name { get; }

        string Description { get; }

        /// <summary>
        /// The name of the token the lexer gives the function's name and opening bracket.
        /// </summary>
        string TokenName { get; }

        ILanguageFunctionParameter[] Parameters { get; }

        /// <summary>
        /// Calls the function with the given arguments.
        /// </summary>
        object Invoke(IEvaluateContext context, object[] args);
    }
}
