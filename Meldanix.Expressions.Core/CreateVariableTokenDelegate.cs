namespace Meldanix.Expressions.Core
{
    /// <summary>
    /// Makes the token object of a variable the scanner matched, with the variable's value.
    /// </summary>
    internal delegate IToken CreateVariableTokenDelegate(string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol, object value);
}
