namespace Meldanix.Expressions.GPLEXYACC
{
    /// <summary>
    /// A generated scanner.
    /// </summary>
    public interface IGPLEX
    {
        /// <summary>
        /// The token object made for the token matched last.
        /// </summary>
        object LexerToken { get; }

        /// <summary>
        /// The multi-line comment the scanner is inside, if any: an unclosed one at the end of the
        /// input is a syntax error of its own.
        /// </summary>
        LexerTokenTextAndPosition? CurrentMultiLineComment { get; }

        void SetSource(string source, int offset);

        int yylex();
    }
}
