namespace Meldanix.Expressions.GPLEXYACC
{
    /// <summary>
    /// The base of the generated scanners: it holds the parser callback the scanner's actions
    /// call and the token object the last action made.
    /// </summary>
    public abstract class ScanBaseBase : IGPLEX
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

        public abstract LexerTokenTextAndPosition? CurrentMultiLineComment { get; }

        /// <summary>
        /// The generated scanner's own SetSource(string, int), which is not virtual.
        /// </summary>
        protected abstract void SetSourceText(string source, int offset);

        void IGPLEX.SetSource(string source, int offset) => SetSourceText(source, offset);

        public abstract int yylex();

        /// <summary>
        /// Called at the end of the input; true ends the scan.
        /// </summary>
        protected virtual bool yywrap() => true;

        /// <summary>
        /// The text and position of the token matched last.
        /// </summary>
        protected abstract LexerTokenTextAndPosition CreateLexerTokenInfo();
    }
}
