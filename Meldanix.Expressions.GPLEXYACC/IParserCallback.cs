namespace Meldanix.Expressions.GPLEXYACC
{
    /// <summary>
    /// What the generated scanner and parser call back into: the scanner's actions make tokens
    /// and get the token ids the parser knows them by, the parser's actions call functions.
    /// </summary>
    public interface IParserCallback
    {
        /// <summary>
        /// The token id the scanner returns at the end of the input.
        /// </summary>
        int EofTokenId { get; }

        /// <summary>
        /// The arithmetic, comparison and conversion rules the parser's operator actions use.
        /// </summary>
        IVariantAPI VariantAPI { get; }

        /// <summary>
        /// Makes the token of a built-in token name (an operator, a literal, a bracket); returns
        /// its id.
        /// </summary>
        int CreateToken(string tokenName, string subTokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken);

        int CreateConstantToken(string tokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken);

        int CreateVariableToken(string tokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken);

        int CreateFunctionToken(string tokenName, LexerTokenTextAndPosition textAndPos, out object lexerToken);

        /// <summary>
        /// Calls the function whose token is <paramref name="tokenName"/> with the values of its
        /// arguments.
        /// </summary>
        object InvokeFunction(string tokenName, params object[] args);
    }
}
