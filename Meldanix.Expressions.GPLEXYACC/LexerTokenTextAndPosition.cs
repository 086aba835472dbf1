namespace Meldanix.Expressions.GPLEXYACC
{
    /// <summary>
    /// The text and position of the token the generated scanner matched last, in the scanner's
    /// own names.
    /// </summary>
    public struct LexerTokenTextAndPosition
    {
        public LexerTokenTextAndPosition(string yytext, int yyleng, int yypos, int yyline, int yycol)
        {
            this.yytext = yytext;
            this.yyleng = yyleng;
            this.yypos = yypos;
            this.yyline = yyline;
            this.yycol = yycol;
        }

        public string yytext { get; }

        public int yyleng { get; }

        public int yypos { get; }

        public int yyline { get; }

        public int yycol { get; }
    }
}
