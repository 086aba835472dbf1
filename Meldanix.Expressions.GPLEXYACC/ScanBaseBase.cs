namespace Meldanix.Expressions.GPLEXYACC
{
    /// <summary>
    /// The base of the generated scanners: it holds the parser callback the scanner's actions
    /// call and the token object the last action made.
    /// </summary>
    public abstract class ScanBaseBase
    {
        protected IParserCallback _parserCallback;
        protected object _lexerToken;

        /// <summary>
        /// Hands the scanner the callback its actions call; done once, before the first token.
        /// </summary>
        public void Initialize(IParserCallback parserCallback)
        {
            _parserCallback = parserCallback;
        }

        public object LexerToken => _lexerToken;

        /// <summary>
        /// The text and position of the token matched last.
        /// </summary>
        protected abstract LexerTokenTextAndPosition CreateLexerTokenInfo();
    }
}
