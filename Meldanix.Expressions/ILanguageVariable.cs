namespace Meldanix.Expressions
{
    /// <summary>
    /// A variable of a language: text that matches <see cref="Regex"/> and whose value is fetched
    /// at evaluation.
    /// </summary>
    public interface ILanguageVariable
    {
        string Regex { get; }

        /// <summary>
        /// The name of the token the lexer gives the variable.
        /// </summary>
        string TokenName { get; }

        /// <summary>
        /// The editing support of the variable; may be null.
        /// </summary>
        ILanguageVariableUIProvider UIProvider { get; }

        /// <summary>
        /// Gets the value of the variable that <paramref name="variableName"/> names.
        /// </summary>
        object GetValue(IEvaluateContext context, string variableName);
    }
}
