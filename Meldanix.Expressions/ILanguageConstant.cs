namespace Meldanix.Expressions
{
    /// <summary>
    /// A named constant of a language.
    /// </summary>
    public interface ILanguageConstant
    {
        string Name { get; }

        object Value { get; }

        string Description { get; }

        /// <summary>
        /// The name of the token the lexer gives the constant.
        /// </summary>
        string TokenName { get; }
    }
}
