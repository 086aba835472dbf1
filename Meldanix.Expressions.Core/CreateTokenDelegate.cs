namespace Meldanix.Expressions.Core
{
    /// <summary>
    /// Makes the token object of a token the scanner matched.
    /// </summary>
    internal delegate IToken CreateTokenDelegate(string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol);
}
