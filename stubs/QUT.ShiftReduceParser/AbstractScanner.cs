// Stand-in for QUT.Gppg.AbstractScanner (the GPPG runtime is not served for net48).
namespace QUT.Gppg
{
    /// <summary>
    /// The scanner a GPPG parser reads its tokens from.
    /// </summary>
    /// <typeparam name="TValue">The semantic value type of the tokens.</typeparam>
    /// <typeparam name="TSpan">The location type of the tokens.</typeparam>
    public abstract class AbstractScanner<TValue, TSpan>
        where TSpan : IMerge<TSpan>
    {
        /// <summary>
        /// The semantic value of the token returned last.
        /// </summary>
        public TValue yylval;

        /// <summary>
        /// The location of the token returned last.
        /// </summary>
        public virtual TSpan yylloc
        {
            get { return default(TSpan); }
            set { }
        }

        /// <summary>
        /// Returns the id of the next token.
        /// </summary>
        public abstract int yylex();

        /// <summary>
        /// Reports a syntax error; the default does nothing.
        /// </summary>
        public virtual void yyerror(string format, params object[] args)
        {
        }
    }
}
